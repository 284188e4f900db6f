/*
 * Carries the user's balances: rubies and friend coins as signed 32-bit values, hearts and a heart
 * restore time as signed 16-bit values, and a one-byte mail count. GetLength, Save and Load follow
 * the same field order, with a big-endian message ID first unless the sub-message flag is set.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class USER_MONEYINFO
  : IMessage
{
	public const int nMsgID = 124178042;

	private bool bSubMessageFlag;
	public Int32 nRuby;
	/// <summary>
	/// Signed 16-bit, so values run from -32768 to 32767.
	/// </summary>
	public Int16 nHeart;
	public Int16 nRestoreHeartTime;
	public Int32 nFriendsCoin;
	/// <summary>
	/// A Byte limits the mail count to 255.
	/// </summary>
	public Byte nMailCount;

	public USER_MONEYINFO()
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

		nBodyLength += Translator.Serializer.GetIntLength(nRuby);
		nBodyLength += Translator.Serializer.GetShortLength(nHeart);
		nBodyLength += Translator.Serializer.GetShortLength(nRestoreHeartTime);
		nBodyLength += Translator.Serializer.GetIntLength(nFriendsCoin);
		nBodyLength += Translator.Serializer.GetByteLength(nMailCount);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(USER_MONEYINFO.nMsgID));

		// The order ruby, heart, restore time, friend coin, mail count must match Load exactly.
		// Swapping the two shorts would not change the size, but it would swap their values on
		// read.
		Translator.Serializer.SaveInt(stream, nRuby);
		Translator.Serializer.SaveShort(stream, nHeart);
		Translator.Serializer.SaveShort(stream, nRestoreHeartTime);
		Translator.Serializer.SaveInt(stream, nFriendsCoin);
		Translator.Serializer.SaveByte(stream, nMailCount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != USER_MONEYINFO.nMsgID)
				throw new RENVIVIAException("USER_MONEYINFO.Load() - Invalid message identifier");
		}

		nRuby = Translator.Serializer.LoadInt(stream);
		nHeart = Translator.Serializer.LoadShort(stream);
		nRestoreHeartTime = Translator.Serializer.LoadShort(stream);
		nFriendsCoin = Translator.Serializer.LoadInt(stream);
		nMailCount = Translator.Serializer.LoadByte(stream);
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
