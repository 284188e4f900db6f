using System;
using UnityEngine;

namespace MAssist
{
  /// <summary>Adds each entry to the on-screen log viewer (one MLogGUI shared by every GUI writer).</summary>
  [Serializable]
  public class MLogGUIWriter : MLogWriter
  {
    private static MLogGUI _logGUI;

    public static MLogGUI logGUI
    {
      get
      {
        // Created on first use and shared by every GUI writer, since the field is static.
        if (_logGUI == null)
        {
          _logGUI = ScriptableObject.CreateInstance<MLogGUI>();
        }
        return _logGUI;
      }
    }

    protected override void write(MLogData logData)
    {
      logGUI.addLogData(logData);
    }
  }
}
