/*
 * Keeps static lists of callbacks per event type, shared across the whole program. Reg adds a
 * callback once, UnReg removes it, and Invoke calls a snapshot of the list in registration order.
 */
using System;
using System.Collections.Generic;

public class LPEventCore
{
	private static Dictionary<LPEventType, List<Action>> mCallbacks = new Dictionary<LPEventType, List<Action>>();

	public static void Reg(LPEventType type, Action callback)
	{
		List<Action> value;
		mCallbacks.TryGetValue(type, out value);
		// The first registration creates the list with the callback already in it, so the Contains
		// check below skips it.
		if (value == null)
		{
			value = new List<Action>();
			value.Add(callback);
			mCallbacks.Add(type, value);
		}
		if (!value.Contains(callback))
		{
			value.Add(callback);
			mCallbacks[type] = value;
		}
	}

	public static void UnReg(LPEventType type, Action callback)
	{
		List<Action> value;
		mCallbacks.TryGetValue(type, out value);
		if (value != null)
		{
			value.Remove(callback);
		}
	}

	public static void Invoke(LPEventType type)
	{
		List<Action> value;
		mCallbacks.TryGetValue(type, out value);
		if (value != null)
		{
			// Iterates a copy, so registering or unregistering during dispatch does not change
			// this loop; a callback removed mid-dispatch still runs this time.
			value = new List<Action>(value);
			int count = value.Count;
			for (int i = 0; i < count; i++)
			{
				value[i]();
			}
		}
	}

	public static void Clear()
	{
		mCallbacks.Clear();
	}

	/// <summary>
	/// Empties the list but keeps the key.
	/// </summary>
	public static void Clear(LPEventType type)
	{
		List<Action> value;
		mCallbacks.TryGetValue(type, out value);
		if (value != null)
		{
			value.Clear();
		}
	}
}
