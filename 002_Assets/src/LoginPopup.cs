/*
 * Login and registration popup with two panels. The click handlers only check the entered name and
 * password, copy them into public static fields, and show a loading overlay that hides itself
 * after 3 seconds. This class does not read those fields. Short error tips appear in a label and
 * hide after 1.5 seconds.
 */
using System;
using UnityEngine;

public class LoginPopup : LPCommonPopup
{
	[SerializeField]
	private UIInput _nameREInput;

	[SerializeField]
	private UIInput _firstPasswordREInput;

	[SerializeField]
	private UIInput _secondPasswordREInput;

	[SerializeField]
	private UIInput _nameLGInput;

	[SerializeField]
	private UIInput _passwordLGInput;

	[SerializeField]
	private GameObject _loginPanel;

	[SerializeField]
	private GameObject _reginPanel;

	[SerializeField]
	private UILabel _nameRELabel;

	[SerializeField]
	private UILabel _firstPasswordRELabel;

	[SerializeField]
	private UILabel _secondPasswordRELabel;

	[SerializeField]
	private UILabel _nameLGLabel;

	[SerializeField]
	private UILabel _passwordLGLabel;

	[SerializeField]
	private UILabel _tipsLabel;

	[SerializeField]
	private GameObject _tipsGo;

	[SerializeField]
	private GameObject _loadingPanel;

	/// <summary>
	/// Last submitted values, shared by all instances and overwritten on each successful click.
	/// </summary>
	public static string _UserCurrentInputName;

	public static string _UserCurrentInputPassword;

	private float _tipsHideTime;

	/// <summary>
	/// Hides the settings popup first; true shows the login panel and false shows the register
	/// panel.
	/// </summary>
	public static void ShowLoginPopup(bool isLoagin)
	{
		PopupManager.instance.HidePopup<SettingPopup>(false, false);
		LoginPopup loginPopup = PopupManager.instance.ShowPopup<LoginPopup>(null, 0f, false, false);
		loginPopup._loginPanel.SetActive(isLoagin);
		loginPopup._reginPanel.SetActive(!isLoagin);
		loginPopup.gameObject.SetActive(true);
	}

	public void OnCloseClick()
	{
		// Restores each input's hint text to its localized default before closing.
		_nameRELabel.text = Localization.Get("lb_aos_nick_tips");
		_firstPasswordRELabel.text = Localization.Get("lb_aos_password_tips");
		_secondPasswordRELabel.text = Localization.Get("lb_aos_con_password_tips");
		_nameLGLabel.text = Localization.Get("lb_aos_nick_tips");
		_passwordLGLabel.text = Localization.Get("lb_aos_password_tips");
		OnClosePopupButtonClicked();
	}

	public void OnLoginClick()
	{
		// Only the name is required here; an empty password passes.
		if (string.IsNullOrEmpty(_nameLGInput.value))
		{
			SetTipsInfo(Localization.Get("lb_aos_nick_tips"));
			return;
		}
		_UserCurrentInputName = _nameLGInput.value;
		_UserCurrentInputPassword = _passwordLGInput.value;
		ShowOrHideLoading(true);
	}

	public void OnRegistClick()
	{
		if (string.IsNullOrEmpty(_nameREInput.value))
		{
			SetTipsInfo(Localization.Get("lb_aos_nick_tips"));
			return;
		}
		// A password mismatch is reported through the shared LPCommonShowItems rather than the
		// local tip label.
		if (!CheckPassword())
		{
			LPCommonShowItems.instance.SetInfo(Localization.Get("lb_aos_password_error_tips"));
			return;
		}
		_UserCurrentInputName = _nameREInput.value;
		_UserCurrentInputPassword = _firstPasswordREInput.value;
		ShowOrHideLoading(true);
	}

	private bool CheckPassword()
	{
		// Ordinal, case-sensitive match; two empty passwords count as equal.
		return _firstPasswordREInput.value.Equals(_secondPasswordREInput.value);
	}

	public void ShowOrHideLoading(bool isShow)
	{
		if (isShow)
		{
			// The guard keeps repeated taps from scheduling extra HideLoading calls while the
			// panel is visible.
			if (!_loadingPanel.activeSelf)
			{
				_loadingPanel.SetActive(isShow);
				Invoke("HideLoading", 3f);
			}
		}
		else
		{
			_loadingPanel.SetActive(isShow);
		}
	}

	private void HideLoading()
	{
		if (_loadingPanel.activeSelf)
		{
			_loadingPanel.SetActive(false);
		}
	}

	public void SetTipsInfo(string codeInfo)
	{
		if (!_tipsGo.activeSelf)
		{
			_tipsGo.SetActive(true);
		}
		_tipsLabel.text = codeInfo;
		// Each call schedules another HideTips without cancelling earlier ones; calls at 0 and 1.0
		// seconds hide the second tip at 1.5, after only 0.5 seconds.
		Invoke("HideTips", 1.5f);
	}

	private void HideTips()
	{
		if (_tipsGo.activeSelf)
		{
			_tipsGo.SetActive(false);
			_tipsLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Strips newlines, then counts each CJK ideograph in the U+4E00 to U+9FBB range as 2 and each
	/// other character as 1. The text is cut before the character that pushes the total past 14;
	/// eight ideographs reach 16 on the eighth and are cut to seven.
	/// </summary>
	private void CheckNameLen(UIInput input)
	{
		input.value = input.value.Replace("\n", string.Empty);
		string value = input.value;
		// Seven characters can total at most 14, so shorter input needs no counting.
		if (value.Length <= 7)
		{
			return;
		}
		char[] array = value.ToCharArray();
		int num = 0;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] >= '\u4e00' && array[i] <= '\u9fbb')
			{
				num += 2;
			}
			else
			{
				num++;
			}
			if (num > 14)
			{
				input.value = value.Substring(0, i);
				break;
			}
		}
	}
}
