/*
 * Moves a panel onto a highlight sorting layer, or back to the lobby layer, when its highlight
 * flag changes.
 */
using UnityEngine;

public class LobbyUIBase : MonoBehaviour {
	public UIPanel panel;

	private bool mIsHighLighted = false;

	public virtual void SetHighLight(bool value)
	{
		// An unchanged value returns early, so repeated calls leave the panel's layer untouched.
		if (mIsHighLighted != value) {
			mIsHighLighted = value;
			if (value) {
				panel.sortingLayerName = "9";
			} else {
				panel.sortingLayerName = "LobbyUI";
			}
		}
	}
}
