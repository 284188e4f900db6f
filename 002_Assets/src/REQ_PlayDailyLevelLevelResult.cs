/*
 * A request reporting a played level: identifier, level id, completion flag, score, medal byte,
 * and a flag that decides whether an equipped-item list follows. GetLength, Save and Load walk the
 * same fields in the same order. All three include the list section only when
 * isItemConsumeOnLevelStart is false.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.IO;
using RENVIVIA.Translator;

public sealed class REQ_PlayDailyLevelLevelResult : RENVIVIA.IMessage
{
	public const int nMsgID = 10910;
	bool bSubMessageFlag;
	public int levelId;
	public bool isComplete;
	public int score;
	public byte medal;
	public bool isItemConsumeOnLevelStart;
	/// <summary>
	/// This is written as the list's count separately from equippedItemIdList, so it must equal
	/// equippedItemIdList.Count before Save. A byte caps the list at 255 entries.
	/// </summary>
	public byte equippedItemIdListCount;
	public List<CommonRewardType> equippedItemIdList = new List<CommonRewardType>();

	public REQ_PlayDailyLevelLevelResult()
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

		nLen += Serializer.GetIntLength(levelId);
		nLen += Serializer.GetBooleanLength(isComplete);
		nLen += Serializer.GetIntLength(score);
		nLen += Serializer.GetByteLength(medal);
		nLen += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
		// The count byte and entries exist only when the boolean just counted is false. For
		// example, false with two items adds one count byte plus two short lengths.
		if (!isItemConsumeOnLevelStart)
		{
			nLen += Serializer.GetByteLength(equippedItemIdListCount);
			foreach (CommonRewardType val in equippedItemIdList)
			{
				// Each entry travels as a short, so CommonRewardType values must fit in 16 bits.
				nLen += Serializer.GetShortLength((short)val);
			}
		}
		return nLen;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}

		Serializer.SaveInt(stream, levelId);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveInt(stream, score);
		Serializer.SaveByte(stream, medal);
		Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
		if (!isItemConsumeOnLevelStart)
		{
			Serializer.SaveByte(stream, equippedItemIdListCount);
			foreach (CommonRewardType val in equippedItemIdList)
			{
				Serializer.SaveShort(stream, (short)val);
			}
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nID != nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("REQ_PlayDailyLevelLevelResult.Load() - Invalid message identifier");
			}
		}
		levelId = Serializer.LoadInt(stream);
		isComplete = Serializer.LoadBoolean(stream);
		score = Serializer.LoadInt(stream);
		medal = Serializer.LoadByte(stream);
		isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
		if (!isItemConsumeOnLevelStart)
		{
			// Clearing first stops entries from an earlier Load from piling up when the object is
			// reused. When the flag is true, the list keeps whatever it held before.
			equippedItemIdList.Clear();
			equippedItemIdListCount = Serializer.LoadByte(stream);
			for (int i = 0; i < equippedItemIdListCount; i++)
			{
				CommonRewardType item = (CommonRewardType)Serializer.LoadShort(stream);
				equippedItemIdList.Add(item);
			}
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
