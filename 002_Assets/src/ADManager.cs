/*
 * Connects the game to a native Android rewarded-video plugin through static calls, and keeps the
 * caller's result handler in shared static state. PlayReward stores the handler and asks the
 * plugin whether a video is ready. If not, it reports failure at once. If so, it starts playback
 * and leaves the handler waiting for RewardCallback, which the Android callback side invokes when
 * the reward arrives.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ADManager
{
	public static string extraData = string.Empty;

	public static string lastSyncExtraData = string.Empty;

	public static Action<bool> rewardVideoHandler;

	public static string rewardType = "1";

	public static void PlayReward(Action<bool> _action, string type)
	{
		// Stored before the readiness check so that both the immediate failure path and the later
		// RewardCallback read the same handler.
		rewardVideoHandler = _action;
		rewardType = type;
		AndroidJavaObject androidJavaObject = new AndroidJavaClass("com.luckymatch.haoyun.ADManager");
		bool flag = ADManager.HasRewardVideo();
		if (!flag)
		{
			// No video is ready, so the player sees a loading notice and the handler gets false
			// right away. The handler is not cleared here.
			LPCommonDialog.ShowOkay("视频加载中...", delegate
			{
			});
			if (ADManager.rewardVideoHandler != null)
			{
				ADManager.rewardVideoHandler(false);
			}
		}
		else
		{
			// Extra data is fetched before playback starts, so the value belongs to this play
			// request.
			ADManager.extraData = androidJavaObject.CallStatic<string>("GetExtraData", new object[0]);
			androidJavaObject.CallStatic("PlayReward", new object[0]);
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add(EventName.Type, type);
		// Result is the negation of the readiness flag, so it is true when no video was available.
		dictionary.Add(EventName.Result, !flag);
		EventManager.SendEvent(EventName.Evt_Play_ADVedio, dictionary);
	}

	public static bool HasRewardVideo()
	{
		bool result = false;
		AndroidJavaObject androidJavaObject = new AndroidJavaClass("com.luckymatch.haoyun.ADManager");
		result = androidJavaObject.CallStatic<bool>("RewardReady", new object[0]);
		return result;
	}

	public static void RewardCallback()
	{
		if (ADManager.rewardVideoHandler != null)
		{
			ADManager.rewardVideoHandler(true);
			// Cleared after one success so that a repeated callback cannot grant the reward twice.
			ADManager.rewardVideoHandler = null;
		}
		EventManager.SendEvent(EventName.Evt_End_AdVedio, null);
	}
}
