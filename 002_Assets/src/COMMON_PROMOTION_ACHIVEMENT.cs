/*
 * Defines a wire message with a promotion event ID string, a goal, an achieved count, a reward
 * type and a reward amount, and converts it to and from a binary stream. GetLength, Save and Load
 * walk the same fields in the same order, so the count from GetLength matches what Save writes and
 * what Load consumes. The bSubMessageFlag field decides whether a big-endian message ID leads the
 * body, and it must be set the same way before Save and before Load.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class COMMON_PROMOTION_ACHIVEMENT
  : IMessage
{
	public const int nMsgID = 20761002;

	/// <summary>
	/// When true, the message ID header is left out of the length, the write and the read. The
	/// constructor starts it as false.
	/// </summary>
	private bool bSubMessageFlag;
	public string strEvtID;
	public UInt32 nGoal;
	public UInt32 nAchive;
	public CommonRewardType nCommonRewardType;
	public UInt32 nRewardAmount;

	public COMMON_PROMOTION_ACHIVEMENT()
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

		nBodyLength += Translator.Serializer.GetStringLength(strEvtID, "utf-8");
		nBodyLength += Translator.Serializer.GetUIntLength(nGoal);
		nBodyLength += Translator.Serializer.GetUIntLength(nAchive);
		// The enum goes on the wire as its unsigned integer value.
		nBodyLength += Translator.Serializer.GetUIntLength((uint)nCommonRewardType);
		nBodyLength += Translator.Serializer.GetUIntLength(nRewardAmount);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(COMMON_PROMOTION_ACHIVEMENT.nMsgID));

		Translator.Serializer.SaveString(stream, strEvtID, "utf-8");
		Translator.Serializer.SaveUInt(stream, nGoal);
		Translator.Serializer.SaveUInt(stream, nAchive);
		Translator.Serializer.SaveUInt(stream, (uint)nCommonRewardType);
		Translator.Serializer.SaveUInt(stream, nRewardAmount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A mismatched ID throws before any field is assigned, so the fields keep their
			// previous values.
			if (nMsgID != COMMON_PROMOTION_ACHIVEMENT.nMsgID)
				throw new RENVIVIAException("COMMON_PROMOTION_ACHIVEMENT.Load() - Invalid message identifier");
		}

		strEvtID = Translator.Serializer.LoadString(stream, "utf-8");
		nGoal = Translator.Serializer.LoadUInt(stream);
		nAchive = Translator.Serializer.LoadUInt(stream);
		// The cast does not check the value, so an unknown number from the stream becomes an
		// undefined CommonRewardType instead of failing.
		nCommonRewardType = (CommonRewardType)Translator.Serializer.LoadUInt(stream);
		nRewardAmount = Translator.Serializer.LoadUInt(stream);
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
