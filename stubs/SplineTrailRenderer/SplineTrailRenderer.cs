// Stand-in for SplineTrailRenderer (a trail renderer of the Unity Asset Store): while `emit` is on,
// the trail records the positions its object passes (each frame, after Update), up to `maxLength` of
// trail behind the object; Clear() empties it. The settings are kept; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SplineTrailRenderer : MonoBehaviour
{
    public bool emit = true;

    /// <summary>The longest trail kept behind the object, in world units.</summary>
    public float maxLength = 50f;

    /// <summary>The length from the head over which the trail fades in.</summary>
    public float fadeLengthBegin = 5f;

    public Color vertexColor = Color.white;

    readonly List<Vector3> points = new List<Vector3>();

    /// <summary>Removes the whole trail.</summary>
    public void Clear()
    {
        points.Clear();
    }

    void LateUpdate()
    {
        if (!emit) return;
        Vector3 head = transform.position;
        if (points.Count == 0 || points[points.Count - 1] != head) points.Add(head);
        float length = 0f;
        for (int i = points.Count - 1; i > 0; i--)
        {
            length += Vector3.Distance(points[i], points[i - 1]);
            if (length > maxLength)
            {
                points.RemoveRange(0, i - 1);
                break;
            }
        }
    }
}
