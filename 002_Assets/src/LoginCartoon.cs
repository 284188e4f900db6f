using UnityEngine;
using System.Collections.Generic;

public class LoginCartoon : MonoBehaviour
{
    private static LoginCartoon _instance = null;

    public static LoginCartoon instance
    {
        get { return _instance; }
    }

    bool isDelay;
    float timer;
    int curSprite = 0;
    public float cartoonTime = 3;
    public GameObject back;
    public GameObject mask;
    public UIButton skipButton;
    public GameObject Screen1;
    public GameObject Screen2;
    public List<UISprite> spriteList;
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        if (UITools.isIphoneX)
        {
            mask.SetActive(true);
            // Fits a 1136-unit height into the NGUI root's manual height; for example, 1380 gives
            // about 0.823. back gets the inverse scale so it keeps its size.
            float scale = 1136f / UITools.GetNGUIRootManualHeight();
            transform.localScale = new Vector3(scale, scale, 1);
            back.transform.localScale = new Vector3(1/scale, 1/scale, 1);
        }
        else
        {
            mask.SetActive(false);
        }

    }

    void Update()
    {
        if (isDelay)
        {
            timer += Time.deltaTime;
            // Trace: SplashOnFinish at 0 sets 1.5 seconds and moves to 1. Case 1 then renames
            // sprite 0, shows sprite 1 and restores 3 seconds. A call at 5 reaches case 6, which
            // hides Screen1 and shows sprite 6, and a call at 10 reaches case 11, which ends the
            // sequence.
            if (timer >= cartoonTime)
            {
                timer = 0;
                isDelay = false;
                switch (curSprite)
                {
                    case 1:
                        cartoonTime = 3f;
                        spriteList[curSprite - 1].spriteName = "splash screen01_002";
                        spriteList[curSprite].gameObject.SetActive(true);
                        break;
                    case 6:
                        Screen1.gameObject.SetActive(false);
                        spriteList[curSprite].gameObject.SetActive(true);
                        break;
                    case 11:
                        EndCartoon();
                        break;
                    default:
                        break;
                }
            }
        }
    }

    public void EndCartoon()
    {
        StopCartoon();
    }

    void StopCartoon()
    {
        // Restores normal speed, which OnCartoonClicked may have raised to 5.
        Time.timeScale  = 1F;
        gameObject.SetActive(false);
        Intro.instance.copyrightImg.SetActive(false);
    }
    public void SkipCartoon()
    {
        StopCartoon();
    }
    public bool StartCartoon()
    {
        bool result = false;
        string playerPrefs = null;
        playerPrefs = PlayerPrefs.GetString("Cartoon_version");

        string Version = NetworkController.instance._clientVersion;
        // Plays only when the stored version is empty or differs from the client version, and
        // returns true only when the first sprite is shown.
        if (playerPrefs == string.Empty || playerPrefs != Version)
        {
            if ((curSprite <= spriteList.Count - 1))
            {
                spriteList[curSprite].gameObject.SetActive(true);
                back.SetActive(true);
                skipButton.gameObject.SetActive(true);
                result = true;
            }
        }
        else
        {
            back.SetActive(false);
            EndCartoon();
        }
        // Saved in both branches, so the next start with the same version goes straight to
        // EndCartoon.
        PlayerPrefs.SetString("Cartoon_version", Version);
        return result;
    }
    public void SplashOnFinish()
    {
        Time.timeScale = 1f;
        // The switch uses curSprite before the increment below. Outside indexes 0, 5 and 10,
        // sprite curSprite + 1 is shown at once, so spriteList needs entries up to index 10.
        switch (curSprite)
        {
            case 0:
            cartoonTime = 1.5f;
            isDelay = true;
            break;
            case 5:
                isDelay = true;
                break;
            case 10:
                isDelay = true;
                break;
            default:
                spriteList[curSprite + 1].gameObject.SetActive(true);
                break;
        }
        curSprite++;
    }
    
    public void OnCartoonClicked()
    {
        // Time.timeScale applies to the whole game, including Time.deltaTime in Update's timer, so
        // the delay passes five times faster.
        Time.timeScale = 5F;
    }
}
