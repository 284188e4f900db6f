/*
 * List item with an index, which stays -1 until SetIndex assigns one.
 */
using System;

public class LPUIListItem : ListItemBase
{
	public int Index
	{
		get
		{
			return this._index;
		}
	}

	public void SetIndex(int index)
	{
		if (this._index != index)
		{
			this._index = index;
		}
	}

	private int _index = -1;
}
