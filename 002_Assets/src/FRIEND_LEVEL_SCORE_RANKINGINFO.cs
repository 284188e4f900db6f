/*
 * Reads and writes one friend's ranking row: a signed rank, a score, a friend string, an icon URL
 * string, a 64-bit user number and a name. Strings go through the serializer helpers as UTF-8.
 * GetLength, Save and Load all follow the order rank, score, friend, icon, user number, name. A
 * message ID header comes before the fields unless the sub-message flag is set.
 */
using System;
using System.IO;
using System.Net;
using UnityEngine;
using RENVIVIA;

public sealed class FRIEND_LEVEL_SCORE_RANKINGINFO
  : IMessage
{
	public const int nMsgID = 66587034;

	private bool bSubMessageFlag;
	public Int32 nRank;
	public UInt32 nScore;
	public string strFriendMid;
	public string iconUrl;
	public Int64 userNo;
	public string name;

	public FRIEND_LEVEL_SCORE_RANKINGINFO()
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

		// nRank is signed, so it uses the Int helpers, while nScore uses the UInt ones. The two
		// must stay paired the same way in Save and Load.
		nBodyLength += Translator.Serializer.GetIntLength(nRank);
		nBodyLength += Translator.Serializer.GetUIntLength(nScore);
		nBodyLength += Translator.Serializer.GetStringLength(strFriendMid, "utf-8");
		nBodyLength += Translator.Serializer.GetStringLength(iconUrl, "utf-8");
		nBodyLength += Translator.Serializer.GetLongLength(userNo);
		nBodyLength += Translator.Serializer.GetStringLength(name, "utf-8");

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(FRIEND_LEVEL_SCORE_RANKINGINFO.nMsgID));

		Translator.Serializer.SaveInt(stream, nRank);
		Translator.Serializer.SaveUInt(stream, nScore);
		Translator.Serializer.SaveString(stream, strFriendMid, "utf-8");
		Translator.Serializer.SaveString(stream, iconUrl, "utf-8");
		Translator.Serializer.SaveLong(stream, userNo);
		Translator.Serializer.SaveString(stream, name, "utf-8");
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// The header arrives in network byte order and is converted back before it is compared
			// with nMsgID.
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != FRIEND_LEVEL_SCORE_RANKINGINFO.nMsgID)
				throw new RENVIVIAException("FRIEND_LEVEL_SCORE_RANKINGINFO.Load() - Invalid message identifier");
		}

		// Logs the full length of the underlying stream on every Load, not the number of bytes
		// left after the header.
		Debug.Log("stream.BaseStream.Length = " + stream.BaseStream.Length);
		nRank = Translator.Serializer.LoadInt(stream);
		nScore = Translator.Serializer.LoadUInt(stream);
		strFriendMid = Translator.Serializer.LoadString(stream, "utf-8");
		iconUrl = Translator.Serializer.LoadString(stream, "utf-8");
		userNo = Translator.Serializer.LoadLong(stream);
		name = Translator.Serializer.LoadString(stream, "utf-8");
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
