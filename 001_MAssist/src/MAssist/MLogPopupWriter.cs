using System;

namespace MAssist
{
  /// <summary>Shows each entry in its own MLogPopup window.</summary>
  [Serializable]
  public class MLogPopupWriter : MLogWriter
  {
    protected override void write(MLogData logData)
    {
      // Each entry opens a window of its own, so a burst of entries opens as many windows.
      MLogPopup.Show(logData);
    }
  }
}
