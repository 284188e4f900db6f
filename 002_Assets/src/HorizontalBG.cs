/*
 * A background sprite whose depth handlers keep depth between 1 and 3 instead of the MIN_LAYER to
 * MAX_LAYER range used by HorizontalDeco, and whose rotation steps by 90 degrees instead of 15.
 * Its scale and flip handlers repeat the HorizontalDeco versions, and all of them are driven by
 * the held-button key loop in HorizontalObject.
 */
using UnityEngine;

public class HorizontalBG : HorizontalDeco
{
    public override void OnButtonUpArrow()
    {
        // Depth is raised first and pulled back if it passes 3, so a press at depth 3 leaves it at
        // 3 and reports the maximum in the tool history.
        sprite.depth++;
        if (sprite.depth > 3)
        {
            sprite.depth = 3;
            NewStageLevelTool.instance.history ="Depth has already reached the maximum value.";
            Logger.LogError("Sprite Layer = " + sprite.depth + " Max Value!!!");
        }
        else
        {
            NewStageLevelTool.instance.history = "Depth is increased to " + sprite.depth.ToString();
            Logger.Log("Sprite Layer = " + sprite.depth);
        }
    }

    public override void OnButtonDownArrow()
    {
        sprite.depth--;
        if (sprite.depth < 1)
        {
            sprite.depth = 1;
            NewStageLevelTool.instance.history = "Depth has already reached the minimum value.";
            Logger.LogError("Sprite Layer = " + sprite.depth + " Min Value!!!");
        }
        else
        {
            NewStageLevelTool.instance.history = "Depth is decreased to " + sprite.depth.ToString();
            Logger.Log("Sprite Layer = " + sprite.depth);
        }
    }

    public override void OnButtonLeftArrow()
    {
        var angle = rotate.z;
        // Quarter turns wrap within 0 to 360: 270 + 90 gives 360, which is stored as 0.
        angle += 90;
        if (angle >= 360)
        {
            angle -= 360;
        }
        rotate = new Vector3(0, 0, angle);
    }

    public override void OnButtonRightArrow()
    {
        var angle = rotate.z;
        // Going below zero wraps back: 0 - 90 gives -90, which is stored as 270.
        angle -= 90;
        if (angle < 0)
        {
            angle += 360;
        }
        rotate = new Vector3(0, 0, angle);
    }

    public override void OnButtonComma()
    {
        var scale = this.scale - Vector3.one*0.1f;
        // Only x is tested, and the clamp sets every axis to 0.1, so a non-uniform scale becomes
        // uniform at the limit.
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

    public override void OnButtonC()
    {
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
