/*! \cond PRIVATE */

using UnityEngine;

/// <summary>
/// Button that, on entering the ACTIVE state, can move itself down, grow and tint, and that undoes
/// each effect when it leaves that state. Three serialized flags choose which effects run; scaling
/// is off by default and the other two are on.
/// </summary>
[AddComponentMenu("EZ GUI/UIScaleButton")]
public class UIScaleButton : EZUIButton {
    [SerializeField] private bool _scaleOnActive;

    [SerializeField] private bool _translateOnActive = true;

    [SerializeField] private bool _tintOnActive = true;

    [SerializeField] private Color _tintColor = new Color(0.5f, 0.5f, 0.5f, 1f);

    /// <summary>
    /// Vertical offset applied on ACTIVE: a button at y = 10 moves toward y = 7 over 0.3 seconds.
    /// </summary>
    private const float translateDelta = -3f;
    private Vector3 _originalPos;
    private Color _origColor = new Color(1f, 1f, 1f, 1f);

    private EZAnimation _scaleAnimation;

    private EZAnimation _transitColor;

    private EZAnimation _translateAnimation;

    protected override void Awake() {
        base.Awake();

        _originalPos = transform.localPosition;
    }

    public override void Start() {
        base.Start();
    }

    public override void SetState(int index) {
        base.SetState(index);

        if (index == (int)STATES.ACTIVE) {
            if (_translateOnActive){
                // Any running animation of the same kind is stopped before a new one starts, so
                // two animations never drive one property at once.
                if (_translateAnimation != null){
                    _translateAnimation.Stop();
                }

                // The current position is captured again here. The else branch therefore returns
                // the button to where it stood when it last became active, not to the position
                // recorded in Awake.
                Vector3 origPos = _originalPos = transform.localPosition;
                Vector3 targetPos = new Vector3(origPos.x, origPos.y + translateDelta, origPos.z);
                _translateAnimation = AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, origPos, targetPos,
                                                         EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear),
                                                         0.3f);
            }

            if (_scaleOnActive){
                if (_scaleAnimation != null){
                    _scaleAnimation.Stop();
                }

                // Scale is animated toward 1.15 on x and y, with z left at 1, over 0.15 seconds.
                // The other branch resets it to Vector3.one.
                _scaleAnimation = AnimateScale.Do(gameObject, EZAnimation.ANIM_MODE.To, Vector3.one,
                                                  new Vector3(1.15f, 1.15f, 1f),
                                                  EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), 0.15f);
            }

            if (_tintOnActive){
                if (_transitColor != null){
                    _transitColor.Stop();
                }

                // When the fade completes, the callback stores the sprite's color at that moment
                // in _origColor. The other branch passes that value to SetColor.
                _transitColor = FadeSprite.Do(this, EZAnimation.ANIM_MODE.To, _tintColor,
                                              EZAnimation.GetInterpolator(), 0.15f,
                                              delegate(EZAnimation anim) { _origColor = color; });
            }
        }
        else{
            // Leaving ACTIVE snaps each enabled effect back at once instead of animating it, and
            // clears the animation references.
            if (_translateOnActive){
                if (_translateAnimation != null){
                    _translateAnimation.Stop();
                    _translateAnimation = null;
                }

                transform.localPosition = _originalPos;
            }

            if (_scaleOnActive){
                if (_scaleAnimation != null){
                    _scaleAnimation.Stop();
                    _scaleAnimation = null;
                }

                transform.localScale = Vector3.one;
            }

            if (_tintOnActive){
                if (_transitColor != null){
                    _transitColor.Stop();
                    _transitColor = null;
                }

                SetColor(_origColor);
            }
        }
    }
}

/*! \endcond */
