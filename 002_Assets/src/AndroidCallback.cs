/*
 * Receives native Android callbacks for ads and WeChat, and forwards them into game services.
 * OnReward reports the impression, uploads the revenue figure, and schedules RewardValid three
 * seconds later. In every case it completes ADManager's pending handler. BindWxSuccess checks the
 * WeChat openId against the locally stored nickname and the server's record before it requests a
 * cash-out. OnLoginCallback stores the login identity locally and sends it to the server.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class AndroidCallback : MonoBehaviour
{
	private void Awake()
	{
		// Persists across scene loads so that native callbacks always find this object.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	public static void OnRewardTest()
	{
		SyncUserDataHandler.Instance.UploadRewardInfo("0.02", null);
	}

	public void OnReward(string strAdinfo)
	{
		// Any parse or upload exception is swallowed. The finally block still calls
		// ADManager.RewardCallback, so the caller's handler receives true even when strAdinfo is
		// malformed.
		try
		{

            WudiSdk.ReportImpression(strAdinfo);
			Dictionary<string, object> dictionary = (Dictionary<string, object>)Json.Deserialize(strAdinfo);
			SyncUserDataHandler.Instance.UploadRewardInfo(dictionary["publisher_revenue"].ToString(), null);
			// Runs only if the upload call above did not throw. RewardValid fires three seconds
			// later on this object.
			Invoke("RewardValid", 3f);
		}
		catch (Exception)
		{
		}
		finally
		{
			ADManager.RewardCallback();
		}
	}

	public void RewardValid()
	{
		SyncUserDataHandler.Instance.RewardValid(null);
	}

    public void OnRewardedVideoAdPlayClicked(string strAdinfo)
    {
        WudiSdk.ReportClickAD(strAdinfo);
    }

	public void BindWxSuccess(string strValue)
	{
		// strValue is expected as "openId@unionId". A value without '@' makes the index [1] throw.
		string wxOpenId = strValue.Split('@')[0];
		string union_id = strValue.Split('@')[1];

		// canTixian is read synchronously at the end of the method. Assignments made inside the
		// asynchronous callbacks count only if those callbacks have already run by then.
		bool canTixian = false;
		if (string.IsNullOrEmpty(LocalStorage.instance._userFile.nickName))
		{
			SyncUserDataHandler.Instance.GetOpenId(delegate(string openId)
			{
				// A stored openId longer than 10 characters means the server already has a binding
				// to compare against; otherwise the account is bound fresh.
				if (!string.IsNullOrEmpty(openId) && openId.Length > 10)
				{
					if (!openId.Equals(wxOpenId))
					{
						LPCommonDialog.ShowOkay("该设备已经关联别的微信，请重新进入游戏！", delegate
						{
							// The new openId is saved before quitting, so the next launch takes
							// the matching-nickname branch.
							LocalStorage.instance._userFile.nickName = wxOpenId;
							LocalStorage.instance.SaveAll();
							UnityEngine.Application.Quit();
						});
					}
					else
					{
						LocalStorage.instance._userFile.nickName = wxOpenId;
						canTixian = true;
					}
				}
				else
				{
					SyncUserDataHandler.Instance.BindWechat(wxOpenId, union_id, delegate(string strResult)
					{
						if (strResult.Contains("success"))
						{
							LocalStorage.instance._userFile.nickName = wxOpenId;
							canTixian = true;
						}
						else
						{
							LPCommonDialog.ShowOkay("关联出错，请重新进入游戏！", delegate
							{
								LocalStorage.instance._userFile.nickName = wxOpenId;
								LocalStorage.instance.SaveAll();
								UnityEngine.Application.Quit();
							});
						}
					});
				}
			});
		}
		else if (LocalStorage.instance._userFile.nickName.Equals(wxOpenId))
		{
			canTixian = true;
		}
		else
		{
			LPCommonDialog.ShowOkay("该设备已经关联别的微信，请重新进入游戏！", delegate
			{
				LocalStorage.instance._userFile.nickName = wxOpenId;
				LocalStorage.instance.SaveAll();
				UnityEngine.Application.Quit();
			});
		}
		if (canTixian)
		{
			CashManager.Instance.RequestCash();
		}
	}

    public void OnLoginCallback(string strValue)
    {
        string userName = strValue.Split('@')[0];
		string unionId = strValue.Split('@')[1];
        LPCommon.union_id = unionId;
        // Stores the hash of the device identifier as the last user id.
        LocalStorage.instance.saveLastUserId(SystemInfo.deviceUniqueIdentifier.GetHashCode());
        Intro.instance.SetUserName(null, userName);
        LocalStorage.instance._userFile.nickName = userName;
        SyncUserDataHandler.Instance.WxLogin(userName, unionId, null);
        WudiSdk.BindWechat(userName);
    }
}
