using System;
using System.Collections.Generic;
using System.IO;

using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - CSReq_OfflineDataSync</summary>
public sealed class REQ_OfflineDataSync : BaseMessage
{
	/// <summary>REQ_OfflineDataSync constructor</summary>
	public REQ_OfflineDataSync() : base()
	{
		nMsgID = 0x591bfdc;
	}
	
	// --- Fields
	public long nLocalTS;
	public List<LocalBaseLog> lstUserLogs = new List<LocalBaseLog>();
    public short  heart;
    public long   heartRemainSecs;
	
	public override int GetLength()
	{
		int nLength = base.GetLength();
		// fixed fields
		nLength += Serializer.GetLongLength(nLocalTS);
        nLength += Serializer.GetShortLength(heart);
        nLength += Serializer.GetLongLength(heartRemainSecs);
        // sequence
        nLength += 2;
        // The 2 bytes added above hold the short log count; each log then adds its own size.
        foreach (LocalBaseLog value1 in lstUserLogs)
        {
            nLength += Serializer.GetMessageLength(value1);
        }
        return nLength;
	}
	
	/// <summary>Saves the message data into a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Save(BinaryWriter stream)
	{
		// call super::
		base.Save(stream);
		
		// save fixed fields
		Serializer.SaveLong(stream, nLocalTS);
        Serializer.SaveShort(stream, heart);
        Serializer.SaveLong(stream, heartRemainSecs);
        // save sequence
        Serializer.SaveShort(stream, (short)lstUserLogs.Count);
        // The count is written as a short, so the list must hold at most 32767 logs.
        foreach (LocalBaseLog value1 in lstUserLogs)
        {
            Serializer.SaveMessage(stream, value1);
        }
	}
	
	/// <summary>Loads the message data from a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Load(BinaryReader stream)
	{
		// call super::
		base.Load(stream);
		
		// load fixed fields
        lstUserLogs.Clear();
        // The list was cleared just before, so a reused instance holds only the logs read now.
        nLocalTS = Serializer.LoadLong(stream);
        heart = Serializer.LoadShort(stream);
        heartRemainSecs = Serializer.LoadLong(stream);
        // load seuqence
        for (int nLength1 = Serializer.LoadShort(stream), i = 0; i < nLength1; i++)
        {
            // Each log starts with its type byte, which CreateAndLoad reads to choose the log
            // class.
            LocalBaseLog value1  = LocalBaseLog.CreateAndLoad(stream); 
            lstUserLogs.Add(value1);
        }
	}
}
