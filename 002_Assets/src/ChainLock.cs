using UnityEngine;

/// <summary>
///     A chain lock on a cell: it opens after `durability` jewels of its colour have been broken.
///     direction holds the sides joined to neighbouring chains (North 0x1, South 0x2, NorthWest 0x4,
///     NorthEast 0x8, SouthWest 0x10, SouthEast 0x20).
/// </summary>
public class ChainLock : MonoBehaviour
{
    [SerializeField]
    private PackedSprite _lock;
    [SerializeField]
    private SpriteText _count;
    [SerializeField]
    private GameObject[] _links;

    private Category _category = Category.Random;
    private int _durability;
    private int _direction;

    public Category category
    {
        get { return _category; }
        set
        {
            _category = value;
            if (_lock != null)
            {
                // The frame is the colour value; negative categories use frame 0.
                _lock.SetFrame(0, Mathf.Max((int)_category, 0));
            }
        }
    }

    public int durability
    {
        get { return _durability; }
        set
        {
            // Durability never drops below 0, and the counter text follows every change.
            _durability = Mathf.Max(value, 0);
            if (_count != null)
            {
                _count.Text = _durability.ToString();
            }
        }
    }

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
                    // Bit i shows _links[i], so the links must follow the bit order above. For
                    // example, 0x5 shows links 0 and 2.
                    _links[i].SetActive((_direction & (1 << i)) != 0);
                }
            }
        }
    }

    void OnDestroy()
    {
        _lock = null;
        _count = null;
        _links = null;
    }

    // A jewel of that colour has been broken.
    public void TakeDamage(Category c)
    {
        // Other colours are ignored, and so is a lock already at 0.
        if (c == _category && _durability > 0)
        {
            durability = _durability - 1;
        }
    }
}
