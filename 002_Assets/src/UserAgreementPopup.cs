/*
 * Agreement popup that ignores the escape key. OK closes it and runs the agree callback. The close
 * button does nothing on the first tap; from the second tap on it asks for confirmation, and a yes
 * closes the popup and runs the disagree callback.
 */
using System;

public class UserAgreementPopup : LPCommonPopup
{
	private Action onAgree;

	private Action onDisagree;

	private int closeBtnClickedCount;

	public void Init(Action onAgree, Action onDisagree)
	{
		ignoreEscape = true;
		this.onAgree = onAgree;
		this.onDisagree = onDisagree;
		// Resetting here makes each Init start again with a close tap that does nothing.
		closeBtnClickedCount = 0;
	}

	public void OnOkBtnClicked()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "ok");
		// The popup is closed before the agree callback runs.
		OnClosePopupButtonClicked();
		Agree();
	}

	public void OnCloseBtnClicked()
	{
		NewbieDotController.Send("popup", "touch", GetName(), "close");
		// The first tap only sends the touch event; each later tap opens a new yes/no dialog whose
		// yes runs Disagree.
		if (++closeBtnClickedCount > 1)
		{
			LPCommonDialog.ShowYesNo("您确定要拒绝用户协议吗？\n拒绝后将直接退出游戏哦～", Disagree, null, "msg_btn_yes", "msg_btn_no", 0);
		}
	}

	private void Agree()
	{
		if (onAgree != null)
		{
			onAgree();
		}
	}

	private void Disagree()
	{
		OnClosePopupButtonClicked();
		if (onDisagree != null)
		{
			onDisagree();
		}
	}
}
