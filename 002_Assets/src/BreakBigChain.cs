using UnityEngine;

/// <summary>
///     The breaking of a big chain, with the links it had.
/// </summary>
public class BreakBigChain : BigChain
{
    [SerializeField]
    private Animation _anim;

    protected override void OnDestroy()
    {
        _anim = null;
        base.OnDestroy();
    }

    // Plays the break; returns how long it lasts.
    public float Play()
    {
        // With no animation the break is instant, so callers wait zero seconds.
        if (_anim == null)
        {
            return 0f;
        }
        _anim.Stop();
        _anim.Play("BreakBigChain");
        // The clip length lets the caller wait until the break has finished.
        return _anim["BreakBigChain"].length;
    }
}
