/*
 * A weather icon driven by an integer charge. Setting charge to 1, 2 or 3 flashes the matching
 * _tangGuoEffects entry for 0.5 s with the main sprite hidden, and setting it to 0 resets
 * everything through Init. The stored charge is then clamped to 0 to MaxState. Below the maximum
 * it becomes the sprite frame, so reaching full charge keeps the previous frame. The sun-shine and
 * rain sequences play sounds and show or hide their objects, and the sun-shine one keeps
 * Jewel.readyCount raised while it runs.
 */
using System.Collections;
using UnityEngine;

public class Weather : MonoBehaviour
{
    [SerializeField]
    private GameObject _anchor;
    [SerializeField]
    private PackedSprite _sprite;
    [SerializeField]
    private PackedSprite _lightning;
    [SerializeField]
    private PackedSprite _rain;
    [SerializeField]
    private GameObject _sun;
    [SerializeField]
    private Animation _sunShine;
    [SerializeField]
    private Animator[] _tangGuoEffects;

    public const int MaxState = 3;
    int _charge;
    /// <summary>
    /// Starting at -1 means the first curFrame = 0 is not skipped by the equality check in the
    /// setter.
    /// </summary>
    private int _curFrame = -1;

    public int curFrame
    {
        get { return _curFrame; }
        set
        {
            // Setting the same frame again does nothing.
            if (_curFrame == value)
            {
                return;
            }
            _curFrame = value;
            _sprite.SetFrame(0, _curFrame);
        }
    }

    public int charge
    {
        get { return _charge; }
        set
        {
            _charge = value;

            // The branches test the value before it is clamped. A value of 4 plays no effect but
            // is stored as 3. A value of -2 skips Init but is stored as 0 and sets frame 0.
            if (_charge == 0)
            {
                // Init itself sets _charge to 0 and resets the visuals; the curFrame = 0 that
                // follows then hits the equality check.
                Init();
            }
            else if (_charge == 1)
            {
                PlayTangGuoEffect(0);
            }
            else if (_charge == 2)
            {
                PlayTangGuoEffect(1);
            }
            else if (_charge == 3)
            {
                PlayTangGuoEffect(2);
            }

            _charge = Mathf.Clamp(_charge, 0, MaxState);
            // At full charge the frame is left as it was; for example, going from 2 to 3 keeps
            // frame 2.
            if (_charge < MaxState)
            {
                curFrame = _charge;
            }
        }
    }

    void PlaySunShine()
    {
        // Stopping by name first means a second call restarts the sequence instead of running two
        // at once.
        StopCoroutine(nameof(_PlaySunShine));
        StartCoroutine(nameof(_PlaySunShine));
    }

    IEnumerator _PlaySunShine()
    {
        Speaker.instance.Play(SoundTags.IG_FX_CLOUD);
        // The count stays raised for the 0.8 s of waits below.
        Jewel.readyCount++;
        _sunShine.gameObject.SetActive(true);
        _sunShine.Play();
        yield return new WaitForSeconds(0.4f);

        _sun.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        _sprite.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);

        Jewel.readyCount--;
    }

    void PlayRain()
    {
        Speaker.instance.Play(SoundTags.IG_FX_RAIN);

        _rain.gameObject.SetActive(true);
        _rain.PlayAnim(0);
        // The callback removes itself so the rain hides after this one play.
        _rain.SetAnimCompleteDelegate((anim) =>
        {
            _rain.SetAnimCompleteDelegate(null);
            _rain.gameObject.SetActive(false);
        });
    }

    void PlayLightning()
    {
    }

    void PlayTangGuoEffect(int index)
    {
        StopCoroutine(_PlayTGEffect(index));
        StartCoroutine(_PlayTGEffect(index));
    }

    /// <summary>
    /// The index must be 0, 1 or 2, matching the three entries that Init hides.
    /// </summary>
    IEnumerator _PlayTGEffect(int index)
    {
        _tangGuoEffects[index].gameObject.SetActive(true);
        _sprite.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        _tangGuoEffects[index].gameObject.SetActive(false);
        _sprite.gameObject.SetActive(true);

    }

    public void Init()
    {
        _charge = 0;
        // Ends any sun-shine sequence that is still running before the visuals are reset.
        StopCoroutine(nameof(_PlaySunShine));
        _sprite.gameObject.SetActive(true);
        curFrame = 0;
        _sunShine.gameObject.SetActive(false);
        _rain.StopAnim();
        _rain.SetAnimCompleteDelegate(null);
        _rain.gameObject.SetActive(false);
        _lightning.StopAnim();
        _lightning.SetAnimCompleteDelegate(null);
        _lightning.gameObject.SetActive(false);
        _sun.SetActive(false);
        _tangGuoEffects[0].gameObject.SetActive(false);
        _tangGuoEffects[1].gameObject.SetActive(false);
        _tangGuoEffects[2].gameObject.SetActive(false);
    }

    public bool isFullCharged
    {
        // True only when charge is 3, which includes any value set above 3 and clamped down.
        get { return _charge == MaxState; }
    }

    public void OnDestroy()
    {
        _anchor = null;
        _sprite = null;
        _lightning = null;
        _rain = null;
        _sunShine = null;
        _sun = null;
    }


    public void UpdateSize(float value, bool isRising)
    {
        if (!_sprite)
        {
            return;
        }

        // Uses the same 0.95 to 1.0 scale as Sun, but applies it to the anchor; the guard checks
        // _sprite, not _anchor.
        var size = (value * 0.05f + 0.95f);
        _anchor.transform.localScale = size * Vector3.one;
    }
}
