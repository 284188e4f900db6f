/*
 * Base class for platform SDK adapters, kept as one persistent singleton. Login is gated on three
 * flags, each set by its own callback (SDK init, version check, server-login enable), and the
 * callbacks may arrive in any order. Each callback re-runs CheckLogin, and whichever call
 * completes the set triggers Login. Subclasses supply the platform-specific account, pay and
 * lifecycle hooks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class AbsPlatUtils : MonoBehaviour
{
	public enum UserAction
	{
		create,
		login,
		levelup,
		logout
	}

	private bool _isSdkInitSuccess;

	private bool _isGameVerOK;

	private bool _isGServerLoginEnabled;

	private static AbsPlatUtils mIns = null;

	public static AbsPlatUtils instance
	{
		get
		{
			// Lazily builds a DontDestroyOnLoad GameObject and always attaches PlatDefaultUtils;
			// Init runs once, right after creation.
			if (mIns == null)
			{
				GameObject gameObject = new GameObject("PlatformUtils");
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				mIns = gameObject.AddComponent<PlatDefaultUtils>();
				mIns.Init(gameObject);
			}
			return mIns;
		}
	}

	public abstract string GetAppID();

	public abstract string GetChannelID();

	public abstract string GetUID();

	public abstract string GetToken();

	public abstract string GetPayURI();

	public abstract bool GetIsCanBind();

	public abstract bool GetHasBound();

	public abstract bool GetIsCanSwitchAccount();

	public abstract void Init(GameObject go);

	public abstract void Login();

	public abstract void LoginResult(string msg);

	public abstract void SetLoginUserInfo(RES_GetPlatformInfo msg);

	public abstract void Pay(string serverId, long orderNo, string goodsId, string goodsCount, string totalPrice);

	public abstract void PayResult(string msg);

	public abstract void SwitchAccount();

	public abstract void SwitchAccountResult(string msg);

	public abstract void Binding();

	public abstract void Logout();

	public abstract void LogoutResult(string msg);

	public abstract void Quit();

	public abstract void QuitResult(string msg);

	public abstract void Pause();

	public abstract void ReportUserInfo(UserAction action);

	public virtual void InitResult(string msg)
	{
		Debug.Log("InitResult " + msg);
		// msg must be a JSON object that contains "errno". A non-object makes the dictionary null,
		// and a missing key throws before any flag is set.
		Dictionary<string, object> dictionary = MiniJSON.Json.Deserialize(msg) as Dictionary<string, object>;
		string a = dictionary["errno"].ToString();
		_isSdkInitSuccess = (a == "0");
		CheckLogin();
	}

	public virtual void SetGameVersionStatus(int status)
	{
		Debug.Log("SetGameVersionStatus " + status);
		// Only statuses 0 and 1 mark the version as acceptable. Any other value leaves the flag
		// unchanged instead of clearing it.
		if (status == 0 || status == 1)
		{
			_isGameVerOK = true;
		}
		CheckLogin();
	}

	public virtual void EnableGameServerLogin()
	{
		_isGServerLoginEnabled = true;
		Debug.Log("EnableGameServerLogin:" + _isGServerLoginEnabled);
		CheckLogin();
	}

	/// <summary>
	/// The flags are never reset, so once all three are true, every later call to any of the three
	/// callbacks calls Login again, unless offline login is active.
	/// </summary>
	private void CheckLogin()
	{
		Debug.Log("CheckLogin");
		if (_isSdkInitSuccess && _isGameVerOK && _isGServerLoginEnabled && !LPCommon.IsOfflineLogin)
		{
			Login();
		}
	}
}
