/*
 * Help popup for a level that advances the tutorial past Outside_3 when opened or closed, and
 * keeps its scroll panel drawn above itself.
 */
using UnityEngine;
using RENVIVIA;

public class LevelHelpPopup : LPCommonPopup 
{
	public UIPanel uiPanel;
	
	public void ChangeScrollDepth()
	{
		// One above the popup panel, so the scrolled content draws in front of it.
		uiPanel.depth = panel.depth+1;
	}

	public void ClosePanel()
	{
		OnClosePopupButtonClicked();
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_3, false);
	}
	/// <summary>
	/// 開啟結束
	/// </summary>
	void OnOpenComplete()
	{
		// Refreshes the panel and resets the scroll view, so the content starts at its top
		// position each time.
		TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_3, false);
		uiPanel.SetDirty();
		uiPanel.GetComponent<UIScrollView>().ResetPosition();
	}
}
