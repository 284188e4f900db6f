/*
 * Encodes a bonus-level result request as a fixed sequence of fields. GetLength sizes the
 * encoding, Save writes it and Load reads it back in the same order, so a field that is added or
 * moved must change in all three methods together. The message ID comes first unless the
 * sub-message flag is set. The equipped-item list is on the wire only when
 * isItemConsumeOnLevelStart is false, and inGameStat always comes last, handled by the
 * serializer's nested-message calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class REQ_V200_BonusLevelResult : IMessage
{ 
	/// <summary>
	/// Written ahead of the body, and compared on Load so that a buffer holding a different message
	/// is rejected.
	/// </summary>
	public const int nMsgID = 136598042;
	/// <summary>
	/// When true, the ID is neither counted, written nor read, and only the fields are handled; the
	/// writer and the reader must agree on it.
	/// </summary>
	private bool bSubMessageFlag;
	public int levelId;
	public bool isComplete;
	public int score;
	public byte medal;
	public bool isItemConsumeOnLevelStart;
	public List<CommonRewardType> equippedItemIdList = new List<CommonRewardType>();
	public RENVIVIAInGameStat inGameStat = new RENVIVIAInGameStat();
	
	public REQ_V200_BonusLevelResult()
	{
		bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int l_len = 0;
		
		if (!bSubMessageFlag)
		{
			l_len += Translator.Serializer.GetIntLength(nMsgID);
		}
		
		l_len += Translator.Serializer.GetIntLength(levelId);
		
		l_len += Translator.Serializer.GetBooleanLength(isComplete);
		
		l_len += Translator.Serializer.GetIntLength(score);
		
		l_len += Translator.Serializer.GetByteLength(medal);
		
		l_len += Translator.Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
		
		if (!isItemConsumeOnLevelStart)
		{
			// One byte for the item count, matching the single byte Save writes. The count and its
			// items are left out entirely when items are consumed at level start.
			l_len += 1;
			foreach(CommonRewardType item in equippedItemIdList)
			{
				l_len += Translator.Serializer.GetShortLength((Int16)item);
			}
		}
		
		l_len += Translator.Serializer.GetMessageLength(inGameStat);
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, levelId);
		
		Translator.Serializer.SaveBoolean(stream, isComplete);
		
		Translator.Serializer.SaveInt(stream, score);
		
		Translator.Serializer.SaveByte(stream, medal);
		
		Translator.Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
		
		if (!isItemConsumeOnLevelStart)
		{
			// The count is cast to a byte, so it only round-trips for lists of up to 255 entries.
			stream.Write((Byte)equippedItemIdList.Count);
			foreach(CommonRewardType item in equippedItemIdList)
			{
				Translator.Serializer.SaveShort(stream, (Int16)item);
			}
		}
		
		Translator.Serializer.SaveMessage(stream, inGameStat);
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("REQ_V200_BonusLevelResult.Load() - Invalid message identifier");
			}
		}
		
		levelId = Translator.Serializer.LoadInt(stream);
		
		isComplete = Translator.Serializer.LoadBoolean(stream);
		
		score = Translator.Serializer.LoadInt(stream);
		
		medal = Translator.Serializer.LoadByte(stream);
		
		isItemConsumeOnLevelStart = Translator.Serializer.LoadBoolean(stream);
		
		if (!isItemConsumeOnLevelStart)
		{
			// The list is read only when the flag just loaded says it was written; otherwise the
			// list keeps whatever it held before this Load.
			equippedItemIdList.Clear();
			int equippedItemIdList_ItemCount = stream.ReadByte();
			for (int i = 0; i < equippedItemIdList_ItemCount; ++i)
			{
				CommonRewardType item = (CommonRewardType)Translator.Serializer.LoadShort(stream);
				equippedItemIdList.Add(item);
			}
		}
		
		Translator.Serializer.LoadMessage(stream, inGameStat);
	}
	
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}
