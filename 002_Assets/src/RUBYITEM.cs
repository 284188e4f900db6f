/*
 * Stores an item code and an item count as two unsigned 32-bit values. Its layout matches
 * HEARTITEM's except for the message ID, so the ID check is what tells the two apart when the
 * header is present.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RUBYITEM
  : IMessage
{
	public const int nMsgID = 73898170;

	private bool bSubMessageFlag;
	public UInt32 nItemCode;
	public UInt32 nItemCount;

	public RUBYITEM()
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

		nBodyLength += Translator.Serializer.GetUIntLength(nItemCode);
		nBodyLength += Translator.Serializer.GetUIntLength(nItemCount);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(RUBYITEM.nMsgID));

		Translator.Serializer.SaveUInt(stream, nItemCode);
		Translator.Serializer.SaveUInt(stream, nItemCount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// With the sub-message flag set, no ID is read, and a HEARTITEM body would decode here
			// without error.
			if (nMsgID != RUBYITEM.nMsgID)
				throw new RENVIVIAException("RUBYITEM.Load() - Invalid message identifier");
		}

		nItemCode = Translator.Serializer.LoadUInt(stream);
		nItemCount = Translator.Serializer.LoadUInt(stream);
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
