/*
 * Sends a reward type and a reward amount as two unsigned 32-bit fields after an optional message
 * ID.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

public sealed class RANKING_SHARE_REWARD
  : IMessage
{
	public const int nMsgID = 117506858;

	private bool bSubMessageFlag;
	/// <summary>
	/// This is a plain UInt32, not the CommonRewardType enum, so no cast is made on read or write
	/// and any value passes through unchanged.
	/// </summary>
	public UInt32 nCommonRewardType;
	public UInt32 nRewardAmount;

	public RANKING_SHARE_REWARD()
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

		nBodyLength += Translator.Serializer.GetUIntLength(nCommonRewardType);
		nBodyLength += Translator.Serializer.GetUIntLength(nRewardAmount);

		return nBodyLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
			stream.Write(IPAddress.HostToNetworkOrder(RANKING_SHARE_REWARD.nMsgID));

		Translator.Serializer.SaveUInt(stream, nCommonRewardType);
		Translator.Serializer.SaveUInt(stream, nRewardAmount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			Int32 nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The ID is compared only after it is converted from network byte order.
			if (nMsgID != RANKING_SHARE_REWARD.nMsgID)
				throw new RENVIVIAException("RANKING_SHARE_REWARD.Load() - Invalid message identifier");
		}

		nCommonRewardType = Translator.Serializer.LoadUInt(stream);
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
