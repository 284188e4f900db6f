/*
 * Creates popups on demand and tracks which ones are shown. GetPopup keys one instance per type
 * name and instantiates it from "Prefabs/Popup/" plus that name under popupTrs the first time.
 * Show and hide calls are forwarded to a popup depending on whether it is in _enabledPopups, a
 * list that changes only through AddEnablePopup and RemoveEnablePopup. Those two methods keep the
 * counters, pause the stage when a modal popup is shown and resume it when no popup remains, and
 * move bgPanel under the top modal popup. The static instance is set in Awake and cleared in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	// inspector field
	public Action							 nextPopup = null;
	public Transform						 popupTrs;
	public UIPanel							 bgPanel;
	
	private Dictionary<string,LPCommonPopup> _popupDic       = new Dictionary<string, LPCommonPopup>();
	/// <summary>
	/// Shown popups in the order they were added; the last one is the top. Its length always equals
	/// enabledPopupsCount.
	/// </summary>
	private List<LPCommonPopup>              _enabledPopups  = new List<LPCommonPopup>();
	// public members.
	public int    enabledPopupsCount      { get; private set; }
	public int    enabledModalPopupsCount { get; private set; }
	
	public static PopupManager instance { get; private set; }
	
	public T GetPopup<T>() where T : LPCommonPopup
	{
		string popupType = typeof(T).ToString();
		T popup = null;
		if (_popupDic.ContainsKey(popupType))
		{
			popup = (T)_popupDic[popupType];
		}
		else
		{
			popup = LPUtilities.InstPrefab<T>(popupTrs, "Prefabs/Popup/" + popupType);
			_popupDic.Add(popupType, popup);
		}
		return popup;
	}

	public bool IsPopupCreated<T>() where T : LPCommonPopup
	{
		string popupType = typeof(T).ToString();
		return _popupDic.ContainsKey(popupType);
	}

	public T ShowPopup<T>(Action completed=null, float completedDelay=0f, bool needDayRefresh=false, bool ignoreAnim=false) where T : LPCommonPopup
	{
		T popup = GetPopup<T>();
		ShowPopup(popup, completed, completedDelay, needDayRefresh, ignoreAnim);
		return popup;
	}


	public LPCommonPopup ShowPopup(LPCommonPopup popup, Action completed=null, float completedDelay=0f, bool needDayRefresh=false, bool ignoreAnim=false)
	{
		// A popup already in the shown list is not shown again; a null popup is returned
		// unchanged.
		if(popup!=null && !IsPopupShown(popup))
		{
			popup.ShowPopup(completed, completedDelay, needDayRefresh, ignoreAnim);
		}
		return popup;
	}

	public T HidePopup<T>(bool ignoreDelegate=false, bool ignoreAnim=false) where T : LPCommonPopup
	{
		// The created check keeps a hide request from instantiating a prefab that was never shown.
		if (IsPopupCreated<T>()) 
		{
			T popup = GetPopup<T>();
			HidePopup (popup, ignoreDelegate, ignoreAnim);
			return popup;
		}
		return null;
	}

	public LPCommonPopup HidePopup(LPCommonPopup popup, bool ignoreDelegate=false, bool ignoreAnim=false)
	{
		if(IsPopupShown(popup))
		{
			popup.HidePopup(ignoreDelegate, ignoreAnim);
		}
		return popup;
	}

	public bool IsPopupShown<T>() where T : LPCommonPopup
	{
		string popupType = typeof(T).ToString();
		LPCommonPopup popup = null;
		_popupDic.TryGetValue(popupType, out popup);
		return IsPopupShown(popup);
	}

	public bool IsPopupShown(LPCommonPopup popup)
	{
		if(popup!=null)
			return _enabledPopups.Contains(popup);
		return false;
	}

	public bool AddEnablePopup(LPCommonPopup popup)
	{
		if (popup != null && !_enabledPopups.Contains(popup))
		{
			_enabledPopups.Add(popup);
			++enabledPopupsCount;
			if (popup.GetIsModal())
			{
				++enabledModalPopupsCount;
			}
			// The stage pauses only for modal popups, but the resume below waits until no popup of
			// any kind is shown, so a non-modal one left open keeps it paused.
			if(enabledModalPopupsCount>0 && StageControl.instance)
			{
				StageControl.instance.PlayGame(false);
			}
			if(LobbyUIControl.instance && popup.GetIsModal())
			{
				UpdateBGDepth();
			}
			return true;
		}
		return false;
	}


	public bool RemoveEnablePopup(LPCommonPopup popup)
	{
		if(popup!=null && _enabledPopups.Remove(popup))
		{
			--enabledPopupsCount;
			if(popup.GetIsModal())
			{
				--enabledModalPopupsCount;
			}
			if(enabledPopupsCount==0 && StageControl.instance)
			{
				StageControl.instance.PlayGame(true);
			}
			if(LobbyUIControl.instance && popup.GetIsModal())
			{
				UpdateBGDepth();
			}
			return true;
		}
		return false;
	}

	private void UpdateBGDepth()
	{
		if(enabledModalPopupsCount<=0)
		{
			bgPanel.gameObject.SetActive(false);
		}
		else
		{
			bgPanel.gameObject.SetActive(true);
			// Searches from the newest popup back, so the backdrop sits under the topmost modal
			// one, e.g. a modal panel at depth 50 puts bgPanel at 49.
			for(int i=enabledPopupsCount-1; i>=0; --i)
			{
				LPCommonPopup popup = _enabledPopups[i];
				if(popup.GetIsModal())
				{
					bgPanel.depth = popup.panel.depth - 1;
					
					bgPanel.sortingOrder = -1;
					bgPanel.sortingLayerName = popup.renderGroup.GetSortingLayerName();
					
					bgPanel.cachedGameObject.layer = popup.gameObject.layer;
					
					break;
				}
			}
		}
	}

	public void HideAll()
	{
		foreach(LPCommonPopup popup in _enabledPopups)
		{
			popup.HidePopup(true, true);
		}
	}

	public LPCommonPopup GetTop()
	{
		if(enabledPopupsCount>0)
		{
			// Last added popup, or null when none is shown.
			return _enabledPopups[enabledPopupsCount-1];
		}
		return null;
	}
	
	void Awake()
	{
		instance = this;
	}
	void Start()
	{
		
	}

	void OnDestroy()
	{
		ReleaseAll();
		instance = null;
	}

	public void Init()
	{
		// Destroys every cached popup and resets the counters; with zero modal popups
		// UpdateBGDepth then hides the backdrop.
		ReleaseAll();
		LobbyUIControl.instance.uiState = UIState.None;
		UpdateBGDepth();
	}

	private void ReleaseAll()
	{
		foreach (KeyValuePair<string, LPCommonPopup> value in _popupDic)
		{
			Destroy(value.Value.gameObject);
		}
		_popupDic.Clear();
		
		_enabledPopups.Clear();
		
		nextPopup = null;
		enabledPopupsCount = 0;
		enabledModalPopupsCount = 0;
	}
}
