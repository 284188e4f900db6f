/*
 * Transfers a list of friend strings, written as a four-byte big-endian count followed by each
 * string in UTF-8 through the serializer. GetLength counts 4 bytes for the count and adds each
 * string's encoded length, mirroring Save. Load clears the list before refilling it from the
 * stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class LEVEL_FRIENDS_OVERTAKING
  : IMessage
{
	public const int nMsgID = 219793770;

	private bool bSubMessageFlag;
	public List<string> friendMidList = new List<string>();

	public LEVEL_FRIENDS_OVERTAKING()
		: base()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nBodyLength = 0;

		if (!bSubMessageFlag)
			nBodyLength += Translator.Serializer.GetIntLength(nMsgID);

		// This matches the four-byte Int32 that Save writes for the list count.
		nBodyLength += 4; // for Count
		foreach(var listItem in friendMidList)
			nBodyLength += Translator.Serializer.GetStringLength(listItem, "utf-8");

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(LEVEL_FRIENDS_OVERTAKING.nMsgID));

		// A count of 3 is written as the bytes 00 00 00 03. Load reverses this with
		// NetworkToHostOrder, so both sides must keep the same conversion.
		stream.Write(IPAddress.HostToNetworkOrder(friendMidList.Count));
		foreach(var listItem in friendMidList)
			Translator.Serializer.SaveString(stream, listItem, "utf-8");
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != LEVEL_FRIENDS_OVERTAKING.nMsgID)
				throw new RENVIVIAException("LEVEL_FRIENDS_OVERTAKING.Load() - Invalid message identifier");
		}

		// Clearing first stops a reused instance from keeping strings from an earlier load.
		friendMidList.Clear();
		Int32 nFriendMidListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A negative count from the stream skips the loop and leaves the list empty.
		for (Int32 i = 0; i < nFriendMidListCount; ++i)
		{
			string listItem = Translator.Serializer.LoadString(stream, "utf-8");
			friendMidList.Add(listItem);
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
