namespace MAssist
{
  /// <summary>Level of a log entry; each MLogger turns each level on or off.</summary>
  public enum MLogLevel
  {
    /// <summary>
    /// Values other than WARNING and ERROR, INFO included, get the info color in the viewer.
    /// </summary>
    INFO,
    WARNING,
    ERROR
  }
}
