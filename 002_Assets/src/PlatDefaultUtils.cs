/*
 * Default platform adapter, used when no SDK-specific one exists. It returns fixed IDs, reports
 * binding and switching capability as constants, and maps login, account switch and quit onto
 * in-game controllers. All other hooks are empty.
 */
using UnityEngine;

public sealed class PlatDefaultUtils : AbsPlatUtils
{
	public override string GetAppID()
	{
		// The app, channel and user IDs are all the constant "0", and the token and pay URI are
		// empty.
		return "0";
	}

	public override string GetChannelID()
	{
		return "0";
	}

	public override string GetUID()
	{
		return "0";
	}

	public override string GetToken()
	{
		return string.Empty;
	}

	public override string GetPayURI()
	{
		return string.Empty;
	}

	public override bool GetIsCanBind()
	{
		return false;
	}

	public override bool GetHasBound()
	{
		// Reports that the account is already bound and cannot be bound again.
		return true;
	}

	public override bool GetIsCanSwitchAccount()
	{
		return true;
	}

	public override void Init(GameObject go)
	{
	}

	/// <summary>
	/// Overrides the base gating: Login runs immediately without setting the server-login flag or
	/// waiting on SDK init and version status.
	/// </summary>
	public override void EnableGameServerLogin()
	{
		Login();
	}

	public override void Login()
	{
		LPPopupController.instance.RequestUserVerify_new();
	}

	public override void LoginResult(string msg)
	{
	}

	public override void SetLoginUserInfo(RES_GetPlatformInfo msg)
	{
	}

	public override void Pay(string serverId, long orderNo, string goodsId, string goodsCount, string totalPrice)
	{
	}

	public override void PayResult(string msg)
	{
	}

	public override void SwitchAccount()
	{
		// Switching account is done by restarting the game, not through an SDK.
		LPSwitchPlayerRestartGame.instance.RestartGame();
	}

	public override void SwitchAccountResult(string msg)
	{
	}

	public override void Binding()
	{
	}

	public override void Logout()
	{
	}

	public override void LogoutResult(string msg)
	{
	}

	public override void Quit()
	{
		NetworkController.instance.HandleInGameEscape();
	}

	public override void QuitResult(string msg)
	{
	}

	public override void Pause()
	{
	}

	public override void ReportUserInfo(UserAction action)
	{
	}
}
