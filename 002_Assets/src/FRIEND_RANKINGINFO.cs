/*
 * Carries one friend ranking entry: a rank, a friend string, a level, a medal count and a
 * remaining-seconds value, with every number held as an unsigned 16-bit value. GetLength, Save and
 * Load step through these five fields in one shared order. Reordering one method without the
 * others would misread every field that follows. The sub-message flag decides whether the
 * big-endian message ID is counted, written and checked.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class FRIEND_RANKINGINFO
  : IMessage
{
	public const int nMsgID = 190636970;

	private bool bSubMessageFlag;
	public UInt16 nRank;
	public string strFriendMid;
	public UInt16 nLevel;
	public UInt16 nMedals;
	/// <summary>
	/// UInt16 caps this at 65535 seconds, which is just over 18 hours.
	/// </summary>
	public UInt16 remainGiveHPSec;

	public FRIEND_RANKINGINFO()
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

		nBodyLength += Translator.Serializer.GetUShortLength(nRank);
		nBodyLength += Translator.Serializer.GetStringLength(strFriendMid, "utf-8");
		nBodyLength += Translator.Serializer.GetUShortLength(nLevel);
		nBodyLength += Translator.Serializer.GetUShortLength(nMedals);
		nBodyLength += Translator.Serializer.GetUShortLength(remainGiveHPSec);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(FRIEND_RANKINGINFO.nMsgID));

		Translator.Serializer.SaveUShort(stream, nRank);
		Translator.Serializer.SaveString(stream, strFriendMid, "utf-8");
		Translator.Serializer.SaveUShort(stream, nLevel);
		Translator.Serializer.SaveUShort(stream, nMedals);
		Translator.Serializer.SaveUShort(stream, remainGiveHPSec);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A wrong ID stops the read with an exception, so a different message is not decoded
			// as this one.
			if (nMsgID != FRIEND_RANKINGINFO.nMsgID)
				throw new RENVIVIAException("FRIEND_RANKINGINFO.Load() - Invalid message identifier");
		}

		nRank = Translator.Serializer.LoadUShort(stream);
		strFriendMid = Translator.Serializer.LoadString(stream, "utf-8");
		nLevel = Translator.Serializer.LoadUShort(stream);
		nMedals = Translator.Serializer.LoadUShort(stream);
		remainGiveHPSec = Translator.Serializer.LoadUShort(stream);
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
