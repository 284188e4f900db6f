/*
 * Serializes a play-level result response in another layout: result code, level, completion,
 * score, medal, the previous rank and score, friend and server ranking lists of nested messages,
 * and a trailing item-consumption flag. Unlike RES_V130_PlayLevelResult, each ranking list starts
 * with a two-byte big-endian count instead of a four-byte one, so GetLength adds 2 per list.
 * GetLength, Save and Load must keep this field order in step, and the sub-message flag leaves out
 * the ID header in all three methods.
 */
#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0649
#pragma warning disable 0693

public sealed class RES_V200_PlayLevelResult : RENVIVIA.IMessage
{
	public const int nMsgID = 213420794;
	private bool bSubMessageFlag;

	public int resultCode;
	public uint levelId;
	public bool isComplete;
	public uint score;
	public byte medal;
	/// <summary>
	/// Stored as a signed int and saved with SaveInt. It sits between medal and the ranking lists
	/// on the wire.
	/// </summary>
	public int lastRank;
	public int lastScore;
	public System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking = new System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public bool isItemConsumeOnLevelStart;

	public RES_V200_PlayLevelResult() 
	{ 
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{ 
		return RES_V200_PlayLevelResult.nMsgID; 
	}

	public override int GetLength() 
	{
		int length = 0;
		if(!this.bSubMessageFlag)
			length += RENVIVIA.Translator.Serializer.GetIntLength(RES_V200_PlayLevelResult.nMsgID);

		length += RENVIVIA.Translator.Serializer.GetIntLength(this.resultCode);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.levelId);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isComplete);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.score);
		length += RENVIVIA.Translator.Serializer.GetByteLength(this.medal);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.lastRank);
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.lastScore);
		// These are two bytes for the short count written in Save. Three friend entries add 2 plus
		// the three message lengths.
		length += 2; // Message Container Size
		foreach(RENVIVIA.IMessage item in this.lstFriendLevelScoreRanking)
			length += RENVIVIA.Translator.Serializer.GetMessageLength(item);

		length += 2; // Message Container Size
		foreach(RENVIVIA.IMessage item in this.lstServerLevelScoreRanking)
			length += RENVIVIA.Translator.Serializer.GetMessageLength(item);

		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isItemConsumeOnLevelStart);
		return length;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V200_PlayLevelResult.nMsgID));

		RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.levelId);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isComplete);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.score);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.medal);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.lastRank);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.lastScore);
		// The count is cast to short, so a list must hold at most 32767 entries to read back as
		// the same positive count.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder((short)this.lstFriendLevelScoreRanking.Count));
		foreach(RENVIVIA.IMessage item in this.lstFriendLevelScoreRanking)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, item);
		}

		stream.Write(System.Net.IPAddress.HostToNetworkOrder((short)this.lstServerLevelScoreRanking.Count));
		foreach(RENVIVIA.IMessage item in this.lstServerLevelScoreRanking)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, item);
		}

		// Written after both lists, so Load must read it last.
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isItemConsumeOnLevelStart);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != RES_V200_PlayLevelResult.nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_V200_PlayLevelResult.Load() - Invalid message identifier");

		}

		this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.levelId = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.isComplete = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.score = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.medal = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.lastRank = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.lastScore = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.lstFriendLevelScoreRanking.Clear();
		// ReadInt16 reads the two-byte count. NetworkToHostOrder converts it from big-endian, and
		// the short then widens to int for the loop bound.
		int iLstFriendLevelScoreRankingCount = System.Net.IPAddress.NetworkToHostOrder((short)stream.ReadInt16());
		for(int i = 0; i < iLstFriendLevelScoreRankingCount; i++)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO instance = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, instance);
			this.lstFriendLevelScoreRanking.Add(instance);
		}
		// Each list is cleared before filling, so a reused instance ends up with exactly the
		// entries from the stream.
		this.lstServerLevelScoreRanking.Clear();
		int iLstServerLevelScoreRankingCount = System.Net.IPAddress.NetworkToHostOrder((short)stream.ReadInt16());
		for(int i = 0; i < iLstServerLevelScoreRankingCount; i++)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO instance = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, instance);
			this.lstServerLevelScoreRanking.Add(instance);
		}
		// The flag is read last to match Save. Reading it before the lists would misplace every
		// byte after the counts.
		this.isItemConsumeOnLevelStart = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
