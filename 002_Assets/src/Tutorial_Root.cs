/*
 * Exposes the tutorial UIRoot and its anchor as a singleton, and in Start raises the root's
 * manualHeight on screens taller than 3:2 before deactivating itself.
 */
using UnityEngine;

public class Tutorial_Root : MonoBehaviour
{
	[SerializeField]
	Transform _anchor;
	[SerializeField]
	UIRoot _root;
	
	public static Tutorial_Root instance { get; private set; }

	public int manualHeight { get; private set; }

	public Transform anchor { get { return _anchor; } }

	public UIRoot root { get { return _root; } }
	
	void Awake() {
		instance = this;
		manualHeight = _root.manualHeight;
	}
	
	void OnDestroy() {
		instance = null;
		_anchor = null;
		_root = null;
	}
	
	void Start()
	{
		// Example: a 1080x2340 screen gives 2.1667 / 1.5 ≈ 1.444, so a height of 1280 becomes
		// floor(1848.9) = 1848; screens at 3:2 or wider keep the value read in Awake.
		var screenRatio = (float)Screen.height / (float)Screen.width;
		var defaultRatio = 1.5f;
		Logger.LogWarning("screenRatio = " + screenRatio + ", defaultRatio = " + defaultRatio);
		if (defaultRatio < screenRatio)
		{
			var radio = screenRatio / defaultRatio;
			instance.root.manualHeight = Mathf.FloorToInt(instance.manualHeight * radio);
		}
		gameObject.SetActive(false);
	}
}
