/*
 * Holds one logger's settings (an on/off switch for each severity, a list of allowed categories
 * and a list of writers) and passes each log entry that meets them to every writer. The XmlElement
 * mappings let XmlSerializer store and restore the writer list with each writer's concrete type.
 * Init should run before logging, because it drops category names that do not parse as
 * LogCategory.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;

namespace MAssist
{
  [Serializable]
  public class MLogger
  {
    public enum LoggerType
    {
      DEFAULT,
      EDIT_ONLY
    }

    /// <summary>
    /// An EDIT_ONLY logger returns from WriteLog at once, so none of its writers receive anything.
    /// </summary>
    public LoggerType loggerType = LoggerType.DEFAULT;
    public bool isActive = true;
    public string name = string.Empty;
    public bool isEditorOpen = true;

    public bool isInfoEnable = true;
    public bool isWarnningEnable = true;
    public bool isErrorEnable = true;

    public List<string> categoryStringList = new List<string>();

    /// <summary>
    /// Parsed cache of categoryStringList, built on the first check. It must be set back to null
    /// whenever the string list changes, as SetDefault does, or checks keep using the old
    /// categories.
    /// </summary>
    private List<LogCategory> _categoryList;

    [XmlElement("LogWriter", typeof(MLogWriter))]
    [XmlElement("LogGUIWriter", typeof(MLogGUIWriter))]
    [XmlElement("MLogPopupWriter", typeof(MLogPopupWriter))]
    [XmlElement("LogConsoleWriter", typeof(MLogConsoleWriter))]
    [XmlElement("LogSocketWriter", typeof(MLogSocketWriter))]
    [XmlElement("LogFileWriter", typeof(MLogFileWriter))]
    [XmlElement("LogSpreadsheetWriter", typeof(MLogSpreadsheetWriter))]
    public List<MLogWriter> writerList = new List<MLogWriter>();

    private bool _isChanged;
    public bool isChanged
    {
      get { return _isChanged; }
      set { _isChanged = value; }
    }

    public void SetDefault()
    {
      name = "Default Logger";

      loggerType = LoggerType.DEFAULT;

      isInfoEnable = true;
      isWarnningEnable = true;
      isErrorEnable = true;

      categoryStringList = new List<string>();
      categoryStringList.Add("Default");
      categoryStringList.Add("Debug");
      categoryStringList.Add("InGame");
      _categoryList = null;

      writerList = new List<MLogWriter>();
      writerList.Add(new MLogGUIWriter());
    }

    public void Init()
    {
      checkCategoryStringList();
      foreach (var writer in writerList)
      {
        writer.Init();
      }
    }

    private void checkCategoryStringList()
    {
      // A copy is iterated so that removing invalid names does not break the enumeration.
      foreach (var s in categoryStringList.ToArray())
      {
        // check category exist
        try
        {
          ((LogCategory)Enum.Parse(typeof(LogCategory), s)).ToString();
        }
        catch (ArgumentException)
        {
          categoryStringList.Remove(s);
        }
      }
    }

    public void WriteLog(MLogData logData)
    {
      if (loggerType == LoggerType.EDIT_ONLY)
      {
        return;
      }

      // Filters run in the order type, level, category, and an entry must pass all three; for
      // example, a WARNING entry stops here when isWarnningEnable is false.
      if (!checkLevelEnable(logData.level))
      {
        return;
      }

      if (!checkCategoryEnable(logData.category))
      {
        return;
      }

      foreach (var writer in writerList)
      {
        writer.Write(logData);
      }
    }

    private bool checkLevelEnable(MLogLevel level)
    {
      switch (level)
      {
        case MLogLevel.INFO:
          return isInfoEnable;
        case MLogLevel.WARNING:
          return isWarnningEnable;
        case MLogLevel.ERROR:
          return isErrorEnable;
      }

      // A level outside the three known values is treated as disabled.
      return false;
    }

    private bool checkCategoryEnable(LogCategory category)
    {
      if (_categoryList == null)
      {
        _categoryList = new List<LogCategory>();
        foreach (var s in categoryStringList)
        {
          // Enum.Parse throws ArgumentException for a name that is not a LogCategory member, which
          // is why Init prunes the list first.
          _categoryList.Add((LogCategory)Enum.Parse(typeof(LogCategory), s));
        }
      }

      if (_categoryList.FindIndex(o => o == category) != -1)
      {
        return true;
      }

      return false;
    }

    public enum FormatterType
    {
      DEFAULT, XML, JSON
    }
  }
}
