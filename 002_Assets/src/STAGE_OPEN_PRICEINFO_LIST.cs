/*
 * Wraps a list of STAGE_OPEN_PRICEINFO entries. Save writes a four-byte big-endian count and then
 * each entry through the serializer's message helper. GetLength counts 4 for that count plus each
 * entry's message length. Load clears the list and builds a fresh entry for each counted element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class STAGE_OPEN_PRICEINFO_LIST
  : IMessage
{
	public const int nMsgID = 230626522;

	private bool bSubMessageFlag;
	public List<STAGE_OPEN_PRICEINFO> stageOpenPrice = new List<STAGE_OPEN_PRICEINFO>();

	public STAGE_OPEN_PRICEINFO_LIST()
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

		// This matches the Int32 count that Save writes with stream.Write.
		nBodyLength += 4; // for Count
		foreach(var item in stageOpenPrice)
			nBodyLength += Translator.Serializer.GetMessageLength(item);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(STAGE_OPEN_PRICEINFO_LIST.nMsgID));

		stream.Write(IPAddress.HostToNetworkOrder(stageOpenPrice.Count));
		foreach(var item in stageOpenPrice)
			Translator.Serializer.SaveMessage(stream, item);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != STAGE_OPEN_PRICEINFO_LIST.nMsgID)
				throw new RENVIVIAException("STAGE_OPEN_PRICEINFO_LIST.Load() - Invalid message identifier");
		}

		stageOpenPrice.Clear();
		// A zero or negative count leaves the list empty after the clear.
		Int32 nStageOpenPriceCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (Int32 i = 0; i < nStageOpenPriceCount; ++i)
		{
			// A new instance for each element keeps the list entries from sharing one object.
			STAGE_OPEN_PRICEINFO item = new STAGE_OPEN_PRICEINFO();
			Translator.Serializer.LoadMessage(stream, item);
			stageOpenPrice.Add(item);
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
