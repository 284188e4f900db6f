/*
 * Carries a ranking comparison between this user and another user: the user's number, rank and
 * score, then the other user's string, rank and score. GetLength, Save and Load all walk these six
 * fields in that order, each with the helper for its type. Both rank fields are unsigned 16-bit
 * values and both scores are unsigned 32-bit values. A big-endian message ID leads the body unless
 * the sub-message flag is set.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class LEVE_PLAY_RANKING
  : IMessage
{
	public const int nMsgID = 22808298;

	private bool bSubMessageFlag;
	/// <summary>
	/// userNo comes first on the wire and is the only 64-bit field.
	/// </summary>
	public Int64 userNo;
	public UInt16 rank;
	public UInt32 score;
	public string otherUserMid;
	public UInt16 otherUserRank;
	public UInt32 otherUserScore;

	public LEVE_PLAY_RANKING()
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

		nBodyLength += Translator.Serializer.GetLongLength(userNo);
		nBodyLength += Translator.Serializer.GetUShortLength(rank);
		nBodyLength += Translator.Serializer.GetUIntLength(score);
		// The string's size depends on its UTF-8 content, so GetLength reflects otherUserMid only
		// as it stands when called.
		nBodyLength += Translator.Serializer.GetStringLength(otherUserMid, "utf-8");
		nBodyLength += Translator.Serializer.GetUShortLength(otherUserRank);
		nBodyLength += Translator.Serializer.GetUIntLength(otherUserScore);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(LEVE_PLAY_RANKING.nMsgID));

		Translator.Serializer.SaveLong(stream, userNo);
		Translator.Serializer.SaveUShort(stream, rank);
		Translator.Serializer.SaveUInt(stream, score);
		Translator.Serializer.SaveString(stream, otherUserMid, "utf-8");
		Translator.Serializer.SaveUShort(stream, otherUserRank);
		Translator.Serializer.SaveUInt(stream, otherUserScore);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatch throws before userNo is touched, so the fields keep their earlier values.
			if (nMsgID != LEVE_PLAY_RANKING.nMsgID)
				throw new RENVIVIAException("LEVE_PLAY_RANKING.Load() - Invalid message identifier");
		}

		userNo = Translator.Serializer.LoadLong(stream);
		rank = Translator.Serializer.LoadUShort(stream);
		score = Translator.Serializer.LoadUInt(stream);
		otherUserMid = Translator.Serializer.LoadString(stream, "utf-8");
		otherUserRank = Translator.Serializer.LoadUShort(stream);
		otherUserScore = Translator.Serializer.LoadUInt(stream);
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
