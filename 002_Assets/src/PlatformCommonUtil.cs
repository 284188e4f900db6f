/*
 * Provides a lazily created, persistent singleton intended as the target for platform login and
 * pay callbacks. The login, pay and result methods have empty bodies, so calls to them produce no
 * effect and never invoke the passed callback.
 */
using UnityEngine;

public class PlatformCommonUtil : MonoBehaviour {

    public delegate void onResult(string result, int code);

    private static string s_GameObjectName = "PlatformCommonUtil";
    private static AndroidJavaObject s_JavaLoginObject;
    private static AndroidJavaObject s_JavaPayObject;

    private static PlatformCommonUtil s_Instance;

    public static PlatformCommonUtil instance
    {
        get
        {
            if (s_Instance == null)
            {
                GameObject go = new GameObject(PlatformCommonUtil.s_GameObjectName);
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<PlatformCommonUtil>();
                // Init runs once, right after the component is attached.
                s_Instance.Init();
            }
            return s_Instance;
        }
    }

    private PlatformCommonUtil.onResult _onResult;

    private void Init() {
        // Returns early only when the login object is set. Either way, the method does nothing
        // further.
        if (s_JavaLoginObject != null)
        {
            return;
        }
    }

    public void login() {
       
    }

    public void pay(string code, int money, long orderId, PlatformCommonUtil.onResult _callback) {
       
    }

    public void onLoginSucess(string jsonStr) {
        
    }

    public void onLoginFail(string error) {
        
    }

    public void onPayResult(string jsonStr) {
       
    }

}
