using System;
using System.Collections.Generic;
using System.Net;
using System.IO;

using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>RENVIVIA - CSRes_ItemSync</summary>
public sealed class RES_ItemSync :  IMessage
{
	/// <summary>
	/// A constant rather than a BaseMessage field, so this class handles its own id, sub-message
	/// flag and header checks.
	/// </summary>
	public const int nMsgID = 0x56efa64;
	bool bSubMessageFlag = false;
	public Dictionary<CommonRewardType, USER_ITEM> lstUserItem = new Dictionary<CommonRewardType, USER_ITEM>();
	
	/// <summary>RES_ItemSync constructor</summary>
	public RES_ItemSync() : base()
	{
		bSubMessageFlag = false;
	}
	
	/// <summary>Gets the message indentifier.</summary>
	public override int GetID()
	{
		return nMsgID;
	}
	
	/// <summary>Gets the length of the message(in bytes).</summary>
	public override int GetLength()
	{
		int nLength = 0;
		if (! bSubMessageFlag)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		
		// sequence
		nLength += 4;
		// The 4 bytes added above are the int entry count. Each entry then adds a two-byte key and
		// its item message.
		foreach (KeyValuePair<CommonRewardType, USER_ITEM> kv in lstUserItem)
		{
			nLength += Serializer.GetUShortLength((ushort)kv.Key);
			nLength += Serializer.GetMessageLength(kv.Value);
		}
		
		return nLength;
	}
	
	/// <summary>Saves the message data into a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Save(BinaryWriter stream)
	{
		if (! bSubMessageFlag)
		{
			// save the message identifier first
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		// save sequence
		stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach (KeyValuePair<CommonRewardType, USER_ITEM> kv in lstUserItem)
		{
			// Keys are narrowed to ushort, so reward type values must lie in 0 to 65535; Load
			// casts them back.
			Serializer.SaveUShort(stream, (ushort)kv.Key);
			Serializer.SaveMessage(stream, kv.Value);
		}
	}
	
	/// <summary>Loads the message data from a given stream.</summary>
	/// <exception cref="System.IO.IOException">
	/// If some I/O error occurs.
	/// </exception>
	public override void Load(BinaryReader stream)
	{
		if (! bSubMessageFlag)
		{
			// load the message identifier first
			int nMid = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// check the message identifier
			if (nMid != nMsgID)
			{
				throw new RENVIVIAException("RES_ItemSync.Load() - Invalid message identifier");
			}
		}
		
		// load seuqence
		lstUserItem.Clear();
		
		// The count is read big-endian directly, matching the HostToNetworkOrder write in Save.
		for (int nLength_lstUserItem = IPAddress.NetworkToHostOrder(stream.ReadInt32()), i = 0; i < nLength_lstUserItem; i++)
		{
			CommonRewardType key_1 = (CommonRewardType)Serializer.LoadUShort(stream);  
			USER_ITEM value_1 = new USER_ITEM();
			Serializer.LoadMessage(stream, value_1);
			// Dictionary.Add throws on a duplicate key, so the stream must not repeat a reward
			// type.
			lstUserItem.Add(key_1, value_1);
		}
	}

	/// <summary>Sets the flag indicating whether the message is a submessage of an other message.</summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	/// <summary>Gets the flag indicating whether the message is a submessage of an other message.</summary>
	/// <value><code>true</code> if the message is a submessage of an other message, <code>false</code> otherwise.</value>
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
