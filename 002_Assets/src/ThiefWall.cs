/*
 * A sprite that shows one of two frames depending on durability.
 */
using UnityEngine;

public class ThiefWall : PackedSprite
{
    [SerializeField]
    int _durability;

    public override void Start()
    {
        base.Start();
    }

    public int durability
    {
        get { return _durability; }
        set
        {
            // Value 1 shows frame 0; any other value, including 0 or 2, shows frame 1. The field
            // stores the raw value without clamping.
            switch (value)
            {
                case 1: SetFrame(0, 0); break;
                case 2:
                default: SetFrame(0, 1); break;
            }
            _durability = value;
        }
    }
}
