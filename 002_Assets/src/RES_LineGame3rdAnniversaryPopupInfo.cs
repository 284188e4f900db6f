/*
 * Carries a promotion window: two long dates, a count-prefixed list of COMMON_PROMOTION_ACHIVEMENT
 * entries and a nested RES_V170_WakeUpFriendsEventInfo. Save, Load and GetLength handle these in
 * the same order after the optional ID header. The list count is a 4-byte big-endian int written
 * straight to the stream rather than through Serializer.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

		
public sealed class RES_LineGame3rdAnniversaryPopupInfo : IMessage
{
	public const int nMsgID = 134716314;

	private bool bSubMessageFlag;

	public long beginDate;

	public long endDate;

	public List<COMMON_PROMOTION_ACHIVEMENT> inviteProgress = new List<COMMON_PROMOTION_ACHIVEMENT>();

	public RES_V170_WakeUpFriendsEventInfo wakeUpProgress = new RES_V170_WakeUpFriendsEventInfo();

	public RES_LineGame3rdAnniversaryPopupInfo() 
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
		
		length += Serializer.GetLongLength(beginDate);
		length += Serializer.GetLongLength(endDate);
		// This 4 covers the raw int count that Save writes. With two entries, the list part is 4
		// plus both entries' message lengths.
		length += 4;  // sets length;
		foreach (IMessage item in inviteProgress)
		{
			length += Serializer.GetMessageLength(item);
		}
		length += Serializer.GetMessageLength(wakeUpProgress);
		return length;
	}
	
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
			stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));

		Serializer.SaveLong(stream, beginDate);
		Serializer.SaveLong(stream, endDate);
		// The count precedes the entries so that Load knows how many to read.
		stream.Write((int)IPAddress.HostToNetworkOrder(inviteProgress.Count));
		foreach (IMessage item in inviteProgress)
		{
			Serializer.SaveMessage(stream, item);
		}
		Serializer.SaveMessage(stream, wakeUpProgress);
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMessageID = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != nMessageID)
				throw new RENVIVIAException("RES_LineGame3rdAnniversaryPopupInfo.Load() - Invalid message identifier");
		}

		beginDate = Serializer.LoadLong(stream);
		endDate = Serializer.LoadLong(stream);
		inviteProgress.Clear();
		// A count of zero or below runs no iterations, which leaves the list empty after the
		// Clear.
		int inviteProgressLength = (int)IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int inviteProgressIndex = 0; inviteProgressIndex < inviteProgressLength; inviteProgressIndex++)
		{
			// Each entry gets its own new object, which LoadMessage fills before it is appended.
			COMMON_PROMOTION_ACHIVEMENT element = new COMMON_PROMOTION_ACHIVEMENT();
			Serializer.LoadMessage(stream, element);
			inviteProgress.Add(element);
		}
		// wakeUpProgress is loaded in place into the instance created at construction.
		Serializer.LoadMessage(stream, wakeUpProgress);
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
