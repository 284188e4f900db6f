/*
 * List item that shows a single integer as its label text.
 */
using UnityEngine;

public class SigninItemLable : LPUIListItem
{
	[SerializeField]
	private UILabel _label;

	private void OnDestroy()
	{
		_label = null;
	}

	public void SetInfo(int data)
	{
		_label.text = data.ToString();
	}
}
