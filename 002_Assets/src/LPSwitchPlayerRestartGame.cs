/*
 * Lazily created singleton that survives scene loads and tears the game session down. RestartGame
 * calls DelGo, then loads the "CorpLogo" scene. DelGo first resets session state through GOToLogin
 * and then destroys the long-lived manager objects. GOToLogin ends the tutorial, stops audio, and
 * resets lobby, stage and global data.
 */
using UnityEngine;

public class LPSwitchPlayerRestartGame : MonoBehaviour
{
	private static LPSwitchPlayerRestartGame _instance;

	public static LPSwitchPlayerRestartGame instance
	{
		get
		{
			// The first access creates a new object carrying this component.
			if (_instance == null)
			{
				GameObject gameObject = new GameObject("LPSwitchPlayerRestartGame");
				_instance = gameObject.AddComponent<LPSwitchPlayerRestartGame>();
			}
			return _instance;
		}
	}

	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	public void RestartGame()
	{
		Debug.Log("RestartGame");
		// Teardown runs before the scene change, so the next scene starts without the old
		// managers.
		DelGo();
		LPCommon.ChangeScene("CorpLogo", null);
	}

	public void GOToLogin()
	{
		TutorialManager.instance.control.GameTutorialEnd(false, true);
		Speaker.instance.StopMusic();
		Speaker.instance.StopEffect();
		// These managers may be absent, so each is checked before being reset.
		if (NewLobbyControl.instance != null)
		{
			NewLobbyControl.instance.Initialize();
		}
		LPCommon.instance.InitGlobalVariables();
		if (StageControl.instance != null)
		{
			StageControl.instance.Initialize();
		}
		if (HorizontalStageController.instance != null)
		{
			HorizontalStageController.instance.RemoveAll();
		}
		if (FuncOpenHelper.instance != null)
		{
			FuncOpenHelper.instance.ClearData();
		}
	}

	/// <summary>
	/// GOToLogin runs first, while the managers it touches still exist. Destroy is deferred to the
	/// end of the frame, so later lines can still reach objects already queued for destruction.
	/// </summary>
	public void DelGo()
	{
		GOToLogin();
		DestroyGameObject(GameController.instance.gameObject);
		DestroyGameObject(LPCommonFriendInfo.instance.gameObject);
		LPCommon.instance.ResetEvent(true);
		LPCommon.instance.ClearLPCommonData();
		DestroyGameObject(LPLoading.instance.gameObject);
		DestroyGameObject(TutorialManager.instance.gameObject);
		// Find returns null when no such object exists, and DestroyGameObject then skips it.
		DestroyGameObject(GameObject.Find("ToturialObject"));
		DestroyGameObject(LPCommonDialog.instance.gameObject);
		DestroyGameObject(NetworkController.instance.gameObject);
		DestroyGameObject(LPAchievementTip.instance.gameObject);
		LPPopupController.instance.ResetRoot(false);
		// Assets are unloaded through LPDownload here, and LPDownload's own object is destroyed
		// last.
		ResetAsset();
		DestroyGameObject(LPPopupController.instance.gameObject);
		DestroyGameObject(PopupManager.instance.GetPopup<LPMailDialog>().gameObject);
		DestroyGameObject(DownLoadUrl.instance.gameObject);
		DestroyGameObject(LPCommonShowItems.instance.gameObject);
		DestroyGameObject(TimeManager.instance.gameObject);
		DestroyGameObject(LPRefreshController.instance.gameObject);
		DestroyGameObject(AsyncImageDownload.Instance.gameObject);
		DestroyGameObject(GameObject.Find("LPMapFiles(Clone)"));
		DestroyGameObject(GameObject.Find("Speaker"));
		DestroyGameObject(LPDownload.instance.gameObject);
	}

	public void DestroyGameObject(GameObject go)
	{
		// Unity's == also treats an already destroyed object as null.
		if (go != null)
		{
			UnityEngine.Object.Destroy(go);
		}
	}

	public void ResetAsset()
	{
		if (LPDownload.instance != null)
		{
			LPDownload.instance.UnloadAllAssetRestar();
		}
	}
}
