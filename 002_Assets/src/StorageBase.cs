/*
 * Provides a binary record format and file handling for local save classes. BaseSerializer writes
 * each record as a name string, an int byte length, then the value, so a reader can skip records
 * it does not know; dictionaries and lists of messages add an entry count. StorageBase's
 * SaveToFile and LoadFromFile build or read the whole file in memory and call the subclass's
 * SaveToStream or LoadFromStream. A dataChanged flag, cleared by both, decides whether a save
 * writes anything.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class BaseSerializer
{
    #region delegate
    /// <summary>
    /// These delegates let one generic helper write, read and size any value with the
    /// RENVIVIA.Translator.Serializer functions.
    /// </summary>
    public delegate void SaveValue<T>(BinaryWriter stream, T value);
    public delegate T LoadValue<T>(BinaryReader stream);
    public delegate int GetValueLength<T>(T value);
    #endregion

    #region serializer
    /// <summary>
    /// Save a simple data
    /// </summary>
    /// <typeparam name="T">simple data type</typeparam>
    /// <param name="stream">BinaryWriter stream</param>
    /// <param name="name">data name</param>
    /// <param name="value">data value</param>
    /// <param name="saveMethod">save value delegate</param>
    /// <param name="getLength">get value length delegate</param>
    protected void SaveSimple<T>(BinaryWriter stream, string name, T value, SaveValue<T> saveMethod, GetValueLength<T> getLength)
    {
        RENVIVIA.Translator.Serializer.SaveString(stream, name);
        // The length is written before the value so SkipData can jump over a record a reader does
        // not handle; getLength must match the bytes saveMethod writes, or later records misalign.
        RENVIVIA.Translator.Serializer.SaveInt(stream, getLength(value));
        saveMethod(stream, value);
    }

    /// <summary>
    /// Read a simple data
    /// </summary>
    /// <typeparam name="T">simple data type</typeparam>
    /// <param name="stream">BinaryReader stream</param>
    /// <param name="loadMethod">load method</param>
    /// <returns>simple data</returns>
    protected T LoadSimple<T>(BinaryReader stream, LoadValue<T> loadMethod)
    {
        // Expects the name to have been read already; the length is read only to consume it, and
        // loadMethod reads the value.
        int length = RENVIVIA.Translator.Serializer.LoadInt(stream);
        return loadMethod(stream);
    }

    /// <summary>
    /// Skip the current data
    /// </summary>
    /// <param name="stream">BinaryReader stream</param>
    protected void SkipData(BinaryReader stream)
    {
        int length = RENVIVIA.Translator.Serializer.LoadInt(stream);
        // Moves past the value without parsing it, which works because every record carries its
        // length.
        stream.BaseStream.Position += length;
    }

    protected void SaveDict<K, V>(BinaryWriter stream, string name, Dictionary<K, V> dict, SaveValue<K> saveKeyMethod, GetValueLength<K> getKeyLength) where V : RENVIVIA.IMessage
    {
        int getDictLength()
        {
            // Starts at 4 for the count int written after the length. Two entries with 2-byte keys
            // and 10-byte messages give 4 + 2 + 10 + 2 + 10 = 28. The name and the length field
            // itself are not counted.
            int length = 4;
            foreach (KeyValuePair<K, V> item in dict)
            {
                length += getKeyLength(item.Key);
                length += RENVIVIA.Translator.Serializer.GetMessageLength(item.Value);
            }
            return length;
        }

        RENVIVIA.Translator.Serializer.SaveString(stream, name);
        RENVIVIA.Translator.Serializer.SaveInt(stream, getDictLength());
        RENVIVIA.Translator.Serializer.SaveInt(stream, dict.Count);
        foreach (KeyValuePair<K, V> item in dict)
        {
            saveKeyMethod(stream, item.Key);
            RENVIVIA.Translator.Serializer.SaveMessage(stream, item.Value);
        }
    }

    protected Dictionary<K, V> LoadDict<K, V>(BinaryReader stream, LoadValue<K> loadKeyMethod) where V : RENVIVIA.IMessage, new()
    {
        int length = RENVIVIA.Translator.Serializer.LoadInt(stream);
        Dictionary<K, V> dict = new Dictionary<K, V>();
        int count = RENVIVIA.Translator.Serializer.LoadInt(stream);
        for (int i = 0; i < count; ++i)
        {
            K key = loadKeyMethod(stream);
            V value = BaseMessage.Load<V>(stream);
            // Add throws on a duplicate key; a dictionary written by SaveDict cannot contain one.
            dict.Add(key, value);
        }
        return dict;
    }

    protected void SaveList<T>(BinaryWriter stream, string name, List<T> list) where T : RENVIVIA.IMessage
    {
        int getListLength()
        {
            // Same rule as SaveDict: 4 bytes for the count plus each message's length.
            int length = 4;
            foreach (T item in list)
            {
                length += RENVIVIA.Translator.Serializer.GetMessageLength(item);
            }
            return length;
        }

        RENVIVIA.Translator.Serializer.SaveString(stream, name);
        RENVIVIA.Translator.Serializer.SaveInt(stream, getListLength());
        RENVIVIA.Translator.Serializer.SaveInt(stream, list.Count);
        foreach (T item in list)
        {
            RENVIVIA.Translator.Serializer.SaveMessage(stream, item);
        }
    }

    protected List<T> LoadList<T>(BinaryReader stream) where T : RENVIVIA.IMessage, new()
    {
        int length = RENVIVIA.Translator.Serializer.LoadInt(stream);
        List<T> list = new List<T>();
        int count = RENVIVIA.Translator.Serializer.LoadInt(stream);
        for (int i = 0; i < count; ++i)
        {
            list.Add(BaseMessage.Load<T>(stream));
        }
        return list;
    }
    #endregion
}

/// <summary>
/// 本地存储-文件-二进制数据组
/// </summary>
public class StorageBase : BaseSerializer
{
    protected bool dataChanged = false;

    #region data section
    protected virtual void LoadFromStream(BinaryReader reader) {}
    protected virtual void SaveToStream(BinaryWriter writer) {}
    #endregion

    #region common apis
    public byte[] getBytes(string fullPath)
    {
        FileInfo fileInfo = new FileInfo(fullPath);
        if (!fileInfo.Exists) { return null; }

        FileStream fs = fileInfo.OpenRead();
        int iLength = (int)fs.Length;
        byte[] b = new byte[iLength]; // 创建一个字节数组存储二进制数据
        fs.Read(b, 0, iLength);
        fs.Close();
        // Files shorter than 16 bytes are treated as missing and give null; longer files are
        // returned whole, including those 16 bytes.
        int realLength = b.Length - 16;
        if (realLength < 0) { return null; }
        return b;
    }
    /// <summary>
    /// 全路径 保存到文件中
    /// </summary>
    /// <param name="fullPath"></param>
    public void SaveToFile(string fullPath, bool saveSuccess = true)
    {
        // Nothing is written when the data is unchanged or the path is empty, so a save before a
        // path is set does nothing.
        if (!dataChanged || string.IsNullOrEmpty(fullPath)) { return; }

        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);
        SaveToStream(writer);  //数据

        // GetBuffer can be larger than the written data, so only ms.Length bytes are written.
        byte[] buffer = ms.GetBuffer();
        int bufferLength = (int)ms.Length;

        // FileMode.Create truncates an existing file, so the file holds only the latest snapshot.
        FileStream fileStream = new FileStream(fullPath, FileMode.Create, FileAccess.Write);
        fileStream.Write(buffer, 0, bufferLength);
        fileStream.Flush();
        fileStream.Close();

        writer.Close();
        ms.Close();

        // Cleared only after the write; an exception above leaves the flag set, so a later save
        // tries again.
        dataChanged = false;

        if (saveSuccess)
        {
            // SaveSuccess is a subclass hook; pass saveSuccess false to write without calling it.
            SaveSuccess();
        }
    }

    protected virtual void SaveSuccess() { }

    /// <summary>
    /// 全路径 加载文件中的数据
    /// </summary>
    /// <param name="fullPath"></param>
    public void LoadFromFile(string fullPath)
    {
        FileInfo fileInfo = new FileInfo(fullPath);
        if (!fileInfo.Exists) { return; }

        FileStream fs = fileInfo.OpenRead();
        int iLength = (int)fs.Length;
        byte[] b = new byte[iLength]; // 创建一个字节数组存储二进制数据
        fs.Read(b, 0, iLength);
        fs.Close();
        // Files under 16 bytes are ignored and leave the in-memory data as it was.
        int realLength = b.Length - 16;
        if (realLength < 0) { return; }

        MemoryStream buffStream = new MemoryStream(b);
        BinaryReader reader = new BinaryReader(buffStream);
        LoadFromStream(reader);
        reader.Close();
        buffStream.Close();
        // Freshly loaded data counts as unchanged, so an immediate SaveToFile writes nothing.
        dataChanged = false;
    }

    /// <summary>
    ///   清掉文件
    /// </summary>
    public void ClearFileContent(string fullPath)
    {
        // The argument is the user-number prefix LocalStorage uses in file names, not a path; the
        // shared game file is deleted too. File.Delete does not throw for a missing file.
        string cache_file_path = Application.persistentDataPath + "/" + fullPath + "_cache_xxaxc.bin";
        string conf_file_path = Application.persistentDataPath + "/" + fullPath + "_conf_xxaxc.bin";
        string game_file_path = Application.persistentDataPath + "/game_xxaxc.bin";

        File.Delete(cache_file_path);
        File.Delete(conf_file_path);
        File.Delete(game_file_path);
    }
    #endregion
}
