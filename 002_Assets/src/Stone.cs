/*
 * A sprite whose frame shows a durability that is clamped to the range 0 to MAX_STONE_DURABILITY.
 */
using UnityEngine;

public class Stone : PackedSprite
{
    public const int MAX_STONE_DURABILITY = 5;

    [SerializeField]
    int _durability;

    public PackedSprite _lightFlow;

    public override void Start()
    {
        base.Start();
    }

    private void Destroy()
    {
        _lightFlow = null;
    }

    public int durability
    {
        get { return _durability; }
        set
        {
            _durability = value;
            if (_durability < 0)
            {
                _durability = 0;
            }
            else if (_durability > MAX_STONE_DURABILITY)
            {
                _durability = MAX_STONE_DURABILITY;
            }
            var anim = GetAnim("Stone");
            // The frame is durability minus 1, clamped to the "Stone" clip. Durability 3 shows
            // frame 2, and 0 and 1 both show frame 0. With a 4-frame clip, durability 5 shows
            // frame 3.
            SetFrame(0, Mathf.Clamp(_durability - 1, 0, anim.GetFrameCount() - 1));
        }
    }
}
