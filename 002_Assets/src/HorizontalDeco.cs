/*
 * Base for sprite-backed objects: it adds a UISprite's name, depth and flip to the position, scale
 * and rotation that HorizontalObject saves and restores. Init applies the DecoData and, when the
 * level tool is running, prepares the object for clicking by fitting a BoxCollider and turning off
 * drag scrolling. GetData reads the same values back. The key handlers change depth within
 * MIN_LAYER to MAX_LAYER, rotate in 15 degree steps, scale in 0.1 steps between 0.1 and 5, cycle
 * the flip mode, and reset scale and rotation on Backspace.
 */
using UnityEngine;

public class HorizontalDeco : HorizontalObject
{
    [SerializeField]
    UISprite _sprite;
    public UISprite sprite
    {
        get
        {
            return _sprite;
        }
    }

    public string spriteName
    {
        get
        {
            return _sprite.spriteName;
        }
        set
        {
            _sprite.spriteName = value;
        }
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor);
        DecoData temp = data as DecoData;
        // Skipped when no sprite is assigned, so such objects keep only the transform data set by
        // the base Init.
        if (_sprite != null)
        {
            spriteName = temp.spriteName;
            _sprite.depth = temp.depth;
            _sprite.flip = temp.flip;
            
			// MakePixelPerfect sizes the sprite from its image, so it runs after spriteName has
			// been set.
			_sprite.MakePixelPerfect();
			_sprite.ParentHasChanged();

            if (NewStageLevelTool.instance != null)
            {
                // A collider lets the object be picked in the tool; an existing one is resized to
                // the sprite's current size.
                var trigger = GetComponent<BoxCollider>();
                if (trigger == null)
                {
                    NGUITools.AddWidgetCollider(this.gameObject);
                }
                else
                {
                    trigger.size = _sprite.localSize;
                }
                
                var scrView = GetComponent<UIDragScrollView>();
                if (scrView != null)
                {
                    // Disabled so that dragging the object in the tool does not scroll the
                    // surrounding view.
                    scrView.enabled = false;
                }
            }
        }
		

    }

    public override LobbyData MakeNewData()
    {
        var newData = new DecoData();
        return newData;
    }

    public override LobbyData GetData()
    {
        // base.GetData builds its result through the virtual MakeNewData, so the object returned
        // is whatever the most derived MakeNewData creates.
        var newData = base.GetData() as DecoData;
        if (sprite != null)
        {
            newData.spriteName = sprite.spriteName;
            newData.depth = sprite.depth;
            newData.flip = _sprite.flip;
        }

        return newData;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _sprite = null;
    }

    public override void OnButtonUpArrow()
    {
        // Depth is changed first and pulled back if it goes out of range: at 19 a press gives 20,
        // which is reset to MAX_LAYER with a history message. The held-button loop that calls this
        // is started only when NewStageLevelTool.instance exists.
        _sprite.depth++;
        if (_sprite.depth > MAX_LAYER)
        {
            _sprite.depth = MAX_LAYER;
            NewStageLevelTool.instance.history = "Depth has already reached the maximum value.";
            Logger.LogError("Sprite Layer = " + _sprite.depth + " Max Value!!!");
        }
        else
        {
            NewStageLevelTool.instance.history = "Depth is increased to " + _sprite.depth.ToString();
            Logger.Log("Sprite Layer = " + _sprite.depth);
        }
    }

    public override void OnButtonDownArrow()
    {
        _sprite.depth--;
        if (_sprite.depth < MIN_LAYER)
        {
            _sprite.depth = MIN_LAYER;
            NewStageLevelTool.instance.history = "Depth has already reached the minimum value.";
            Logger.LogError("Sprite Layer = " + _sprite.depth + " Min Value!!!");
        }
        else
        {
            NewStageLevelTool.instance.history = "Depth is decreased to " + _sprite.depth.ToString();
            Logger.Log("Sprite Layer = " + _sprite.depth);
        }
    }

    public override void OnButtonLeftArrow()
    {
        var angle = rotate.z;
        // Angles wrap within 0 to 360: 350 + 15 = 365 becomes 5, and on the right arrow 10 - 15 =
        // -5 becomes 355.
        angle += 15;
        if (angle >= 360)
        {
            angle -= 360;
        }
        rotate = new Vector3(0, 0, angle);
    }

    public override void OnButtonRightArrow()
    {
        var angle = rotate.z;
        angle -= 15;
        if (angle < 0)
        {
            angle += 360;
        }
        rotate = new Vector3(0, 0, angle);
    }

    public override void OnButtonComma()
    {
        // Only x is tested, and the clamped value is uniform: 0.15 - 0.1 = 0.05 becomes (0.1, 0.1,
        // 0.1).
        var scale = this.scale - Vector3.one*0.1f;
        if (scale.x < 0.1)
        {
            scale = Vector3.one*0.1f;
        }
        this.scale = scale;
    }

    public override void OnButtonPerid()
    {
        var scale = this.scale + Vector3.one*0.1f;
        if (scale.x > 5.0f)
        {
            scale = Vector3.one*5.0f;
        }
        this.scale = scale;
    }

    public override void OnButtonBackSpace()
    {
        scale = Vector3.one;
        rotate = Vector3.zero;
    }

    public override void OnButtonC()
    {
        // Each press moves one step in the cycle Nothing, Horizontally, Vertically, Both, then
        // back to Nothing.
        switch (sprite.flip)
        {
            case UISprite.Flip.Nothing:
                sprite.flip = UISprite.Flip.Horizontally;
                break;

            case UISprite.Flip.Horizontally:
                sprite.flip = UISprite.Flip.Vertically;
                break;

            case UISprite.Flip.Vertically:
                sprite.flip = UISprite.Flip.Both;
                break;

            case UISprite.Flip.Both:
                sprite.flip = UISprite.Flip.Nothing;
                break;
        }
        Logger.Log("sprite.flip = " + sprite.flip);
    }
}
