/*
 * Holds the price to open a stage as a one-byte money type and an unsigned 16-bit price,
 * serialized in that order. STAGE_OPEN_PRICEINFO_LIST keeps these in a list and handles them
 * through the serializer's message helpers.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class STAGE_OPEN_PRICEINFO
  : IMessage
{
	public const int nMsgID = 103711498;

	private bool bSubMessageFlag;
	/// <summary>
	/// A raw byte code from 0 to 255; no mapping to a currency happens here.
	/// </summary>
	public Byte nMoneyType;
	/// <summary>
	/// UInt16 caps the price at 65535.
	/// </summary>
	public UInt16 nPrice;

	public STAGE_OPEN_PRICEINFO()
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

		nBodyLength += Translator.Serializer.GetByteLength(nMoneyType);
		nBodyLength += Translator.Serializer.GetUShortLength(nPrice);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(STAGE_OPEN_PRICEINFO.nMsgID));

		Translator.Serializer.SaveByte(stream, nMoneyType);
		Translator.Serializer.SaveUShort(stream, nPrice);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A different leading ID throws, so the money type and price are left as they were.
			if (nMsgID != STAGE_OPEN_PRICEINFO.nMsgID)
				throw new RENVIVIAException("STAGE_OPEN_PRICEINFO.Load() - Invalid message identifier");
		}

		nMoneyType = Translator.Serializer.LoadByte(stream);
		nPrice = Translator.Serializer.LoadUShort(stream);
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
