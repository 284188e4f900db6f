using UnityEngine;

/// <summary>
///     The coin of a coin jewel, and the "+coins" that rises from its cell when it breaks.
/// </summary>
public class Coin : MonoBehaviour
{
    [SerializeField]
    private PackedSprite _sprite;
    [SerializeField]
    private Animation _anim;

    private float _alpha = 1f;

    public float alpha
    {
        get { return _alpha; }
        set
        {
            _alpha = value;
            if (_sprite != null)
            {
                // The alpha is written into color, then assigned through Color so the sprite
                // applies it.
                _sprite.color.a = _alpha;
                _sprite.Color = _sprite.color;
            }
        }
    }

    void OnDestroy()
    {
        _sprite = null;
        _anim = null;
    }

    // Plays the coin animation; returns how long it lasts.
    public float AnimCoin()
    {
        // Returns 0 when there is no Animation, so callers can wait without a check.
        if (_anim == null)
        {
            return 0f;
        }
        // Stopping first makes a replay start from the beginning.
        _anim.Stop();
        _anim.Play("EggEscape");
        return _anim["EggEscape"].length;
    }
}
