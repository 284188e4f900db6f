/*
 * Gathers server refreshes of ruby, friend coin and new inventory items, and decides when to show
 * a reward popup or a collect animation. One instance is kept across scene loads and is reachable
 * through the static instance property. A new-inventory message resets the baselines and advances
 * the state; reaching State_Show starts a 0.2 second wait before ShowRefreshPopup. Ruby and coin
 * messages update the baselines and flag an effect when a value rose. ShowRefreshPopup opens
 * RefreshEffPopup when items other than types 1 and 3 are pending, and otherwise plays the collect
 * animations. It then returns to State_Wait and resets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class LPRefreshController : MonoBehaviour
{
	public int GetRefreshRuby()
	{
		return this.refreshRuby;
	}

	public int GetRefreshCoin()
	{
		return this.refreshCoin;
	}

	public static LPRefreshController instance
	{
		get
		{
			return LPRefreshController._instance;
		}
	}

	private void Awake()
	{
		LPRefreshController._instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		this.state = RefreshStateDef.State_Wait;
		this.isLoginSynchronize = true;
	}

	/// <summary>
	/// Takes the current ruby and coin from LPCommon as the baselines for comparing later
	/// refreshes, and drops any pending effects and items.
	/// </summary>
	public void Reset()
	{
		this.refreshRuby = LPCommon.instance.ruby;
		this.refreshCoin = LPCommon.instance.friendCoin;
		this.refreshItemList.Clear();
		this.needRubyEff = false;
		this.needCoinEff = false;
		this.isLoginSynchronize = true;
	}

	/// <summary>
	/// Only entering State_Show starts the delayed popup; every other state is just recorded.
	/// </summary>
	public void SetRefreshState(RefreshStateDef _state)
	{
		this.state = _state;
		if (this.state == RefreshStateDef.State_Show)
		{
			base.StartCoroutine(this.WaitShowEffPopup());
		}
	}

	private bool HasUnShowEffect()
	{
		return this.needRubyEff || this.needCoinEff || this.refreshItemList.Count > 0;
	}

	/// <summary>
	/// Wait goes straight to Show. Lock goes to WaitForShow inside the "Stage" scene and to Show
	/// elsewhere. WaitForShow goes to Show, and Show itself is left as it is.
	/// </summary>
	private void UpdateRefreshState()
	{
		if (this.state == RefreshStateDef.State_Wait)
		{
			this.SetRefreshState(RefreshStateDef.State_Show);
		}
		else if (this.state == RefreshStateDef.State_Lock)
		{
			if (LPCommon._curScene == "Stage")
			{
				this.SetRefreshState(RefreshStateDef.State_WaitForShow);
			}
			else
			{
				this.SetRefreshState(RefreshStateDef.State_Show);
			}
		}
		else if (this.state == RefreshStateDef.State_WaitForShow)
		{
			this.SetRefreshState(RefreshStateDef.State_Show);
		}
	}

	/// <summary>
	/// type 1 is a new inventory list, 2 a ruby refresh and 3 a friend coin refresh.
	/// </summary>
	public void AddRefreshInfo(IMessage msg, int type)
	{
		if (type == 1)
		{
			// Reset and the state change come first. The popup coroutine waits 0.2 seconds, so the
			// items added below are in the list by the time it reads them. Clearing
			// isLoginSynchronize after Reset stops later refreshes from writing LPCommon directly.
			this.Reset();
			this.UpdateRefreshState();
			this.isLoginSynchronize = false;
			RES_NewAddInven res_NewAddInven = msg as RES_NewAddInven;
			for (int i = 0; i < res_NewAddInven.newAllItemList.Count; i++)
			{
				RefreshReward refreshReward = new RefreshReward();
				refreshReward.packItemType = res_NewAddInven.newAllItemList[i].packItemType;
				refreshReward.packItemAmount = res_NewAddInven.newAllItemList[i].packItemAmount;
				this.refreshItemList.Add(refreshReward);
			}
		}
		else if (type == 2)
		{
			RES_RefreshRuby res_RefreshRuby = msg as RES_RefreshRuby;
			// With a baseline of 100, a value of 120 sets the ruby effect and LPCommon.ruby waits
			// for ShowRefreshPopup. A value of 80 with LPCommon.ruby at 90 writes 80 at once.
			// Either way 80 or 120 becomes the new baseline.
			if (this.refreshRuby != res_RefreshRuby.ruby)
			{
				if (res_RefreshRuby.ruby > this.refreshRuby)
				{
					this.needRubyEff = true;
				}
				else if (res_RefreshRuby.ruby <= LPCommon.instance.ruby)
				{
					LPCommon.instance.ruby = res_RefreshRuby.ruby;
				}
				this.refreshRuby = res_RefreshRuby.ruby;
			}
			// During login sync the server value is written straight to LPCommon regardless of the
			// comparison above.
			if (this.isLoginSynchronize)
			{
				LPCommon.instance.ruby = res_RefreshRuby.ruby;
			}
		}
		else if (type == 3)
		{
			RES_RefreshFriendCoin res_RefreshFriendCoin = msg as RES_RefreshFriendCoin;
			// Same rules as the ruby branch, applied to friend coins.
			if (this.refreshCoin != res_RefreshFriendCoin.friendCoin)
			{
				if (res_RefreshFriendCoin.friendCoin > this.refreshCoin)
				{
					this.needCoinEff = true;
				}
				else if (res_RefreshFriendCoin.friendCoin <= LPCommon.instance.friendCoin)
				{
					LPCommon.instance.friendCoin = res_RefreshFriendCoin.friendCoin;
				}
				this.refreshCoin = res_RefreshFriendCoin.friendCoin;
			}
			if (this.isLoginSynchronize)
			{
				LPCommon.instance.friendCoin = res_RefreshFriendCoin.friendCoin;
			}
		}
	}

	private IEnumerator WaitShowEffPopup()
	{
		yield return new WaitForSeconds(0.2f);
		this.ShowRefreshPopup(this.needRubyEff, this.needCoinEff, this.refreshItemList);
		yield break;
	}

	/// <summary>
	/// True at the first item whose type is neither 1 nor 3; false for an empty list.
	/// </summary>
	private bool HasOtherItemExceptCoinAndRuby(List<RefreshReward> _list)
	{
		bool result = false;
		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i].packItemType != 1 && _list[i].packItemType != 3)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Builds new copies of the items whose type is neither 1 nor 3, leaving the input list
	/// unchanged.
	/// </summary>
	private List<RefreshReward> ConstructExcludeList(List<RefreshReward> _list)
	{
		List<RefreshReward> list = new List<RefreshReward>();
		for (int i = 0; i < _list.Count; i++)
		{
			RefreshReward refreshReward = new RefreshReward();
			if (_list[i].packItemType != 1 && _list[i].packItemType != 3)
			{
				refreshReward.packItemType = _list[i].packItemType;
				refreshReward.packItemAmount = _list[i].packItemAmount;
				list.Add(refreshReward);
			}
		}
		return list;
	}

	/// <summary>
	/// Skips when both amounts are zero. The cartoons always get 1, so only whether each amount is
	/// nonzero matters.
	/// </summary>
	public void RefreshRubyAndCoinEff(int addRuby, int addCoin)
	{
		if (addRuby == 0 && addCoin == 0)
		{
			return;
		}
		Vector3 position = LobbyUIControl.instance._rubyIcon.position;
		Vector3 position2 = LobbyUIControl.instance._friendCoinIcon.position;
		// Stopping by name first restarts the ShowTopPanel timer instead of running two at once.
		base.StopCoroutine("ShowTopPanel");
		base.StartCoroutine("ShowTopPanel");
		if (addRuby != 0)
		{
			LPRubyCollectCartoon.instance.Play(1, position);
		}
		if (addCoin != 0)
		{
			LPCoinCollectCartoon.instance.Play(1, position2);
		}
	}

	public void ShowRefreshPopup(bool eff_ruby, bool eff_coin, List<RefreshReward> _list)
	{
		bool flag = this.HasOtherItemExceptCoinAndRuby(_list);
		if (flag)
		{
			PopupManager.instance.ShowPopup<RefreshEffPopup>(null, 0f, false, false).SetInfo(eff_ruby, eff_coin, _list, this.refreshCoin, this.refreshRuby);
		}
		else
		{
			Vector3 position = LobbyUIControl.instance._rubyIcon.position;
			Vector3 position2 = LobbyUIControl.instance._friendCoinIcon.position;
			if (eff_ruby || eff_coin)
			{
				base.StopCoroutine("ShowTopPanel");
				base.StartCoroutine("ShowTopPanel");
			}
			if (eff_ruby)
			{
				// LPCommon gets the refreshed value only now, as the animation plays.
				LPCommon.instance.ruby = this.refreshRuby;
				LPRubyCollectCartoon.instance.Play(1, position);
			}
			if (eff_coin)
			{
				LPCommon.instance.friendCoin = this.refreshCoin;
				LPCoinCollectCartoon.instance.Play(1, position2);
			}
		}
		// Reset runs after the updates above, so the new baselines include any ruby or coin just
		// written.
		this.state = RefreshStateDef.State_Wait;
		this.Reset();
	}

	/// <summary>
	/// Only waits 1.7 seconds in total.
	/// </summary>
	private IEnumerator ShowTopPanel()
	{
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(1.2f);
		yield break;
	}

	private static LPRefreshController _instance = null;

	private int refreshRuby;

	private int refreshCoin;

	private List<RefreshReward> refreshItemList = new List<RefreshReward>();

	private RefreshStateDef state;

	private bool needRubyEff;

	private bool needCoinEff;

	public bool isLoginSynchronize;
}
