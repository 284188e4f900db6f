using System;
using System.Collections;
using UnityEngine;

/// <summary>
///     The devourer: it sits on a jewel and counts down its turns; when they are over it eats the
///     jewels around it.
/// </summary>
public class Bujang : MonoBehaviour
{
    [SerializeField]
    private SpriteText _turn;
    [SerializeField]
    private Animation _anim;

    private BaseHold _basehold;
    private int _leftTurn;

    public int leftTurn
    {
        get { return _leftTurn; }
    }

    void OnDestroy()
    {
        _turn = null;
        _anim = null;
        _basehold = null;
    }

    public void SetInfo(BaseHold basehold, int turn)
    {
        _basehold = basehold;
        // A negative turn count is stored as 0.
        _leftTurn = Mathf.Max(turn, 0);
        ShowTurn();
    }

    public void RemoveTurn()
    {
        // Counting stops at 0 and never goes negative.
        if (_leftTurn > 0)
        {
            _leftTurn--;
            ShowTurn();
        }
    }

    void ShowTurn()
    {
        if (_turn != null)
        {
            _turn.Text = _leftTurn.ToString();
        }
    }

    // Shows that it has marked its jewel, then goes on.
    public void BujangTarget(Action next)
    {
        Speaker.instance.Play(SoundTags.IG_FX_BUJANG_A);
        StartCoroutine(_target(next));
    }

    IEnumerator _target(Action next)
    {
        // readyCount stays raised for the whole animation and is lowered before next runs.
        Jewel.readyCount++;
        // Without an animation the wait falls back to 0.5 seconds.
        float length = 0.5f;
        if (_anim != null)
        {
            _anim.Play("BujangTarget");
            length = _anim["BujangTarget"].length;
        }
        yield return new WaitForSeconds(length);
        Jewel.readyCount--;

        if (next != null)
        {
            next();
        }
    }

    // Eats the jewels of the cells around it (no score).
    public void DevourNeighbor()
    {
        // Before SetInfo there is no cell, so nothing is eaten.
        if (_basehold == null)
        {
            return;
        }

        Speaker.instance.Play(SoundTags.IG_FX_BUJANG_B);
        foreach (BaseHold neighbor in _basehold.CollectNeighbors())
        {
            // Empty, immovable and cupcake cells are left alone.
            if (neighbor != null && neighbor.isMovable && !neighbor.jewel.IsCupCake)
            {
                neighbor.NormalBang(false, false);
            }
        }
    }
}
