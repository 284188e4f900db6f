/*
 * Turns the hint finger to face a swap direction, plays its "FingerBase" clip and calls complete
 * once the clip's length has passed.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
///     The hint finger: it shows on the last jewel of a hint the way to swap it.
/// </summary>
public class FingerBase : MonoBehaviour
{
    [SerializeField]
    private Animation _anim;

    void OnDestroy()
    {
        _anim = null;
    }

    public void PlayFingerAnimation(LPDirection dir, Action complete)
    {
        float angle = 0f;
        // Directions not listed, such as None, keep angle 0, the same as South.
        switch (dir)
        {
            case LPDirection.North: angle = 180f; break;
            case LPDirection.NorthEast: angle = 120f; break;
            case LPDirection.NorthWest: angle = 240f; break;
            case LPDirection.South: angle = 0f; break;
            case LPDirection.SouthEast: angle = 60f; break;
            case LPDirection.SouthWest: angle = 300f; break;
        }
        transform.localEulerAngles = new Vector3(0f, 0f, angle);

        // Without an Animation the callback still runs, after one second.
        float length = 1f;
        if (_anim != null)
        {
            _anim.Play("FingerBase");
            length = _anim["FingerBase"].length;
        }
        StartCoroutine(_complete(length, complete));
    }

    IEnumerator _complete(float delay, Action complete)
    {
        yield return new WaitForSeconds(delay);
        if (complete != null)
        {
            complete();
        }
    }
}
