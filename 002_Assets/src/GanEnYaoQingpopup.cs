/*
 * Popup where the player types a numeric ID and sends a REQ_ThankFriendInvitation for it, while
 * showing the rewards of the invite-reward entry whose inviteValue is -1. setInfo runs only once,
 * guarded by isInit. It clones the item template under itemBG_1 for the first four rewards and
 * under itemBG_2 for the fifth and sixth, then hides the template. The input handlers keep a
 * placeholder label visible only while the input is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GanEnYaoQingpopup : LPCommonPopup {

	public UIInput nameInput;

	public UILabel nameBG;
	public GameObject itemBG_1;
	public GameObject itemBG_2;
	public GanEnItem item;
	/// <summary>
	/// Reward entry chosen by setInfo; if several entries have inviteValue -1, the last one wins.
	/// </summary>
	private FriendInviteRewardBean _data;

	private bool isInit;

	// Use this for initialization
	void Start () {
	
	}

	public void setInfo(List<FriendInviteRewardBean> data)
	{
		if(isInit) return;
		nameBG.gameObject.SetActive( nameInput.value == string.Empty);
		foreach(var d in data)
		{
			if(d.inviteValue == -1)
			{
				_data = d;
			}
		}
		
		int count = _data.rewardList.Count;
		
		// Items sit 76 units apart, centered on their row: the first x is -38 times (items in the
		// row minus 1). For example, 2 items sit at -38 and 38, and 4 items at -114, -38, 38 and
		// 114.
		switch(count)
		{
		case 1:
		{
			GameObject temp = NGUITools.AddChild(itemBG_1, item.gameObject);
			temp.transform.localPosition = Vector3.zero;
			GanEnItem gii = temp.GetComponent<GanEnItem>();
			gii.setInfo(_data.rewardList[0].rewardType, _data.rewardList[0].rewardAmount);
			break;
		}
		case 2:
		{
			for(int i = 0; i < 2; i++)
			{
				GameObject temp = NGUITools.AddChild(itemBG_1, item.gameObject);
				temp.transform.localPosition = new Vector3(-38 + i*76,0,0);
				GanEnItem gii = temp.GetComponent<GanEnItem>();
				gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
			}
			break;
		}
		case 3:
		{
			for(int i = 0; i < 3; i++)
			{
				GameObject temp = NGUITools.AddChild(itemBG_1, item.gameObject);
				temp.transform.localPosition = new Vector3(-76 + i*76,0,0);
				GanEnItem gii = temp.GetComponent<GanEnItem>();
				gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
			}
			break;
		}
		case 4:
		{
			for(int i = 0; i < 4; i++)
			{
				GameObject temp = NGUITools.AddChild(itemBG_1, item.gameObject);
				temp.transform.localPosition = new Vector3(-114 + i*76,0,0);
				GanEnItem gii = temp.GetComponent<GanEnItem>();
				gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
			}
			break;
		}
		// With five rewards, the fifth sits alone at the center of the second row and the first
		// four fill the first row.
		case 5:
		{
			GameObject temp = NGUITools.AddChild(itemBG_2, item.gameObject);
			temp.transform.localPosition = Vector3.zero;
			GanEnItem gii = temp.GetComponent<GanEnItem>();
			gii.setInfo(_data.rewardList[4].rewardType, _data.rewardList[4].rewardAmount);
			for(int i = 0; i < 4; i++)
			{
				temp = NGUITools.AddChild(itemBG_1, item.gameObject);
				temp.transform.localPosition = new Vector3(-114 + i*76,0,0);
				gii = temp.GetComponent<GanEnItem>();
				gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
			}
			break;
		}
		case 6:
		{
			for(int i = 0; i < 4; i++)
			{
				GameObject temp = NGUITools.AddChild(itemBG_1, item.gameObject);
				temp.transform.localPosition = new Vector3(-114 + i*76,0,0);
				GanEnItem gii = temp.GetComponent<GanEnItem>();
				gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
			}
			for(int i = 4; i < 6; i++)
			{
				GameObject temp = NGUITools.AddChild(itemBG_2, item.gameObject);
				temp.transform.localPosition = new Vector3(-38 + (i-4)*76,0,0);
				GanEnItem gii = temp.GetComponent<GanEnItem>();
				gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
			}
			break;
		}
		// Counts above 6 show only the first six rewards in the 4 + 2 layout; a count of 0 adds
		// nothing.
		default:
		{
			if(count > 6)
			{
				for(int i = 0; i < 4; i++)
				{
					GameObject temp = NGUITools.AddChild(itemBG_1, item.gameObject);
					temp.transform.localPosition = new Vector3(-114 + i*76,0,0);
					GanEnItem gii = temp.GetComponent<GanEnItem>();
					gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
				}
				for(int i = 4; i < 6; i++)
				{
					GameObject temp = NGUITools.AddChild(itemBG_2, item.gameObject);
					temp.transform.localPosition = new Vector3(-38 + (i-4)*76,0,0);
					GanEnItem gii = temp.GetComponent<GanEnItem>();
					gii.setInfo(_data.rewardList[i].rewardType, _data.rewardList[i].rewardAmount);
				}
			}
			break;
		}
		}
		
		// The template is hidden after cloning, and isInit stops a second call from adding
		// duplicate items.
		item.gameObject.SetActive(false);
		isInit = true;
	}
	
	public void onSend()
	{
		// The input must hold a decimal number that fits in a long, otherwise long.Parse throws.
		// The parsed value goes through Tools.XorUserNoToLong before it is sent.
		long ident = long.Parse( nameInput.value);
		REQ_ThankFriendInvitation req = new REQ_ThankFriendInvitation();
		req.id = Tools.XorUserNoToLong(ident);
		NetworkController.instance.HttpAsyncCall(req, true, false, -1, "rest/");
	}
	
	public void onReTry()
	{
		// Clears the input and brings back the placeholder for another attempt.
		nameBG.gameObject.SetActive( true);
		nameInput.value = string.Empty;
	}
	
	public void onInputChange()
	{
		nameBG.gameObject.SetActive( nameInput.value == string.Empty);
		CheckInputLen();
	}
	
	public void onInputSubmit()
	{
	}
	
	void CheckInputLen()
	{
		// Newlines are removed first; only inputs longer than 10 characters go on to the scan
		// below.
		nameInput.value = nameInput.value.Replace("\n", string.Empty);
		string oriStr = nameInput.value;
		if (oriStr.Length > 10)
		{
			char[] strarr = oriStr.ToCharArray();
			int strCnt = 0;
			for (int i = 0; i < strarr.Length; i++)
			{
				if (strCnt > 16)
				{
					nameInput.value = oriStr.Substring(0, i);
					break;
				}
			}
		}
	}
}
