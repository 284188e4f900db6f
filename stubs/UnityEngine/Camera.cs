// Stand-in for UnityEngine.Camera (Unity engine): keeps its settings and maps points between the
// world, the viewport and the screen (see Screen) as an orthographic or perspective camera at its
// transform would; nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float? aspectOverride;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;

        /// <summary>The part of the screen it draws to, in viewport units.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The first enabled camera tagged "MainCamera" in the loaded scenes, else null.</summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
        }

        public Rect pixelRect
        {
            get
            {
                Rect r = rect;
                return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            }
        }

        /// <summary>Width over height: the value set, else the pixel rect's.</summary>
        public float aspect
        {
            get
            {
                if (aspectOverride.HasValue) return aspectOverride.Value;
                Rect p = pixelRect;
                return p.height == 0f ? 1f : p.width / p.height;
            }
            set { aspectOverride = value; }
        }

        /// <summary>Half the height of the view at that distance in front of the camera.</summary>
        float HalfHeight(float distance)
        {
            return orthographic ? orthographicSize : Mathf.Abs(distance) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        // --- viewport <-> world

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float half = HalfHeight(v.z);
            var local = new Vector3((v.x * 2f - 1f) * half * aspect, (v.y * 2f - 1f) * half, v.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float half = HalfHeight(local.z);
            if (half == 0f) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / (half * aspect) * 0.5f + 0.5f, local.y / half * 0.5f + 0.5f, local.z);
        }

        // --- screen <-> viewport

        public Vector3 ScreenToViewportPoint(Vector3 s)
        {
            Rect p = pixelRect;
            return new Vector3(p.width == 0f ? 0f : (s.x - p.x) / p.width, p.height == 0f ? 0f : (s.y - p.y) / p.height, s.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
        }

        // --- screen <-> world

        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }

        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        /// <summary>The ray from the near plane to the far plane through that screen point.</summary>
        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 v = ScreenToViewportPoint(s);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }
}
