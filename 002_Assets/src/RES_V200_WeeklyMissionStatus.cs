/*
 * Returns the weekly mission state: an end time as a ulong, a count-prefixed list of
 * RENVIVIAMissionInstance entries, and a reward type and amount. The wire order is end time,
 * count, entries, reward type, reward amount. GetLength, Save and Load all follow that order after
 * the optional ID header, even though the fields are declared in a different order.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class RES_V200_WeeklyMissionStatus : IMessage
{
	public const int nMsgID = 137064106;

	private bool bSubMessageFlag;

	public List<RENVIVIAMissionInstance> missionList = new List<RENVIVIAMissionInstance>();

	public ulong endTimeMills;

	public CommonRewardType rewardTypeId;

	public uint rewardAmount;

	public RES_V200_WeeklyMissionStatus() 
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
		
		length += Serializer.GetULongLength(endTimeMills);
		// This 4 covers the big-endian int count Save writes. With three missions, the list part
		// is 4 plus their three message lengths.
		length += 4;  // sets length;
		foreach (IMessage item in missionList)
		{
			length += Serializer.GetMessageLength(item);
		}
		length += Serializer.GetUIntLength((uint)rewardTypeId);
		length += Serializer.GetUIntLength(rewardAmount);
		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveULong(stream, endTimeMills);
		// The count is written raw in network order, outside Serializer, and Load undoes it the
		// same way.
		stream.Write((int)IPAddress.HostToNetworkOrder(missionList.Count));
		foreach (IMessage item in missionList)
		{
			Serializer.SaveMessage(stream, item);
		}
		Serializer.SaveUInt(stream, (uint)rewardTypeId);
		Serializer.SaveUInt(stream, rewardAmount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("RES_V200_WeeklyMissionStatus.Load() - Invalid message identifier");
		}

		endTimeMills = Serializer.LoadULong(stream);
		missionList.Clear();
		// A count of zero or below yields an empty list after the Clear.
		int missionListLength = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int missionListIndex = 0; missionListIndex < missionListLength; missionListIndex++)
		{
			// A fresh instance is created for each entry, filled by LoadMessage and then appended.
			RENVIVIAMissionInstance element = new RENVIVIAMissionInstance();
			Serializer.LoadMessage(stream, element);
			missionList.Add(element);
		}
		// The uint is cast straight to the enum, without checking that it names a member.
		rewardTypeId = ((CommonRewardType)(Serializer.LoadUInt(stream)));
		rewardAmount = Serializer.LoadUInt(stream);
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
