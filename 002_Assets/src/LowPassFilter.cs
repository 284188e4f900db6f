/*
 * Eases a target object toward a destination by closing a fixed fraction of the remaining gap on
 * each physics step. SetDestPosition starts a move, and FixedUpdate runs it until every axis is
 * within the threshold.
 */
using UnityEngine;

public class LowPassFilter : MonoBehaviour
{
    public GameObject _go;
    /// <summary>
    /// Fraction of the gap closed per FixedUpdate. With 0.1 and a gap of 10, the gap shrinks to 9,
    /// then 8.1, then 7.29.
    /// </summary>
    public float _latencyFactor = 0.1f;
    public float _threshold = 0.1f;

    bool _finished = true;

    Vector3 _dest;
    Vector3 _sum;

    void Start()
    {
    }

    public void SetDestPosition(Vector3 dest)
    {
        _dest = dest;
        _finished = false;
    }

    void FixedUpdate()
    {
        // Skips the step when no move is running or no target object is set.
        if (_finished || !_go)
            return;
        Vector3 newV = new Vector3();
        newV.x = _dest.x - _go.transform.position.x;
        newV.y = _dest.y - _go.transform.position.y;
        newV.z = _dest.z - _go.transform.position.z;
        _sum.x += newV.x;
        _sum.y += newV.y;
        _sum.z += newV.z;
        var x = _go.transform.position.x + newV.x * _latencyFactor;
        var y = _go.transform.position.y + newV.y * _latencyFactor;
        var z = _go.transform.position.z + newV.z * _latencyFactor;
        _go.transform.position = new Vector3(x, y, z);

        ///When the object is near the target position, Mark as finished
        if (Mathf.Abs(newV.x) < _threshold && Mathf.Abs(newV.y) < _threshold && Mathf.Abs(newV.z) < _threshold)
        {
            // The object is not snapped to the destination, so a gap smaller than the threshold on
            // each axis remains.
            _finished = true;
        }
    }
}
