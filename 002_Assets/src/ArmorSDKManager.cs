/*
 * Wraps an anti-tamper SDK behind a persistent singleton. Init configures the release phase,
 * registers the listener, sets the user id and starts a check. The listener only logs what the SDK
 * reports.
 */
using System;
using UnityEngine;

public class ArmorSDKManager : MonoBehaviour
{
	public class AirCallbackListener : ArmorSdk.Unity.Api.IAirCallbackListener
	{
		public void OnCallback(ArmorSdk.Unity.Api.EAirCallbackType type, int id, String info)
		{
			Debug.LogWarning ("AirArmorCallback - " + type + " : " + id + " : " + info);
			// Every case breaks without acting, so each callback type has the same effect: the log
			// line above.
			switch (type)
			{
				case ArmorSdk.Unity.Api.EAirCallbackType.AIR_CALLBACK_FAILED_CALLING:
					break;
				case ArmorSdk.Unity.Api.EAirCallbackType.AIR_CALLBACK_DETECTED_ROOTING:
					break;
				case ArmorSdk.Unity.Api.EAirCallbackType.AIR_CALLBACK_DETECTED_SUSPICIOUS_TOOL:
					break;
				case ArmorSdk.Unity.Api.EAirCallbackType.AIR_CALLBACK_REPACKAGED_SUSPICIOUS_APP:
					break;
			}
		}
	}



	private static ArmorSDKManager mIns = null;
	
	public static ArmorSDKManager instance
	{
		get
		{
			if (mIns == null)
			{
				var go = new GameObject("ArmorSDKManager");
				DontDestroyOnLoad(go);
				mIns = go.AddComponent<ArmorSDKManager>();
			}
			return mIns;
		}
	}
	
	public void Init(string uid)
	{
		// Phase is set before AirInitialize, and the user id after it. Keep this order when adding
		// calls.
		ArmorSdk.Unity.Api.AirSetPhase(ArmorSdk.Unity.Api.EAirPhase.AIR_PHASE_RELEASE);
		ArmorSdk.Unity.Api.AirInitialize (new AirCallbackListener (), 1);
		ArmorSdk.Unity.Api.AirSetUserId (uid);
		String AirArmorSDKVer = ArmorSdk.Unity.Api.AirSdkVersion ();
		Debug.LogWarning ("AirArmor SDK Version : " + AirArmorSDKVer);
		ArmorSdk.Unity.Api.AirCheck (1, 0);
	}
}
