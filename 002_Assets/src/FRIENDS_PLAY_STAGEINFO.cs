/*
 * Serializes a stage number together with a list of 64-bit friend numbers. The list goes out as a
 * four-byte big-endian count followed by each entry. GetLength adds 4 for that count plus each
 * entry's length, so it agrees with Save. Load reads the same layout back into the existing list
 * after clearing it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class FRIENDS_PLAY_STAGEINFO
  : IMessage
{
	public const int nMsgID = 206475514;

	private bool bSubMessageFlag;
	public UInt16 nStage;
	public List<Int64> lstFriendNoList = new List<Int64>();

	public FRIENDS_PLAY_STAGEINFO()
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

		nBodyLength += Translator.Serializer.GetUShortLength(nStage);

		// This matches the Int32 count that stream.Write emits in Save.
		nBodyLength += 4; // for Count
		foreach (Int64 listItem in lstFriendNoList)
			nBodyLength += Translator.Serializer.GetLongLength(listItem);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(FRIENDS_PLAY_STAGEINFO.nMsgID));

		Translator.Serializer.SaveUShort(stream, nStage);

		stream.Write(IPAddress.HostToNetworkOrder(lstFriendNoList.Count));
		foreach (Int64 listItem in lstFriendNoList)
			Translator.Serializer.SaveLong(stream, listItem);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != FRIENDS_PLAY_STAGEINFO.nMsgID)
				throw new RENVIVIAException("FRIENDS_PLAY_STAGEINFO.Load() - Invalid message identifier");
		}

		nStage = Translator.Serializer.LoadUShort(stream);
		// Clearing first means loading into a reused object replaces its friend numbers instead of
		// appending to them.
		lstFriendNoList.Clear();

		Int32 nFriendNoListCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A zero or negative count reads no entries and leaves the list empty.
		for (Int32 i = 0; i < nFriendNoListCount; ++i)
		{
			Int64 listItem = Translator.Serializer.LoadLong(stream);
			lstFriendNoList.Add(listItem);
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
