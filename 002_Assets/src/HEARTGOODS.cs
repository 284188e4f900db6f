/*
 * Describes a goods entry with a goods number, a price and a nested HEARTITEM. The nested item is
 * measured, written and read through the serializer's message helpers. In all three methods its
 * bytes come after the two unsigned fields.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class HEARTGOODS
  : IMessage
{
	public const int nMsgID = 91272714;

	private bool bSubMessageFlag;
	public UInt32 nGoodsNo;
	public UInt32 nGoodsPrice;
	/// <summary>
	/// Created up front because Load fills this existing instance rather than creating a new one.
	/// </summary>
	public HEARTITEM oItemInfo = new HEARTITEM();

	public HEARTGOODS()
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

		nBodyLength += Translator.Serializer.GetUIntLength(nGoodsNo);
		nBodyLength += Translator.Serializer.GetUIntLength(nGoodsPrice);
		nBodyLength += Translator.Serializer.GetMessageLength(oItemInfo);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(HEARTGOODS.nMsgID));

		Translator.Serializer.SaveUInt(stream, nGoodsNo);
		Translator.Serializer.SaveUInt(stream, nGoodsPrice);
		// The nested item is written after the price; Load reads it in the same position.
		Translator.Serializer.SaveMessage(stream, oItemInfo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != HEARTGOODS.nMsgID)
				throw new RENVIVIAException("HEARTGOODS.Load() - Invalid message identifier");
		}

		nGoodsNo = Translator.Serializer.LoadUInt(stream);
		nGoodsPrice = Translator.Serializer.LoadUInt(stream);
		// Reads into the existing oItemInfo, so any other reference to that object sees the new
		// values.
		Translator.Serializer.LoadMessage(stream, oItemInfo);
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
