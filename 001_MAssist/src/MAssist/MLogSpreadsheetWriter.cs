/*
 * Appends log entries as rows of a CSV file under the persistent data folder. open writes the
 * header row only when the file does not exist yet, so later runs append below the existing
 * header. Each of the five fields passes through cell, which quotes it when needed.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace MAssist
{
  /// <summary>Appends each entry as a row of a CSV sheet (time, level, category, message, stack trace) in the persistent data folder.</summary>
  [Serializable]
  public class MLogSpreadsheetWriter : MLogWriter
  {
    public string fileName = "MAssistLog.csv";

    private string _path;

    protected override bool open()
    {
      _path = Path.Combine(Application.persistentDataPath, fileName);
      Directory.CreateDirectory(Path.GetDirectoryName(_path));
      if (!File.Exists(_path))
      {
        // The header is written only for a new file, so reopening an existing sheet does not
        // repeat it.
        File.WriteAllText(_path, "Time,Level,Category,Message,StackTrace" + Environment.NewLine, Encoding.UTF8);
      }
      return true;
    }

    protected override void write(MLogData logData)
    {
      string row = cell(logData.time) + "," + cell(logData.level.ToString()) + "," + cell(logData.category.ToString())
        + "," + cell(logData.message) + "," + cell(logData.stackTrace);
      File.AppendAllText(_path, row + Environment.NewLine, Encoding.UTF8);
    }

    private static string cell(string value)
    {
      // A null or empty field becomes an empty cell, which keeps the columns aligned.
      if (string.IsNullOrEmpty(value))
      {
        return string.Empty;
      }
      if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
      {
        return value;
      }
      // The field is wrapped in quotes and inner quotes are doubled: He said "hi", ok becomes "He
      // said ""hi"", ok".
      return "\"" + value.Replace("\"", "\"\"") + "\"";
    }
  }
}
