/*
 * Serializes a play-level result request to and from a binary stream: level, completion flag,
 * score, medal, an item-consumption flag, an optional equipped item list and a nested in-game stat
 * message. GetLength, Save and Load walk the same fields in the same order, so adding, removing or
 * moving a field means changing all three together. When the sub-message flag is set, the leading
 * message ID is left out of all three methods, so the writer and the reader must agree on that
 * flag.
 */
#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0649
#pragma warning disable 0693

public sealed class REQ_V200_PlayLevelResult : RENVIVIA.IMessage
{
	public const int nMsgID = 3481306;
	/// <summary>
	/// False by default, so a standalone message carries its ID header; SetSubMessageFlag changes
	/// it.
	/// </summary>
	private bool bSubMessageFlag;

	public uint levelId;
	public bool isComplete;
	public uint score;
	public byte medal;
	public bool isItemConsumeOnLevelStart;
	public System.Collections.Generic.List<CommonRewardType> equippedItemIdList = new System.Collections.Generic.List<CommonRewardType>();
	public RENVIVIAInGameStat inGameStat = new RENVIVIAInGameStat();

	public REQ_V200_PlayLevelResult() 
	{ 
		this.bSubMessageFlag = false;
	}

	public override int GetID() 
	{ 
		return REQ_V200_PlayLevelResult.nMsgID; 
	}

	public override int GetLength() 
	{
		int length = 0;
		if(!this.bSubMessageFlag)
			length += RENVIVIA.Translator.Serializer.GetIntLength(REQ_V200_PlayLevelResult.nMsgID);

		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.levelId);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isComplete);
		length += RENVIVIA.Translator.Serializer.GetUIntLength(this.score);
		length += RENVIVIA.Translator.Serializer.GetByteLength(this.medal);
		length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isItemConsumeOnLevelStart);
		// The list is on the wire only when items are not consumed at level start. Save and Load
		// test the same flag, and the flag is read before this point, so the reader knows whether
		// to expect the list.
		if(this.isItemConsumeOnLevelStart == false)
		{
			// This is one byte for the count, matching the byte written in Save. A list of three
			// items adds 1 plus three short lengths.
			length += 1; // List Container Size
			foreach(CommonRewardType item in this.equippedItemIdList)
				length += RENVIVIA.Translator.Serializer.GetShortLength((short)item);

		}
		length += RENVIVIA.Translator.Serializer.GetMessageLength(this.inGameStat);
		return length;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_V200_PlayLevelResult.nMsgID));

		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.levelId);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isComplete);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.score);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.medal);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isItemConsumeOnLevelStart);
		if(this.isItemConsumeOnLevelStart == false)
		{
			// The count is cast to byte, so it must stay within 0 to 255 for Load to read back the
			// same number of entries.
			stream.Write((byte)this.equippedItemIdList.Count);
			foreach(CommonRewardType item in this.equippedItemIdList)
			{
				RENVIVIA.Translator.Serializer.SaveShort(stream, (short)item);
			}

		}
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.inGameStat);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			// Save writes the ID big-endian through HostToNetworkOrder, so it is converted back
			// before the comparison.
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(nMsgID != REQ_V200_PlayLevelResult.nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_V200_PlayLevelResult.Load() - Invalid message identifier");

		}

		this.levelId = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.isComplete = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.score = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.medal = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.isItemConsumeOnLevelStart = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		if(this.isItemConsumeOnLevelStart == false)
		{
			// When the flag is true, this block is skipped and the list keeps whatever it held
			// before Load.
			this.equippedItemIdList.Clear();
			int iEquippedItemIdListCount = stream.ReadByte();
			for(int i = 0; i < iEquippedItemIdListCount; i++)
			{
				CommonRewardType val = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadShort(stream);
				this.equippedItemIdList.Add(val);
			}

		}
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
