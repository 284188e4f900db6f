using System;

namespace M
{
  /// <summary>Small helpers for arrays and lists.</summary>
  public static class CollectionHelper
  {
    // a new array: the item, then the array's elements
    public static T[] AddToArrayFirst<T>(T[] array, T item)
    {
      if (array == null)
      {
        // A null array counts as empty: [a, b] with x gives [x, a, b], null gives [x].
        return new T[] { item };
      }
      T[] result = new T[array.Length + 1];
      result[0] = item;
      Array.Copy(array, 0, result, 1, array.Length);
      return result;
    }
  }
}
