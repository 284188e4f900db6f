/*
 * Encodes the server's answer to a bonus-level result: result code, level and score, the previous
 * and new medal, the completion and item-consumption flags, a reward type and amount, and two
 * ranking lists of FRIEND_LEVEL_SCORE_RANKINGINFO entries. GetLength, Save and Load process these
 * in one fixed order, so a change to one of them must be mirrored in the other two. Unlike the
 * request, every field is always present. Each ranking list is framed by a two-byte big-endian
 * count followed by its entries as nested messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RES_V200_BonusLevelResult : IMessage
{ 
	public const int nMsgID = 243168682;
	private bool bSubMessageFlag;
	public int resultCode;
	public int levelId;
	public int score;
	/// <summary>
	/// Written and read just before medal; swapping the two in only one method would exchange their
	/// values.
	/// </summary>
	public byte prevMedal;
	public byte medal;
	public bool isComplete;
	public bool isItemConsumeOnLevelStart;
	public int rewardType;
	public int rewardAmount;
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	
	public RES_V200_BonusLevelResult()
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
		
		l_len += Translator.Serializer.GetIntLength(resultCode);
		
		l_len += Translator.Serializer.GetIntLength(levelId);
		
		l_len += Translator.Serializer.GetIntLength(score);
		
		l_len += Translator.Serializer.GetByteLength(prevMedal);
		
		l_len += Translator.Serializer.GetByteLength(medal);
		
		l_len += Translator.Serializer.GetBooleanLength(isComplete);
		
		l_len += Translator.Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
		
		l_len += Translator.Serializer.GetIntLength(rewardType);
		
		l_len += Translator.Serializer.GetIntLength(rewardAmount);
		
		// Two bytes for the Int16 count that Save writes before the friend entries; the server
		// list below adds its own two.
		l_len += 2;
		foreach(IMessage item in lstFriendLevelScoreRanking)
		{
			l_len += Translator.Serializer.GetMessageLength(item);
		}
		
		l_len += 2;
		foreach(IMessage item in lstServerLevelScoreRanking)
		{
			l_len += Translator.Serializer.GetMessageLength(item);
		}
		
		return l_len;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		
		Translator.Serializer.SaveInt(stream, resultCode);
		
		Translator.Serializer.SaveInt(stream, levelId);
		
		Translator.Serializer.SaveInt(stream, score);
		
		Translator.Serializer.SaveByte(stream, prevMedal);
		
		Translator.Serializer.SaveByte(stream, medal);
		
		Translator.Serializer.SaveBoolean(stream, isComplete);
		
		Translator.Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
		
		Translator.Serializer.SaveInt(stream, rewardType);
		
		Translator.Serializer.SaveInt(stream, rewardAmount);
		
		// The count is cast to Int16, so only lists of up to 32767 entries round-trip. The cast
		// value is then put in network byte order.
		stream.Write(IPAddress.HostToNetworkOrder((Int16)lstFriendLevelScoreRanking.Count));
		foreach(IMessage item in lstFriendLevelScoreRanking)
		{
			Translator.Serializer.SaveMessage(stream, item);
		}
		
		stream.Write(IPAddress.HostToNetworkOrder((Int16)lstServerLevelScoreRanking.Count));
		foreach(IMessage item in lstServerLevelScoreRanking)
		{
			Translator.Serializer.SaveMessage(stream, item);
		}
	}
	
	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int l_nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (l_nMsgID != nMsgID)
			{
				throw new RENVIVIAException("RES_V200_BonusLevelResult.Load() - Invalid message identifier");
			}
		}
		
		resultCode = Translator.Serializer.LoadInt(stream);
		
		levelId = Translator.Serializer.LoadInt(stream);
		
		score = Translator.Serializer.LoadInt(stream);
		
		prevMedal = Translator.Serializer.LoadByte(stream);
		
		medal = Translator.Serializer.LoadByte(stream);
		
		isComplete = Translator.Serializer.LoadBoolean(stream);
		
		isItemConsumeOnLevelStart = Translator.Serializer.LoadBoolean(stream);
		
		rewardType = Translator.Serializer.LoadInt(stream);
		
		rewardAmount = Translator.Serializer.LoadInt(stream);
		
		// Clearing first keeps a reused instance from holding entries from an earlier Load.
		lstFriendLevelScoreRanking.Clear();
		// The count is read as a signed 16-bit value. A negative count means the loop never runs
		// and the list stays empty.
		int lstFriendLevelScoreRanking_ItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt16());
		// Logs each count as it is read, before the entries that follow are parsed.
		Logger.Log("lstFriendLevelScoreRanking_ItemCount" + lstFriendLevelScoreRanking_ItemCount);
		for (int i = 0; i < lstFriendLevelScoreRanking_ItemCount; ++i)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO item = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Translator.Serializer.LoadMessage(stream, item);
			lstFriendLevelScoreRanking.Add(item);
		}
		
		// The server list is read only after all friend entries, because its count directly
		// follows them on the wire.
		lstServerLevelScoreRanking.Clear();
		int lstServerLevelScoreRanking_ItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt16());
		Logger.Log("lstServerLevelScoreRanking_ItemCount" + lstServerLevelScoreRanking_ItemCount);
		for (int i = 0; i < lstServerLevelScoreRanking_ItemCount; ++i)
		{
			// Each entry gets its own new object, the same way as in the friend list above.
			FRIEND_LEVEL_SCORE_RANKINGINFO item = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Translator.Serializer.LoadMessage(stream, item);
			lstServerLevelScoreRanking.Add(item);
		}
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
