/*
 * Persists one device timestamp in LocalTime_xxaxc.bin, which the constructor loads and
 * saveLocalTime writes. Records use BaseSerializer's name, length, value layout, and setLocalTime
 * marks the data changed only when the value differs.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// 本地时间储存 (时光倒流)
/// </summary>
public class LocalTimeStorage : StorageBase
{
    private long localTime = 0;
    bool _dataDirty = false;

    private string _localFilePath = string.Empty;  // 本地time.bin路径

    public LocalTimeStorage()
    {
        _localFilePath = Application.persistentDataPath + "/LocalTime_xxaxc.bin";
        LoadFromFile(_localFilePath);
    }

    /// <summary>
    /// 保存设备时间戳
    /// </summary>
    public void saveLocalTime()
    {
        SaveToFile(_localFilePath);
    }

    protected override void LoadFromStream(BinaryReader reader)
    {
        // Reads name-tagged records until the stream ends; unknown names are skipped by their
        // length prefix, so files with extra fields still load.
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            string memberName = RENVIVIA.Translator.Serializer.LoadString(reader);
            switch (memberName)
            {
                case "localTime":
                    localTime = LoadSimple<long>(reader, RENVIVIA.Translator.Serializer.LoadLong);
                    break;
                default:
                    SkipData(reader);
                    break;
            }
        }
    }

    protected override void SaveToStream(BinaryWriter writer)
    {
        SaveSimple<long>(writer, "localTime", localTime, RENVIVIA.Translator.Serializer.SaveLong, RENVIVIA.Translator.Serializer.GetLongLength);
    }

    public void setLocalTime(long lTime)
    {
        // An unchanged value leaves dataChanged false, so saveLocalTime then writes nothing.
        if (localTime != lTime) {
            localTime = lTime;
            _dataDirty = true;
            dataChanged = true;
        }
    }

    public long getLocalTime()
    {
        return localTime;
    }
}
