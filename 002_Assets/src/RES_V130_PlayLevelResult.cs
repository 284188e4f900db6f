/*
 * Serializes a play-level result response: an error code, stage and level numbers, score and
 * medal, several flags, two ranking lists, nested ranking, overtaking and reward messages, heart
 * and timer values, and a dictionary of purchasable goods keyed by ushort. Each list and the
 * dictionary start with a four-byte big-endian count, and every element is a nested message.
 * GetLength, Save and Load follow one fixed field order, so they must change together. Load clears
 * each collection before filling it, so an instance can be reused. The sub-message flag leaves out
 * the leading ID in all three methods.
 */
#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0649
#pragma warning disable 0693

public sealed class RES_V130_PlayLevelResult : RENVIVIA.IMessage
{
	public const int nMsgID = 86173994;
	private bool bSubMessageFlag;

	public int nErrCode;
	public ushort nPlayStage;
	public ushort nPlayLevel;
	public uint nScore;
	public byte nMedal;
	public bool isComplete;
	public bool doRestart;
	public bool isLevelSkip;
	/// <summary>
	/// The friend and server rankings share an element type and the same count-plus-messages
	/// layout; on the wire they differ only in position.
	/// </summary>
	public System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking = new System.Collections.Generic.List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public bool isRankingChange;
	/// <summary>
	/// These nested messages are created with the object, so the Save and Load calls below always
	/// have an instance to work on.
	/// </summary>
	public LEVE_PLAY_RANKING oPlayRanking = new LEVE_PLAY_RANKING();
	public bool isLevelOvertaking;
	public LEVEL_FRIENDS_OVERTAKING oLevelOvertaking = new LEVEL_FRIENDS_OVERTAKING();
	public RANKING_SHARE_REWARD oRankingRewardInfo = new RANKING_SHARE_REWARD();
	public bool isLastLevel;
	public bool isPerfectStage;
	public ushort nHeart;
	public ushort nRemainSec;
	public bool isChargeHeartAndItem;
	/// <summary>
	/// It is serialized as a count, then a key followed by its value message for each entry. The
	/// dictionary's enumeration order sets the order of entries on the wire.
	/// </summary>
	public System.Collections.Generic.Dictionary<ushort, GAMEGOODS_V120> purchasableGoods = new System.Collections.Generic.Dictionary<ushort, GAMEGOODS_V120>();

