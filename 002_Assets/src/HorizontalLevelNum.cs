/*
 * Plain numbered marker on the lobby map with a single white label. Init reads LevelNumData and
 * sets index, which resolves the game mode and writes the number. SetPostion moves the marker to
 * the data's position and enables it.
 */
using UnityEngine;

public class HorizontalLevelNum : HorizontalButton
{
    [SerializeField]
    private UILabel _whiteLabel;

    protected virtual void setLabelText(UILabel lb, string str)
    {
        lb.text = str;
    }

    protected GameMode _mode;
    protected int _index;
    public virtual int index
    {
        get
        {
            return this._index;
        }
        // Event indices are offset so that 20023 shows 1. Modes other than Event and Normal leave
        // the label text unchanged.
        set
        {
            this._index = value;
            this._mode = LPCommon.instance.GetGameModeByLevel(this._index);

            string str = string.Empty;
            if (this._mode == GameMode.Event)
            {
                str = (this._index - 20023 + 1).ToString();

                _whiteLabel.text = str;
            }
            else if (this._mode == GameMode.Normal)
            {
                str = this._index.ToString();

                _whiteLabel.text = str;
            }
        }
    }


    /// <summary>
    /// Disabled or level-tool markers show the sprite from getMedalGold; enabled in-game markers
    /// hide both the sprite and the label.
    /// </summary>
    public override void UpdateSpriteTexture()
    {
        if (btn.isEnabled == false || NewStageLevelTool.instance != null)
        {
            SetSpriteTexture(getMedalGold());
        }
        else
        {
            sprite.enabled = false;
            _whiteLabel.gameObject.SetActive(false);
        }
    }

    bool isDefault = false;

    public virtual string getMedalGold()
    {
        return spriteName;
    }


    public override void OnButtonDelete()
    {
    }

    public override void OnMouseMove()
    {
        base.OnMouseMove();
        return;
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage stage = null)
    {
        base.Init(data, anchor, stage);
        if (data != null)
        {
            LevelNumData ld = (LevelNumData)data;

            // Copies the marker's current sprite name into the data rather than reading the name
            // from it.
            ld.spriteName = spriteName;

            index = ld.level;
        }
    }

    public void SetPostion(LobbyData data)
    {
        this.transform.localPosition = data.pos;
        SetEnable(true);
    }

    public override int depth
    {
        get
        {
            return base.depth;
        }
        // Keeps the sprite one step below the label so the number draws on top.
        set
        {
            base.depth = value;

            _whiteLabel.depth = value;

            sprite.depth = value - 1;
        }
    }

    /// <summary>
    /// isDefault starts false, so the first click picks medal_gold, and later clicks alternate with
    /// medal_silver.
    /// </summary>
    public void OnBtnClickSwitchNameBg()
    {
        if (isDefault == true)
        {
            isDefault = false;
            spriteName = "medal_gold";
            sprite.spriteName = spriteName;
        }
        else
        {
            spriteName = "medal_silver";
            sprite.spriteName = spriteName;
            isDefault = true;
        }

        Debug.Log(" OnBtnClickSwitchNameBg nameBg " + spriteName);
    }
    // Virtual
    public override LobbyData GetData()
    {
        // Writes the marker's level back into the data the base builds.
        LevelNumData ld = (LevelNumData)base.GetData();
        ld.level = index;

        return ld;
    }

    public override LobbyData MakeNewData()
    {
        LevelNumData ld = new LevelNumData();
        return ld;
    }

    public override void SetEnable(bool enable)
    {
        base.SetEnable(enable);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        _whiteLabel = null;
    }

    // 해당 메소드를 상속한다면 base를 호출해줘야 한다.
    public override void RemoveAll()
    {
        base.RemoveAll();
    }
}
