/*
 * Serializes a later play-level result request carrying a user number, a transaction id, level,
 * completion, score, medal, a bonus coin count, an item-consumption flag, an equipped item list
 * that is always present, and a nested in-game stat. The wire order is set by Save and mirrored by
 * GetLength and Load, and it differs from the declaration order: bonusCoinGather follows medal,
 * and the flag comes before the list. Unlike REQ_V200_PlayLevelResult, the list count is a
 * four-byte big-endian int and is written whether or not the flag is set. The sub-message flag
 * drops the ID header in all three methods.
 */
#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0649
#pragma warning disable 0693

public sealed class REQ_V250_PlayLevelResult : RENVIVIA.IMessage
{
	public const int nMsgID = 241792682;
	private bool bSubMessageFlag;

	public long userNo;
	public long txId;
	public uint levelId;
	public bool isComplete;
	public uint score;
	public uint medal;
	/// <summary>
	/// Item ids travel as plain ushort values, with no enum cast.
	/// </summary>
	public System.Collections.Generic.List<ushort> equippedItemIdList = new System.Collections.Generic.List<ushort>();
	public RENVIVIAInGameStat inGameStat = new RENVIVIAInGameStat();
	/// <summary>
	/// It is declared after the list but serialized before it; the methods, not this declaration
	/// order, define the layout.
	/// </summary>
	public bool isItemConsumeOnLevelStart;
	public uint bonusCoinGather;

	public REQ_V250_PlayLevelResult() 
	{ 
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{ 
		return REQ_V250_PlayLevelResult.nMsgID; 
	}

	public override int GetLength() 
	{
		int length = 0;
		if(!this.bSubMessageFlag)
			length += RENVIVIA.Translator.Serializer.GetIntLength(REQ_V250_PlayLevelResult.nMsgID);

		length += RENVIVIA.Translator.Serializer.GetLongLength(this.userNo);
		length += RENVIVIA.Translator.Serializer.GetLongLength(this.txId);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.levelId);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isComplete);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.score);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.medal);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.bonusCoinGather);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isItemConsumeOnLevelStart);
		// These are four bytes for the int count written in Save, so an empty list still costs
		// four bytes.
		length += 4; // List Container Size
		foreach(ushort item in this.equippedItemIdList)
			length += RENVIVIA.Translator.Serializer.GetUShortLength(item);

		length += RENVIVIA.Translator.Serializer.GetMessageLength(this.inGameStat);
		return length;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_V250_PlayLevelResult.nMsgID));

		RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.txId);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.levelId);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isComplete);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.score);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.medal);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.bonusCoinGather);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isItemConsumeOnLevelStart);
		// HostToNetworkOrder makes the count big-endian, which matches the NetworkToHostOrder
		// conversion in Load.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.equippedItemIdList.Count));
		foreach(ushort item in this.equippedItemIdList)
		{
			RENVIVIA.Translator.Serializer.SaveUShort(stream, item);
		}

		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.inGameStat);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != REQ_V250_PlayLevelResult.nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_V250_PlayLevelResult.Load() - Invalid message identifier");

		}

		// Fields must be read in exactly the order Save wrote them. Reading bonusCoinGather in its
		// declaration position would shift every later value.
		this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.txId = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.levelId = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.isComplete = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.score = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.medal = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.bonusCoinGather = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.isItemConsumeOnLevelStart = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		// The list is cleared first so that loading into a reused instance replaces its entries
		// instead of appending to them.
		this.equippedItemIdList.Clear();
		int iEquippedItemIdListCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < iEquippedItemIdListCount; i++)
		{
			ushort val = RENVIVIA.Translator.Serializer.LoadUShort(stream);
			this.equippedItemIdList.Add(val);
		}
		// The nested stat is read last, into the instance created with the object.
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.inGameStat);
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
