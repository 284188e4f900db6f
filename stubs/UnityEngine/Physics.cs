// Stand-in for Unity's physics (Unity engine): colliders and rigidbodies keep their values; nothing
// is simulated. A raycast hits the nearest box collider of an active object that the ray crosses.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public sealed class Rigidbody : Component {}

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider of an active object that the ray crosses (its box in the object's space).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
            {
                Matrix4x4 toLocal = box.transform.worldToLocalMatrix;
                Vector3 origin = toLocal.MultiplyPoint3x4(ray.origin) - box.center;
                Vector3 direction = toLocal.MultiplyVector(ray.direction);
                if (!Enter(origin, direction, box.size * 0.5f, out float t)) continue;
                Vector3 point = ray.origin + ray.direction * t;
                float distance = (point - ray.origin).magnitude;
                if (distance >= best) continue;
                best = distance;
                hitInfo = new RaycastHit { collider = box, point = point, distance = distance };
            }
            return hitInfo.collider != null;
        }

        /// <summary>Where (in the direction's units) the line from origin enters the box of those half extents about 0, if it does ahead.</summary>
        static bool Enter(Vector3 origin, Vector3 direction, Vector3 half, out float enter)
        {
            enter = 0f;
            float exit = float.MaxValue;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis], d = direction[axis], h = Math.Abs(half[axis]);
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < -h || o > h) return false;
                    continue;
                }
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                enter = Math.Max(enter, Math.Min(t1, t2));
                exit = Math.Min(exit, Math.Max(t1, t2));
                if (enter > exit) return false;
            }
            return true;
        }
    }
}
