/*
 * Holds a level number as a signed 16-bit value and a medal count as a single byte, and serializes
 * them in that order after an optional message ID.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class LEVEL_PLAYINFO
  : IMessage
{
	public const int nMsgID = 209364570;

	private bool bSubMessageFlag;
	public Int16 nLevel;
	/// <summary>
	/// A Byte holds 0 to 255, so a larger medal count cannot be represented here.
	/// </summary>
	public Byte nMedals;

	public LEVEL_PLAYINFO()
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

		nBodyLength += Translator.Serializer.GetShortLength(nLevel);
		nBodyLength += Translator.Serializer.GetByteLength(nMedals);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(LEVEL_PLAYINFO.nMsgID));

		// Level is written before medals, and Load and GetLength use the same order.
		Translator.Serializer.SaveShort(stream, nLevel);
		Translator.Serializer.SaveByte(stream, nMedals);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// If the leading four bytes are not this message's ID, Load throws and reads no body
			// fields.
			if (nMsgID != LEVEL_PLAYINFO.nMsgID)
				throw new RENVIVIAException("LEVEL_PLAYINFO.Load() - Invalid message identifier");
		}

		nLevel = Translator.Serializer.LoadShort(stream);
		nMedals = Translator.Serializer.LoadByte(stream);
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
