/*
 * Removes every SortedList entry matching the predicate. Keys are collected first and removed
 * afterwards, because removing during enumeration invalidates the enumerator.
 */
using System;
using System.Collections.Generic;

public static class SortedListExtension
{
	public static void RemoveIf<K, V>(this SortedList<K, V> records, Predicate<KeyValuePair<K, V>> predicate)
	{
		List<K> list = new List<K>();
		foreach (KeyValuePair<K, V> record in records)
		{
			if (predicate(record))
			{
				list.Add(record.Key);
			}
		}
		foreach (K item in list)
		{
			records.Remove(item);
		}
	}
}