	public RES_V130_PlayLevelResult() 
	{ 
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{ 
		return RES_V130_PlayLevelResult.nMsgID; 
	}

	public override int GetLength() 
	{
		int length = 0;
		if(!this.bSubMessageFlag)
			length += RENVIVIA.Translator.Serializer.GetIntLength(RES_V130_PlayLevelResult.nMsgID);

		// The error code is the first field after the optional ID, and the rest of the payload
		// follows it in a fixed order.
		length += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrCode);
		length += RENVIVIA.Translator.Serializer.GetUShortLength(this.nPlayStage);
		length += RENVIVIA.Translator.Serializer.GetUShortLength(this.nPlayLevel);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.nScore);
		length += RENVIVIA.Translator.Serializer.GetByteLength(this.nMedal);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isComplete);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.doRestart);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isLevelSkip);
		// These are four bytes for the int count written by Save. With two friend entries, this
		// adds 4 plus the message length of each entry.
		length += 4; // Message Container Size
		foreach(RENVIVIA.IMessage item in this.lstFriendLevelScoreRanking)
			length += RENVIVIA.Translator.Serializer.GetMessageLength(item);

		length += 4; // Message Container Size
		foreach(RENVIVIA.IMessage item in this.lstServerLevelScoreRanking)
			length += RENVIVIA.Translator.Serializer.GetMessageLength(item);

		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isRankingChange);
		length += RENVIVIA.Translator.Serializer.GetMessageLength(this.oPlayRanking);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isLevelOvertaking);
		length += RENVIVIA.Translator.Serializer.GetMessageLength(this.oLevelOvertaking);
		length += RENVIVIA.Translator.Serializer.GetMessageLength(this.oRankingRewardInfo);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isLastLevel);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isPerfectStage);
		length += RENVIVIA.Translator.Serializer.GetUShortLength(this.nHeart);
		length += RENVIVIA.Translator.Serializer.GetUShortLength(this.nRemainSec);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isChargeHeartAndItem);
		// These are four bytes for the entry count. Each entry then adds the length of its ushort
		// key and the length of its goods message.
		length += 4; // Dictionary Container Size
		foreach(System.Collections.Generic.KeyValuePair<ushort, GAMEGOODS_V120> item in this.purchasableGoods)
		{
			length += RENVIVIA.Translator.Serializer.GetUShortLength(item.Key);
			length += RENVIVIA.Translator.Serializer.GetMessageLength(item.Value);
		}

		return length;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V130_PlayLevelResult.nMsgID));

		RENVIVIA.Translator.Serializer.SaveInt(stream, this.nErrCode);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nPlayStage);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nPlayLevel);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nScore);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.nMedal);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isComplete);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.doRestart);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isLevelSkip);
		// The count goes before the elements so Load knows how many messages to read. It is
		// big-endian to match NetworkToHostOrder in Load.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.lstFriendLevelScoreRanking.Count));
		foreach(RENVIVIA.IMessage item in this.lstFriendLevelScoreRanking)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, item);
		}

		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.lstServerLevelScoreRanking.Count));
		foreach(RENVIVIA.IMessage item in this.lstServerLevelScoreRanking)
		{
			RENVIVIA.Translator.Serializer.SaveMessage(stream, item);
		}

		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isRankingChange);
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.oPlayRanking);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isLevelOvertaking);
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.oLevelOvertaking);
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.oRankingRewardInfo);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isLastLevel);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isPerfectStage);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nHeart);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nRemainSec);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isChargeHeartAndItem);
		// This uses the same count-then-entries layout as the lists, with each key saved just
		// before its value.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.purchasableGoods.Count));
		foreach(System.Collections.Generic.KeyValuePair<ushort, GAMEGOODS_V120> item in this.purchasableGoods)
		{
			RENVIVIA.Translator.Serializer.SaveUShort(stream, item.Key);
			RENVIVIA.Translator.Serializer.SaveMessage(stream, item.Value);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			// The ID is read only when the flag is false, mirroring Save. An ID from another
			// message type throws before any field is assigned.
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != RES_V130_PlayLevelResult.nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_V130_PlayLevelResult.Load() - Invalid message identifier");

		}

		this.nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.nPlayStage = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		this.nPlayLevel = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		this.nScore = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.nMedal = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.isComplete = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.doRestart = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.isLevelSkip = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		// Clearing first leaves the list holding exactly the entries from this stream. Each
		// element is a new instance filled as a nested message.
		this.lstFriendLevelScoreRanking.Clear();
		int iLstFriendLevelScoreRankingCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < iLstFriendLevelScoreRankingCount; i++)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO instance = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, instance);
			this.lstFriendLevelScoreRanking.Add(instance);
		}
		this.lstServerLevelScoreRanking.Clear();
		int iLstServerLevelScoreRankingCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < iLstServerLevelScoreRankingCount; i++)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO instance = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, instance);
			this.lstServerLevelScoreRanking.Add(instance);
		}
		this.isRankingChange = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		// Nested messages are loaded into the existing field instances, not replaced with new
		// objects.
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.oPlayRanking);
		this.isLevelOvertaking = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.oLevelOvertaking);
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.oRankingRewardInfo);
		this.isLastLevel = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.isPerfectStage = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.nHeart = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		this.nRemainSec = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		this.isChargeHeartAndItem = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		// Dictionary.Add throws if the stream carries the same key twice. A stream written by Save
		// from a dictionary has unique keys.
		this.purchasableGoods.Clear();
		int iPurchasableGoodsCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < iPurchasableGoodsCount; i++)
		{
			// The key is read before its value, matching the order Save uses for each entry.
			ushort key = RENVIVIA.Translator.Serializer.LoadUShort(stream);
			GAMEGOODS_V120 val = new GAMEGOODS_V120();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, val);
			this.purchasableGoods.Add(key, val);
		}
	}

	/// <summary>
	/// Must be set to the same value on the sending and receiving instances, because it decides
	/// whether the ID header is present.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
