using System;
using System.Collections.Generic;

namespace MAssist
{
  /// <summary>The log viewer's rows of one category.</summary>
  [Serializable]
  public class MLogDataScrollViewItemData
  {
    /// <summary>
    /// Starts empty rather than null, so rows can be added right away.
    /// </summary>
    public List<MLogDataScrollViewItem> itemList = new List<MLogDataScrollViewItem>();
  }
}
