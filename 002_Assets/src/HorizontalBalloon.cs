/*
 * A speech balloon made of a resizable sprite and a UILabel showing the localized string for a
 * key. Init applies the saved BalloonData width, height, key and font size, and GetData reads them
 * back. W, S, A and D resize the sprite in fixed steps within set bounds. After each depth change
 * the label depth is put back to 500 so the text stays in front.
 */
using UnityEngine;

// 대사창
public class HorizontalBalloon : HorizontalDeco
{
    [SerializeField]
    UILabel _contents;
    string _key;
    public string key
    {
        get
        {
            return _key;
        }
        set
        {
            _key = value;
            // With the level tool open, the raw key is appended in red NGUI color markup so the
            // editor can see which key is shown.
            if (NewStageLevelTool.instance == null)
            {
                _contents.text = Localization.Get(_key);
            }
            else
            {
                _contents.text = Localization.Get(_key) + " : [FF0000]" + _key;
            }
        }
    }
    public int size
    {
        get
        {
            return _contents.fontSize;
        }
        set
        {
            _contents.fontSize = value;
        }
    }

    public bool isSpriteShown
    {
        get
        {
           return  sprite.gameObject.activeSelf;
        }
        set
        {
            sprite.gameObject.SetActive(value);
        }
    }

    
    /// <summary>
    /// Width steps by 23 within 125 to 585 and height by 17 within 98 to 438; for example width 580
    /// + 23 = 603 is clamped to 585.
    /// </summary>
    int WIDTH_UNIT = 23;
    int MIN_WIDTH = 125;
    int MAX_WIDTH = 585;

    int HEIGHT_UNIT = 17;
    int MIN_HEIGHT = 98;
    int MAX_HEIGHT = 438;


    public override void OnDestroy()
    {
        base.OnDestroy();
        _contents = null;
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor);

        BalloonData temp = data as BalloonData;
        sprite.width = temp.width;
        sprite.height = temp.height;

        key = temp.text;
        size = temp.size;
		// The label is placed at depth 500, and ParentHasChanged tells NGUI that its parent chain
		// changed after the base Init moved the object under the anchor.
		_contents.depth=500;
		_contents.ParentHasChanged();
	}

    public override LobbyData MakeNewData()
    {
        var newData = new BalloonData();
        return newData;
    }

    public override LobbyData GetData()
    {
        var newData = base.GetData() as BalloonData;
        newData.width = sprite.width;
        newData.height = sprite.height;
        newData.text = key;
        newData.size = size;

        return newData;
    }

    public override void OnButtonD()
    {
        int width = sprite.width;
        width += WIDTH_UNIT;
        if (width > MAX_WIDTH)
        {
            width = MAX_WIDTH;
        }
        sprite.width = width;
    }

    public override void OnButtonA()
    {
        int width = sprite.width;
        width -= WIDTH_UNIT;
        if (width < MIN_WIDTH)
        {
            width = MIN_WIDTH;
        }
        sprite.width = width;
    }

    public override void OnButtonS()
    {
        int height = sprite.height;
        height -= HEIGHT_UNIT;
        if (height < MIN_HEIGHT)
        {
            height = MIN_HEIGHT;
        }
        sprite.height = height;
    }

    public override void OnButtonW()
    {
        int height = sprite.height;
        height += HEIGHT_UNIT;
        if (height > MAX_HEIGHT)
        {
            height = MAX_HEIGHT;
        }
        sprite.height = height;
    }

    public override void OnButtonUpArrow()
    {
        base.OnButtonUpArrow();
        // The base call changes the sprite depth; the label is reset to 500 afterwards to keep it
        // above the sprite.
        _contents.depth = 500;
    }

    public override void OnButtonDownArrow()
    {
        base.OnButtonDownArrow();
        _contents.depth = 500;
    }

    public override void OnButtonBackSpace()
    {
        // Besides the base reset of scale and rotation, the balloon shrinks to its minimum size of
        // 125 by 98.
        base.OnButtonBackSpace();
        sprite.width = MIN_WIDTH;
        sprite.height = MIN_HEIGHT;
    }
}
