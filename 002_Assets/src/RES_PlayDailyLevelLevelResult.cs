/*
 * A response with a result code, level id, score, completion flag and two
 * FRIEND_LEVEL_SCORE_RANKINGINFO ranking lists, each preceded by a count byte. GetLength, Save and
 * Load walk these in one shared sequence. Each ranking entry is sized, written and read through
 * Serializer's nested-message helpers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.IO;
using RENVIVIA.Translator;
using RENVIVIA;

public sealed class RES_PlayDailyLevelLevelResult : RENVIVIA.IMessage
{
	public const int nMsgID = 10911;
	bool bSubMessageFlag;
	public int resultCode;
	public int levelId;
	public int score;
	public byte medal;
	public bool isComplete;
	/// <summary>
	/// These count bytes are written as they are, apart from the lists, so before Save they must
	/// equal the list counts. A byte caps each list at 255 entries.
	/// </summary>
	public byte lstFriendLevelScoreRankingCount;
	public byte levelScoreRankingCount;
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> levelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();

	public RES_PlayDailyLevelLevelResult()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLen = 0;
		if (!bSubMessageFlag)
		{
			nLen += Serializer.GetIntLength(nMsgID);
		}

		nLen += Serializer.GetIntLength(resultCode);
		nLen += Serializer.GetIntLength(levelId);
		nLen += Serializer.GetIntLength(score);
		nLen += Serializer.GetBooleanLength(isComplete);
		nLen += Serializer.GetByteLength(lstFriendLevelScoreRankingCount);
		foreach (FRIEND_LEVEL_SCORE_RANKINGINFO val in lstFriendLevelScoreRanking)
		{
			// Each entry's size comes from Serializer.GetMessageLength. For example, with the flag
			// clear, two friend entries and no level entries, the total is the identifier, three
			// ints, one bool, two count bytes and two entry lengths.
			nLen += Serializer.GetMessageLength(val);
		}
		nLen += Serializer.GetByteLength(levelScoreRankingCount);
		foreach (FRIEND_LEVEL_SCORE_RANKINGINFO val in levelScoreRanking)
		{
			nLen += Serializer.GetMessageLength(val);
		}

		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, resultCode);
		Serializer.SaveInt(stream, levelId);
		Serializer.SaveInt(stream, score);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveByte(stream, lstFriendLevelScoreRankingCount);
		foreach (FRIEND_LEVEL_SCORE_RANKINGINFO val in lstFriendLevelScoreRanking)
		{
			Serializer.SaveMessage(stream, val);
		}
		Serializer.SaveByte(stream, levelScoreRankingCount);
		foreach (FRIEND_LEVEL_SCORE_RANKINGINFO val in levelScoreRanking)
		{
			Serializer.SaveMessage(stream, val);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RES_PlayDailyLevelLevelResult.Load() - Invalid message identifier");
			}
		}
		resultCode = Serializer.LoadInt(stream);
		levelId = Serializer.LoadInt(stream);
		score = Serializer.LoadInt(stream);
		isComplete = Serializer.LoadBoolean(stream);
		// The list is cleared and the count field overwritten with the byte read, so after Load
		// the count and list agree.
		lstFriendLevelScoreRanking.Clear();
		lstFriendLevelScoreRankingCount = Serializer.LoadByte(stream);
		for (int i = 0; i < lstFriendLevelScoreRankingCount; i++)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO item = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Serializer.LoadMessage(stream, item);
			lstFriendLevelScoreRanking.Add(item);
		}
		// The second list follows the first list's last entry directly, so every nested load must
		// consume exactly its own bytes.
		levelScoreRanking.Clear();
		levelScoreRankingCount = Serializer.LoadByte(stream);
		for (int i = 0; i < levelScoreRankingCount; i++)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO item = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Serializer.LoadMessage(stream, item);
			levelScoreRanking.Add(item);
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
