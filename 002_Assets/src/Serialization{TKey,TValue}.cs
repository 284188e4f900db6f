/*
 * Lets a Dictionary go through Unity serialization. Before serializing it is copied into parallel
 * key and value lists, and after deserializing it is rebuilt from them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
{
	[SerializeField]
	private List<TKey> keys;

	[SerializeField]
	private List<TValue> values;

	private Dictionary<TKey, TValue> target;

	public Serialization(Dictionary<TKey, TValue> target)
	{
		this.target = target;
	}

	public Dictionary<TKey, TValue> ToDictionary()
	{
		return target;
	}

	public void OnBeforeSerialize()
	{
		// Keys and Values enumerate in matching order, so index i of each list forms one pair.
		keys = new List<TKey>(target.Keys);
		values = new List<TValue>(target.Values);
	}

	public void OnAfterDeserialize()
	{
		// Extra items in the longer list are dropped; 3 keys and 2 values give 2 entries. A
		// duplicate key makes Add throw.
		int num = Math.Min(keys.Count, values.Count);
		target = new Dictionary<TKey, TValue>(num);
		for (int i = 0; i < num; i++)
		{
			target.Add(keys[i], values[i]);
		}
	}
}
