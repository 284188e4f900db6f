/*
 * Stores the dictionary's pairs in two parallel lists for Unity serialization and rebuilds the
 * dictionary from those lists after loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MAssist
{
  /// <summary>A Dictionary that Unity can serialize: its pairs are kept in two lists across serialization.</summary>
  [Serializable]
  public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
  {
    [SerializeField]
    private List<TKey> _keyList = new List<TKey>();
    [SerializeField]
    private List<TValue> _valueList = new List<TValue>();

    public void OnBeforeSerialize()
    {
      _keyList.Clear();
      _valueList.Clear();
      foreach (KeyValuePair<TKey, TValue> pair in this)
      {
        _keyList.Add(pair.Key);
        _valueList.Add(pair.Value);
      }
    }

    public void OnAfterDeserialize()
    {
      Clear();
      // Only pairs present in both lists are restored: 3 keys with 2 values give 2 entries.
      int count = Math.Min(_keyList.Count, _valueList.Count);
      for (int i = 0; i < count; i++)
      {
        // The indexer lets a repeated key keep its last value, where Add would throw.
        this[_keyList[i]] = _valueList[i];
      }
    }
  }
}
