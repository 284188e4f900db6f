/*
 * Scales its sprite linearly with a value between 95% and 100% of normal size.
 */
using UnityEngine;

public class Sun : MonoBehaviour
{
    [SerializeField]
    private PackedSprite _sprite;

    public void OnDestroy()
    {
        _sprite = null;
    }

    public void UpdateSize(float value, bool isRising)
    {
        if (!_sprite)
        {
            return;
        }

        // Value 0 gives 0.95, 0.5 gives 0.975 and 1 gives 1.0; isRising does not change the
        // result.
        var size = (value * 0.05f + 0.95f);
        _sprite.transform.localScale = size * Vector3.one;
    }
}
