using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace MAssist
{
  /// <summary>
  /// Where an MLogger sends its log entries. Each writer is kept in the logger's XML setting with
  /// its own fields; Init opens what it writes to, Write hands it one entry.
  /// </summary>
  [Serializable]
  public abstract class MLogWriter
  {
    public bool isActive = true;
    public MLogger.FormatterType formatterType = MLogger.FormatterType.DEFAULT;

    private bool _isInited;
    private bool _isReady;

    /// <summary>
    /// isActive is read only here. A writer switched off at Init stays silent until Init runs
    /// again, and open is never called for it.
    /// </summary>
    public void Init()
    {
      _isInited = true;
      _isReady = isActive && open();
    }

    public void Write(MLogData logData)
    {
      // The first Write opens the writer if Init was never called.
      if (!_isInited)
      {
        Init();
      }
      // Null entries are skipped, and so is everything once open has returned false.
      if (!_isReady || logData == null)
      {
        return;
      }
      write(logData);
    }

    // what the writer opens before its first entry (a file, a socket); false keeps it from writing
    protected virtual bool open()
    {
      return true;
    }

    protected abstract void write(MLogData logData);

    protected string format(MLogData logData)
    {
      switch (formatterType)
      {
        case MLogger.FormatterType.XML:
          {
            XmlSerializer serializer = new XmlSerializer(logData.GetType());
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps xmlns attributes off the
            // element. With no declaration, each entry is one bare element.
            namespaces.Add(string.Empty, string.Empty);
            StringWriter stringWriter = new StringWriter();
            using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
              serializer.Serialize(xmlWriter, logData, namespaces);
            }
            return stringWriter.ToString();
          }
        case MLogger.FormatterType.JSON:
          return JsonUtility.ToJson(logData);
        default:
          // Plain form without the stack trace, e.g. "[t][WARNING][c] text".
          return "[" + logData.time + "][" + logData.level + "][" + logData.category + "] " + logData.message;
      }
    }
  }
}
