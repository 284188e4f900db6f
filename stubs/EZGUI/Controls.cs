// Stand-in for EZGUI (Above and Beyond Software): the controls the game uses, EZUIButton (EZGUI's
// UIButton under the game's name) and EZUIProgressBar. A button keeps its state and whether it is
// enabled; a progress bar keeps its value.
using UnityEngine;

public class AutoSpriteControlBase : AutoSpriteBase
{
    bool controlEnabled = true;

    /// <summary>Whether the control answers input.</summary>
    public virtual bool controlIsEnabled
    {
        get { return controlEnabled; }
        set { controlEnabled = value; }
    }
}

public class EZUIButton : AutoSpriteControlBase
{
    public enum STATES
    {
        NORMAL,
        OVER,
        ACTIVE,
        DISABLED,
    }

    internal STATES state = STATES.NORMAL;

    /// <summary>Enabling shows the normal state, disabling the disabled state.</summary>
    public override bool controlIsEnabled
    {
        get { return base.controlIsEnabled; }
        set
        {
            base.controlIsEnabled = value;
            SetState((int)(value ? STATES.NORMAL : STATES.DISABLED));
        }
    }

    /// <summary>Shows the state of that index (a STATES value): its frame of the button's animation.</summary>
    public virtual void SetState(int index)
    {
        state = (STATES)index;
        SetFrame(0, index);
    }
}

public class EZUIProgressBar : AutoSpriteControlBase
{
    float value;

    /// <summary>How full the bar is, from 0 to 1.</summary>
    public float Value
    {
        get { return value; }
        set { this.value = Mathf.Clamp01(value); }
    }
}
