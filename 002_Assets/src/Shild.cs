/*
 * A shield piece whose on-screen number follows its durability; Init sets the durability to 1. The
 * static shildCount counts active shields. It goes up on the first Init and down on OnDestroy, and
 * isActivated stops repeated calls from counting twice.
 */
using UnityEngine;

public class Shild : MainBody
{
    /// <summary>
    /// This is static, so one count is shared by every Shild and by subclasses such as OniClub and
    /// Soldier.
    /// </summary>
    public static int shildCount = 0;

    bool isActivated = false;
    [SerializeField]
    private SpriteText _textDurability;
    [SerializeField]
    private Animation _animDamaged;

    public override int durability
    {
        get
        {
            return base.durability;
        }

        set
        {
            base.durability = value;
            if (_textDurability != null)
            {
                // It shows the base value after the set, so any change the base setter makes to
                // the number is what appears.
                _textDurability.Text = base.durability.ToString();
            }
        }
    }

    public override void OnDestroy()
    {
        _textDurability = null;
        _animDamaged = null;
        if (isActivated)
        {
            isActivated = false;
            // The guard keeps the count from dropping below zero.
            if (shildCount > 0)
            {
                shildCount--;
            }
        }
        base.OnDestroy();
    }

    public void ShowBreakShild()
    {
        _animDamaged.Play("Oni_Club");
    }

    public override void Init(Stage s, BaseHold b, bool isBisym = false)
    {
        base.Init(s, b, isBisym);
        durability = 1;
        if (!isActivated)
        {
            isActivated = true;
            shildCount++;
        }
    }
}
