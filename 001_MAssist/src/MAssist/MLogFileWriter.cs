using System;
using System.IO;
using UnityEngine;

namespace MAssist
{
  /// <summary>Appends each entry as a line to a text file in the persistent data folder.</summary>
  [Serializable]
  public class MLogFileWriter : MLogWriter
  {
    public string fileName = "MAssistLog.txt";

    private string _path;

    protected override bool open()
    {
      // fileName may hold subfolders. CreateDirectory makes them and does nothing when they
      // already exist.
      _path = Path.Combine(Application.persistentDataPath, fileName);
      Directory.CreateDirectory(Path.GetDirectoryName(_path));
      return true;
    }

    protected override void write(MLogData logData)
    {
      // The file is opened, appended to and closed again for each entry.
      File.AppendAllText(_path, format(logData) + Environment.NewLine);
    }
  }
}
