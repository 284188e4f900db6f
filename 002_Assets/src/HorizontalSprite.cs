/*
 * A decoration that plays a looping sprite animation, saving and restoring its frame rate and
 * sprite name prefix through SpriteData. In the editor, W and S step the frame rate by one within
 * 1 to 60. BackSpace runs the base handling, then resets the frame rate to 10.
 */
using UnityEngine;

public class HorizontalSprite : HorizontalDeco
{
    public const int MAX_FPS = 60;
    public const int MIN_FPS = 1;

    [SerializeField]
    private UISpriteAnimation _ani = null;
    private int _defaultFPS = 10;

    #region Properties
    public UISpriteAnimation ani
    {
        get { return _ani; }
    }
    #endregion

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        // The control argument is not passed on; the base always receives null.
        base.Init(data, anchor, null);

        SpriteData spriteData = (SpriteData)data;
        ani.framesPerSecond = spriteData.fps;
        ani.namePrefix = spriteData.spriteName;

        ani.loop = true;
        ani.loopCount = -1;
    }

    public override LobbyData MakeNewData()
    {
        SpriteData data = new SpriteData();
        return data;
    }

    public override LobbyData GetData()
    {
        // This cast requires base.GetData to return a SpriteData.
        SpriteData data = (SpriteData)base.GetData();

        data.fps = ani.framesPerSecond;
        data.spriteName = ani.namePrefix;

        return  data;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        _ani = null;
    }

    public override void OnButtonW()
    {
        int fps = ani.framesPerSecond;
        ++fps;
        if (fps > MAX_FPS)
        {
            fps = MAX_FPS;
        }

        ani.framesPerSecond = fps;
    }

    public override void OnButtonS()
    {
        int fps = ani.framesPerSecond;
        --fps;
        if (fps < MIN_FPS)
        {
            fps = MIN_FPS;
        }

        ani.framesPerSecond = fps;
    }

    public override void OnButtonBackSpace()
    {
        base.OnButtonBackSpace();

        ani.framesPerSecond = _defaultFPS;
    }
}
