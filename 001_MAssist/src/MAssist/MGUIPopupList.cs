using System;
using UnityEngine;

namespace MAssist
{
  /// <summary>
  /// A drop-down list for IMGUI. The owner sets rect and calls OnGUI twice in each pass: first
  /// where the button belongs, then once more after its other controls, where the open list is
  /// drawn so that it lies over them. An item picked in the list becomes selectedNum at the next
  /// first call, so that the owner sees selectedNum change across that call.
  /// </summary>
  [Serializable]
  public class MGUIPopupList
  {
    public string[] list = new string[0];
    public int selectedNum;
    public Rect rect;

    [SerializeField]
    private bool _isOpen;
    [NonSerialized]
    private bool _isListTurn;
    [NonSerialized]
    private int _pickedNum = -1;

    public void OnGUI()
    {
      bool isListTurn = _isListTurn;
      // Flipped on every call, even with an empty list, so the two calls of a pass stay paired.
      _isListTurn = !_isListTurn;
      if (list == null || list.Length == 0)
      {
        return;
      }

      if (!isListTurn)
      {
        if (_pickedNum >= 0)
        {
          // A pick is applied here, at the button's call, so selectedNum changes only across this
          // call.
          selectedNum = _pickedNum;
          _pickedNum = -1;
        }
        // Keeps the index in range after the list shrinks; a negative index becomes 0.
        selectedNum = Mathf.Clamp(selectedNum, 0, list.Length - 1);
        if (GUI.Button(rect, list[selectedNum], MAssistSkinManager.Button))
        {
          _isOpen = !_isOpen;
        }
      }
      else if (_isOpen)
      {
        for (int i = 0; i < list.Length; i++)
        {
          // Items stack under the button at its height: item i starts at rect.yMax + i *
          // rect.height.
          Rect itemRect = new Rect(rect.x, rect.yMax + rect.height * i, rect.width, rect.height);
          if (GUI.Button(itemRect, list[i], MAssistSkinManager.Button))
          {
            _pickedNum = i;
            _isOpen = false;
          }
        }
      }
    }
  }
}
