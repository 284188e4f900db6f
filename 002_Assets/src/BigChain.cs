using UnityEngine;

/// <summary>
///     A big chain on a cell: it breaks when a chain lock or big chain beside it breaks.
///     direction holds the sides joined to neighbouring chains, as for ChainLock (link i shows bit 1 << i).
/// </summary>
public class BigChain : MonoBehaviour
{
    [SerializeField]
    protected GameObject[] _links;

    private int _direction;

    /// <summary>
    /// Setting direction shows link i only while bit i is set; for example, 5 shows links 0 and 2.
    /// Bits beyond the array are ignored.
    /// </summary>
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

    protected virtual void OnDestroy()
    {
        _links = null;
    }
}
