/*
 * Provides a global loading overlay that stays alive across scene loads, reached through the
 * static instance set by the most recent Awake. Showing moves its transform to the local origin
 * and hiding shifts it to x = -2, so the object stays active in both states. IsShowing reads the
 * flag straight from _instance and needs an awakened instance.
 */
using UnityEngine;

public class LPLoading : MonoBehaviour {

    private static LPLoading _instance;
    public static LPLoading instance
    {
        get
        {
            return _instance;
        }
    }

    private Transform _curTrans;
    private bool _isShowing = false;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);    
    }

	void Start () {
	
	}

    public static bool IsShowing()
    {
        return _instance._isShowing;
    }

    /// <summary>
    /// canCover = true 
    /// 
    /// </summary>
    public static void ShowLoaing()
    {
        bool canCover = true;
        if (instance && canCover)
        {
            instance.SetLoaing(true);
        }
    }

    public static void HideLoading()
    {
        if (instance)
        {
            instance.SetLoaing(false);
        }
    }

    private void SetLoaing(bool bShow)
    {
        _isShowing = bShow;
        if (gameObject)
        {
            if (bShow)
            {
                getTransform().localPosition = Vector3.zero;
            }
            else
            {
                // Hides the overlay by moving it aside, not by deactivating it.
                getTransform().localPosition = new Vector3(-2, 0, 0);
            }
        }
    }

    private Transform getTransform()
    {
        // Caches the transform on first use.
        if (_curTrans == null)
        {
            _curTrans = gameObject.transform;
        }

        return _curTrans;
    }
}
