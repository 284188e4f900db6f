namespace MAssist
{
  /// <summary>Categories a log entry belongs to. MLogger keeps its enabled categories by these names.</summary>
  public enum LogCategory
  {
    /// <summary>
    /// A category's place here picks its colour in MLogCategorySetting.
    /// </summary>
    Default,
    Debug,
    InGame
  }
}
