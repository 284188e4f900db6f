/*
 * Provides the base for lobby map buttons: a UISprite and UIButton pair plus optional animation,
 * collider and photo box. Init restores the sprite name, depth and value from ButtonData, and
 * GetData writes the same three back. The spriteName setter goes through the virtual
 * UpdateSpriteTexture, so subclasses decide which texture is applied. When NewStageLevelTool
 * exists, ActivateButton is ignored and Start disables drag scrolling.
 */
using UnityEngine;

public class HorizontalButton : HorizontalObject
{
    [SerializeField] private UISprite _sprite = null;
    [SerializeField] private UIButton _btn = null;
    /// <summary>
    /// Hidden from the inspector; Init assigns it at runtime.
    /// </summary>
    [HideInInspector] public HorizontalStage _stage = null;
    [SerializeField] private Animation _anim = null;
    public BoxCollider _colliderButton = null;
    public HorizontalPhotoBox _photoBox = null;

    public UISprite sprite
    {
        get { return _sprite; }
    }

    public UIButton btn
    {
        get { return _btn; }
    }

    private string _spriteName;

    public string spriteName
    {
        get { return _spriteName; }
        set
        {
            _spriteName = value;
            UpdateSpriteTexture();
        }
    }

    public virtual int depth
    {
        get { return _sprite.depth; }
        set { _sprite.depth = value; }
    }

    public virtual Vector3 GetLocalButtonPosition()
    {
        return transform.localPosition;
    }

    public virtual Vector3 GetGlobalButtonPosition()
    {
        return transform.position;
    }

    /// <summary>
    /// ShowButton and HideButton check activeSelf first, so SetActive is only called when the state
    /// actually changes.
    /// </summary>
    public virtual void ShowButton()
    {
        if (!btn.gameObject.activeSelf)
            btn.gameObject.SetActive(true);
    }

    public virtual void HideButton()
    {
        if (btn.gameObject.activeSelf)
            btn.gameObject.SetActive(false);
    }

    public void ActivateButton(bool active)
    {
        if (NewStageLevelTool.instance)
        {
            return;
        }

        if (active)
        {
            ShowButton();
            playAni();
        }
        else
            HideButton();
    }

    /// <summary>
    /// Stopping before playing makes the clip restart from its beginning.
    /// </summary>
    public virtual void playAni()
    {
        if (_anim != null) _anim.Stop();
        if (_anim != null) _anim.Play();
    }

    public virtual void InitButtonAnim()
    {
        if (_anim != null) _anim.Stop();
        btn.transform.localScale = Vector3.one;
    }

    public virtual void UpdateSpriteTexture()
    {
        SetSpriteTexture(_spriteName);
    }

    /// <summary>
    /// Applies one name to the sprite and to every button state, so pressing or hovering does not
    /// change the image. The sprite is then resized to its native pixel size.
    /// </summary>
    public void SetSpriteTexture(string name)
    {
        _sprite.spriteName = name;
        _btn.normalSprite = name;
        _btn.pressedSprite = name;
        _btn.hoverSprite = name;
        _btn.disabledSprite = name;
        _sprite.MakePixelPerfect();
    }

    public bool IsEnabled
    {
        get { return _btn.isEnabled; }
    }

    /// <summary>
    /// The button and the collider are switched together.
    /// </summary>
    public virtual void SetEnable(bool enable)
    {
        _btn.isEnabled = enable;
        _colliderButton.enabled = enable;
    }

    private float _value = 0f;

    public float value
    {
        get { return _value; }
        set { _value = value; }
    }

    private const float MIN_VALUE = 0.0f;
    private const float MAX_VALUE = 0.99f;

    public override void OnDestroy()
    {
        base.OnDestroy();
        RemoveAll();
        _stage = null;
        _sprite = null;
        _btn = null;
        _anim = null;
        _photoBox = null;
        _colliderButton = null;
    }

    public override void Start()
    {
        base.Start();
        if (NewStageLevelTool.instance != null)
        {
            UIDragScrollView uidsv = GetComponentInChildren<UIDragScrollView>();
            if (uidsv != null)
            {
                uidsv.enabled = false;
            }
        }
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage stage = null)
    {
        // The base receives null for the stage; the stage is stored below only when data is
        // present.
        base.Init(data, anchor, null);
        RemoveAll();
        if (data != null)
        {
            _stage = stage;
            var buttonData = (ButtonData) data;
            // This setter calls UpdateSpriteTexture, which subclasses may override to ignore or
            // replace the name.
            spriteName = buttonData.spriteName;
            depth = buttonData.depth;
            value = buttonData.value;
            // Runs after the depth and sprite changes, so every child widget rechecks its parent.
            ParentHasChanged();
        }
    }

    public void ParentHasChanged()
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
        foreach (var w in widgets)
        {
            w.ParentHasChanged();
        }
    }

    public override LobbyData MakeNewData()
    {
        var newData = new ButtonData();
        return newData;
    }

    public override LobbyData GetData()
    {
        var data = (ButtonData) base.GetData();
        data.spriteName = spriteName;
        data.depth = depth;
        data.value = value;
        return data;
    }

    public virtual void ShowOpenEffect()
    {
    }

    public override void OnButtonD()
    {
    }

    public override void OnButtonA()
    {
    }

    public virtual void RemoveAll()
    {
        if (_photoBox != null)
        {
            _photoBox.RemoveAll();
        }
    }

    public virtual void SetPhoto(int level, bool isMyPos = false, bool isManScene = true)
    {
        if (_photoBox == null)
        {
            Logger.Log("Photo Box is null : " + GetType());
            return;
        }
        // A local x above 130 counts as the right side for the photo layout.
        bool isRightPos = this.transform.localPosition.x > 130;
        _photoBox.SetPhoto(level,isMyPos, isRightPos, isManScene);
    }

    public virtual void setInviteBtn(bool val)
    {
        _photoBox.setInviteBtn(val);
    }
}
