/*
 * Displays one row of a map list and forwards its edit, delete, rename, reorder and move-up/down
 * actions to the shared MapInfoTool instance, identifying the row by its zero-based index.
 */
using System;
using UnityEngine;

public class GameMapListItem : LPUIListItem
{
	public int index
	{
		get
		{
			return base.Index;
		}
		set
		{
			// Negative values clamp to 0. The field shows the index one-based, so index 2 displays
			// "3".
			base.SetIndex(Mathf.Max(value, 0));
			this._inputIndex.value = (base.Index + 1).ToString();
		}
	}

	public string nickName
	{
		get
		{
			return this._inputNickName.value;
		}
		set
		{
			if (value == null)
			{
				// A null name displays "NewStage" instead.
				this._inputNickName.value = "NewStage";
			}
			else
			{
				this._inputNickName.value = value.ToString();
			}
		}
	}

	private void OnGameMapEditButtonClicked()
	{
		MapInfoTool.instance.SelectGameMap(this.index);
	}

	private void OnGameMapDeleteButtonClicked()
	{
		MapInfoTool.instance.RemoveGameMap(this.index);
	}

	public void OnSubmitIndex()
	{
		// Converts the one-based text back to zero-based, so "3" gives 2, and "0" or "1" both give
		// 0.
		MapInfoTool.instance.SubmitIndex(this.index, Mathf.Max(Convert.ToInt32(this._inputIndex.value) - 1, 0));
	}

	public void OnChangeNickName()
	{
		MapInfoTool.instance.ChangeNickName(this.index, this.nickName);
	}

	private void OnUpArrowButtonClicked()
	{
		MapInfoTool.instance.ChangeWithUpperItem(this.index);
	}

	private void OnDownArrowButtonClicked()
	{
		MapInfoTool.instance.ChangeWithLowerItem(this.index);
	}

	[SerializeField]
	private UIInput _inputIndex;

	[SerializeField]
	private UIInput _inputNickName;
}
