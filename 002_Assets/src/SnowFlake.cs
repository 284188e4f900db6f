/*
 * Shows a snowflake's freeze level, from 0 to 3, as a sprite frame, with an aura only at full
 * freeze. Marking it damaged swaps the sprite for the damaged object and hides the aura.
 */
using UnityEngine;

public class SnowFlake : MonoBehaviour
{
    [SerializeField]
    private GameObject _aura;
    [SerializeField]
    private PackedSprite _sprite;
    [SerializeField]
    private GameObject _damaged;

    private const int MaxFrozen = 3;
    private int _frozen;
    private bool _isDamaged;

    public int frozen
    {
        get
        {
            return _frozen;
        }
        set
        {
            _frozen = value;
            // Out-of-range values are clamped: 5 becomes 3 and -1 becomes 0. The level is then
            // used directly as the frame index.
            _frozen = Mathf.Clamp(_frozen, 0, MaxFrozen);

            _sprite.SetFrame(0, _frozen);

            // The literal 3 is the same value as MaxFrozen.
            if (_frozen == 3)
            {
                _aura.SetActive(true);
            }
            else
            {
                _aura.SetActive(false);
            }

        }
    }

    public bool isFullFrozen
    {
        get { return _frozen == MaxFrozen; }
    }

    public bool isDamaged
    {
        get { return _isDamaged; }
        set
        {
            _isDamaged = value;
            _sprite.gameObject.SetActive(!_isDamaged);
            _damaged.SetActive(_isDamaged);
            // Setting isDamaged back to false does not turn the aura on again; only a later set of
            // frozen does.
            if(_isDamaged && _frozen == 3)
            {
                _aura.SetActive(false);
            }
        }
    }

    public void OnDestroy()
    {
        _aura = null;
        _sprite = null;
        _damaged = null;
    }
}
