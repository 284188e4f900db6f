using UnityEngine;

/// <summary>
///     The breaking of a big chain, with the links it had.
/// </summary>
public class BreakBigChain : MonoBehaviour
{
    [SerializeField]
    private Animation _anim;
    [SerializeField]
    private GameObject[] _links;

    private int _direction;

    public int direction
    {
        get { return _direction; }
        set
        {
            _direction = value;
            for (int i = 0; _links != null && i < _links.Length; i++)
            {
                if (_links[i] != null)
                {
                    _links[i].SetActive((_direction & (1 << i)) != 0);
                }
            }
        }
    }

    void OnDestroy()
    {
        _anim = null;
        _links = null;
    }

    // Plays the break; returns how long it lasts.
    public float Play()
    {
        if (_anim == null)
        {
            return 0f;
        }
        _anim.Stop();
        _anim.Play("BreakBigChain");
        return _anim["BreakBigChain"].length;
    }
}
