/*
 * Plays a one-shot flight of a gold effect from a given world position to a fixed target object.
 * Play builds a curved three-point path and hands it to iTween, which calls OnPlayFinish when the
 * move ends. That handler hides and resets the effect, then asks the chapter list to play its bear
 * animation if a chapter list exists. A static instance set in Awake lets other code call Play.
 */
using UnityEngine;

public class ChapterListGoldFly : MonoBehaviour
{
    [SerializeField] GameObject _targetTo;
    [SerializeField] GameObject _fly;

    public static ChapterListGoldFly instance;

    private float _flyTime = 0.5f;
    private float _flyDelay = 0.5f;

    void Awake()
    {
        instance = this;
        _fly.SetActive(false);
    }

    void Start()
    {
        if (UITools.isIphoneX)
        {
            UITools.RestrictForIphoneXBottom(transform);
        }
    }

    public void Play(Vector3 targetFromGlobalPos)
    {
        // The effect is placed at the start point and shown at once, but it starts moving only
        // after _flyDelay.
        _fly.transform.position = targetFromGlobalPos;
        _fly.SetActive(true);

        // The middle point takes 70% of the target's x and 70% of the start's y. For example,
        // start (1, 2) and target (-3, 5) give (-2.1, 1.4), which bends the path.
        float xx = _targetTo.transform.position.x * 0.7f;
        float yy = targetFromGlobalPos.y * 0.7f;

        Vector3 extraPos = new Vector3(xx, yy, 0.0f);

        Vector3[] path = new Vector3[]
        {
            targetFromGlobalPos,
            extraPos,
            _targetTo.transform.position
        };

        iTween.MoveTo(_fly, iTween.Hash("path", path,
                                        "movetopath", true,
                                        "time", _flyTime,
                                        "delay", _flyDelay, 
                                        "onstart", "OnPlayStart",
                                        "onstarttarget", gameObject,
                                        "oncomplete", "OnPlayFinish",
                                        "oncompletetarget", gameObject,
                                        "easetype", iTween.EaseType.easeInSine));
    }

    void OnPlayStart()
    {
    }

    void OnPlayFinish()
    {
        _fly.transform.Find("Tail").GetComponent<ParticleEmitter>().ClearParticles();
        _fly.SetActive(false);
        _fly.transform.localPosition = Vector3.zero;

        // 곰인형 연출이 있을 경우 곰인형 연출 처리
        if (ChapterList.instance)
        {
            ChapterList.instance.ShowBearGetAnimation();
        }
    }
}
