/*
 * Appends log records to a binary file, reads them back, clears the file and renders the logs as
 * text. Each record is a length prefix followed by the serialized message, with every payload byte
 * XORed with the low byte of that length. LoadFromFile undoes exactly what AppendLogToFile does,
 * so the two must change together. getReadableStringFromFile builds on LoadFromFile and switches
 * on each log's type to format it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using RENVIVIA.Translator;

public class StorageLogs
{
    public StorageLogs()
    {

    }

    /// <summary>
    /// An empty or null path returns without writing. FileMode.Append creates the file if it does
    /// not exist and positions writes at its end.
    /// </summary>
    public void AppendLogToFile(LocalBaseLog log, string fullPath)
    {
        if (string.IsNullOrEmpty(fullPath))
        {
            return;
        }
        using (FileStream fs = new FileStream(fullPath, FileMode.Append, FileAccess.Write))
        {
            int length = Serializer.GetMessageLength(log);
            // Four extra bytes hold the length prefix written by SaveInt ahead of the message
            // bytes.
            byte[] outbuf = new byte[length + 4];
            using (MemoryStream mms = new MemoryStream(outbuf))
            {
                using (BinaryWriter writer = new BinaryWriter(mms))
                {
                    Serializer.SaveInt(writer, length);
                    Serializer.SaveMessage(writer, log);

                    // The loop starts at 4 so the length prefix stays plain and the reader can
                    // recover the key. For example, a 300-byte message uses (byte)300 = 44, and
                    // every payload byte is XORed with 44.
                    for (int i = 4; i < outbuf.Length; ++i)
                    {
                        outbuf[i] = (byte)(outbuf[i] ^ (byte)length);
                    }

                    fs.Write(outbuf, 0, outbuf.Length);
                    fs.Flush();
                    fs.Close();
                    writer.Close();
                    mms.Close();
                }
            }
        }
    }

    public List<LocalBaseLog> LoadFromFile(string fullPath)
    {
        List<LocalBaseLog> results = new List<LocalBaseLog>();

        // A missing file yields an empty list rather than an error.
        FileInfo file = new FileInfo(fullPath);
        if (!file.Exists)
        {
            return results;
        }

        using (FileStream fs = file.OpenRead())
        {
            using (BinaryReader reader = new BinaryReader(fs))
            {
                // Records are read back to back until the end of the file, each one starting with
                // its length prefix.
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    int length = Serializer.LoadInt(reader);
                    byte[] data = new byte[length];
                    Serializer.LoadByte(reader, data);

                    // XOR with the same low length byte restores the original message bytes before
                    // parsing.
                    for (int i = 0; i < data.Length; ++i)
                    {
                        data[i] = (byte)(data[i] ^ (byte)length);
                    }
                    using (MemoryStream mms = new MemoryStream(data))
                    {
                        using (BinaryReader messageReader = new BinaryReader(mms))
                        {
                            // CreateAndLoad picks the concrete log type from the data, which the
                            // casts in getReadableStringFromFile depend on.
                            var result = LocalBaseLog.CreateAndLoad(messageReader);
                            results.Add(result);
                        }
                    }
                }
            }
            fs.Close();
        }

        return results;
    }

    public void EmptyLog(string fullPath)
    {
        // The existence check is needed because FileMode.Truncate throws when the file does not
        // exist. Truncate keeps the file but sets its length to zero.
        if (File.Exists(fullPath))
        {
            var fs = new FileStream(fullPath, FileMode.Truncate);
            fs.Close();
        }
    }

	void appendHeartLog(StringBuilder builder, LocalHeartLog log)
	{
		string heartDesc = BaseTypes.RewardTypeToDesc(CommonRewardType.CRT_HEART);
		builder.AppendFormat("    {0}: {1}\r\n", heartDesc, log.delta);
	}

	void appendCoinLog(StringBuilder builder, LocalCoinLog log)
	{
		string coinDesc = BaseTypes.RewardTypeToDesc(CommonRewardType.CRT_FRIEND_COIN);
		builder.AppendFormat("    {0}: {1}\r\n", coinDesc, log.delta);
	}

    public string getReadableStringFromFile(string fullPath)
    {
        // All records are loaded first, so a missing file still produces the header line.
        var logs = LoadFromFile(fullPath);
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("【本地操作记录】\r\n");

        foreach (LocalBaseLog log in logs)
        {
            builder.AppendFormat("{0}\r\n", BaseTypes.LogTypeToDesc(log.type));
            // Each cast relies on log.type matching the object CreateAndLoad returned; a mismatch
            // would throw InvalidCastException. Types without a case print only their header.
            switch (log.type)
            {
                case LocalLogType.Coin:
                    {
                        var coinLog = (LocalCoinLog)log;
                        builder.AppendFormat("  {0}\r\n", coinLog.delta);
                        break;
                    }
                case LocalLogType.Heart:
                    {
                        var heartLog = (LocalHeartLog)log;
                        builder.AppendFormat("  {0}\r\n", heartLog.delta);
                        break;
                    }

                case LocalLogType.Item:
                    {
                        var itemLog = (LocalItemLog)log;
                        builder.AppendFormat("  {0}:{1}\r\n", BaseTypes.RewardTypeToDesc(itemLog.id), itemLog.delta);
                        break;
                    }
                case LocalLogType.Level:
                    {
                        var levelLog = (LocalLevelLog)log;
                        // level time and login time are treated as DateTime ticks, and only the
                        // time of day is shown.
                        builder.AppendFormat("  {0}, {1}牌, 分数 {2}, 通关时间:{3}\r\n", levelLog.level, BaseTypes.medalToDesc(levelLog.medal),
                                             levelLog.score, new DateTime(levelLog.time).ToLongTimeString());
                        break;
                    }
                case LocalLogType.Login:
                    {
                        var loginLog = (LocalLoginLog)log;
                        builder.AppendFormat("  mid:{0}\r\n  appid:{1}\r\n  device:{2}\r\n  os:{3}\r\n  mac:{4}\r\n  time:{5}",
                                             loginLog.strMid, loginLog.strAppId, loginLog.strDevice, loginLog.strOs, loginLog.strMac,
                                            new DateTime(loginLog.time).ToLongTimeString());
                        break;
                    }
                case LocalLogType.StageOpen:
                    {
                        var stageOpenLog = (LocalStageOpenLog)log;
                        builder.AppendFormat("  {0}", stageOpenLog.unlockStage);
                        break;
                    }
                default:
                    break;
            }
        }

        return builder.ToString();
    }
}
