using System;
using UnityEngine;

namespace MAssist
{
  /// <summary>The colour each log category is marked with in the log viewer and the log popup.</summary>
  [Serializable]
  public class MLogCategorySetting
  {
    private static readonly Color[] _categoryColors =
    {
      new Color(0.75f, 0.75f, 0.75f),
      new Color(0.35f, 0.65f, 1f),
      new Color(0.4f, 0.85f, 0.4f),
      new Color(1f, 0.6f, 0.2f),
      new Color(0.85f, 0.45f, 0.85f),
      new Color(1f, 0.9f, 0.3f),
    };

    // a category's colour by its place in LogCategory; a name that is no category is black
    public Color GetCategoryColor(string categoryName)
    {
      LogCategory category;
      // Enum.TryParse also takes numbers ("1" is Debug) and is case-sensitive; IsDefined rejects
      // numbers with no category, such as "7".
      if (string.IsNullOrEmpty(categoryName) || !Enum.TryParse(categoryName, out category) || !Enum.IsDefined(typeof(LogCategory), category))
      {
        return Color.black;
      }
      // The remainder wraps categories past the colours: a seventh category, 6, gets colour 0.
      return _categoryColors[(int)category % _categoryColors.Length];
    }
  }
}
