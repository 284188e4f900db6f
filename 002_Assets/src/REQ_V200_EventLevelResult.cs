/*
 * Sends the outcome of an event level. After the optional ID header come level, completion, medal,
 * score and the item-consume flag. The equipped item list follows only when that flag is false,
 * and the nested in-game stat message comes last. Load reads the same fields in the same order,
 * and GetLength sums them the same way. A field added to one of the three methods must go in the
 * same place in the other two.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class REQ_V200_EventLevelResult : IMessage
{
	public const int nMsgID = 27618618;

	private bool bSubMessageFlag;

	public short levelId;

	public bool isComplete;

	public byte medal;

	public int score;

	public bool isItemConsumeOnLevelStart;

	public List<CommonRewardType> equippedItemIdList = new List<CommonRewardType>();

	public RENVIVIAInGameStat inGameStat = new RENVIVIAInGameStat();

	public REQ_V200_EventLevelResult() 
	{ 
		this.bSubMessageFlag = false; 
	}
	
	public override int GetID()
    {
		return nMsgID; 
    }

    public override int GetLength()
	{
		int length = 0;

		if (!this.bSubMessageFlag)
			length += Serializer.GetIntLength(nMsgID);
		
		length += Serializer.GetShortLength(levelId);
		length += Serializer.GetBooleanLength(isComplete);
		length += Serializer.GetByteLength(medal);
		length += Serializer.GetIntLength(score);
		length += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);

		// The count byte and the item shorts exist only when isItemConsumeOnLevelStart is false.
		// With three items this adds 1 plus three short lengths.
		if (!this.isItemConsumeOnLevelStart)
		{
			length += 1; // length of equippedItemIdList;
			foreach (CommonRewardType element in this.equippedItemIdList)
		    {
				length += Serializer.GetShortLength((short)element);
			}
		}
		length += Serializer.GetMessageLength(inGameStat);

		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveShort(stream, levelId);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveByte(stream, medal);
		Serializer.SaveInt(stream, score);
		Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);

		// Load makes the same decision from the flag it has just read, so the flag must be written
		// before the list.
		if (!this.isItemConsumeOnLevelStart)
		{
			// The count goes out as one unsigned byte, matching the 1 added in GetLength and the
			// ReadByte in Load.
			stream.Write((byte)equippedItemIdList.Count);
			foreach (CommonRewardType element in this.equippedItemIdList)
			{
				// Each item is cast to short for the wire, and Load casts it back to
				// CommonRewardType.
				Serializer.SaveShort(stream, (short)element);
			}
		}
		Serializer.SaveMessage(stream, this.inGameStat);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("REQ_V200_EventLevelResult.Load() - Invalid message identifier");
		}

		levelId = Serializer.LoadShort(stream);
		isComplete = Serializer.LoadBoolean(stream);
		medal = Serializer.LoadByte(stream);
		score = Serializer.LoadInt(stream);
		isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);

		if (!this.isItemConsumeOnLevelStart)
		{
			equippedItemIdList.Clear();
			// ReadByte yields 0 to 255 here. A count of 0 leaves the list empty after the Clear
			// above.
			int equippedItemIdListLength = stream.ReadByte();
			CommonRewardType equippedItemIdElement;
			for (int equippedItemIdListIndex=0; equippedItemIdListIndex < equippedItemIdListLength; equippedItemIdListIndex++)
			{
				equippedItemIdElement = (CommonRewardType)Serializer.LoadShort(stream);
				equippedItemIdList.Add(equippedItemIdElement);
			}
		}
		// The nested stat is read into the inGameStat instance created with the object, not into a
		// new one.
		Serializer.LoadMessage(stream, this.inGameStat);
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
