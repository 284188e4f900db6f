using UnityEngine;

/// <summary>
/// The game's root object: settings of the build that the login reads.
/// </summary>
public class GameController : MonoBehaviour {
	// Login with the name typed in the intro (LPCommon.UserName) instead of the device or third-party id.
	public bool mUseUserName = false;

	private static GameController _instance = null;

	public static GameController instance {
		get {
			if(_instance == null) {
				GameObject go = GameObject.Find("/GameController");
				if(go == null) {
					go = new GameObject("GameController");
				}
				_instance = go.GetComponent<GameController>();
				if(_instance == null) {
					_instance = go.AddComponent<GameController>();
				}
			}
			return _instance;
		}
	}

	void Awake() {
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
