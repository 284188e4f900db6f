/*
 * Holds a begin and an end time value, a list of StampReward messages and one extra StampReward,
 * and serializes them in that order. The list is written as a 4-byte big-endian count followed by
 * each nested message, while bonusReward follows with no count of its own. Load fills the same
 * layout back in, and GetLength sums the matching sizes.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public sealed class RES_LoginStampStatus : RENVIVIA.IMessage {
	public const int nMsgID = 0x06591FDA;    // 106,504,154
	private bool bSubMessageFlag;
	public long beginDate;
	public long endDate;
	public List<StampReward> stampRewords = new List<StampReward>();
	/// <summary>
	/// Created up front so that a freshly constructed message has an object to pass for the bonus
	/// slot, which has no count or presence marker on the wire.
	/// </summary>
	public StampReward bonusReward = new StampReward();

	public RES_LoginStampStatus()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(beginDate);
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(endDate);

		nLength += 4;
		foreach(RENVIVIA.IMessage msg in stampRewords) {
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(msg);
		}
		nLength += RENVIVIA.Translator.Serializer.GetMessageLength(bonusReward);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		RENVIVIA.Translator.Serializer.SaveLong(stream, beginDate);
		RENVIVIA.Translator.Serializer.SaveLong(stream, endDate);
		stream.Write(IPAddress.HostToNetworkOrder((int)stampRewords.Count));
		foreach(RENVIVIA.IMessage msg in stampRewords) {
			RENVIVIA.Translator.Serializer.SaveMessage(stream, msg);
		}
		RENVIVIA.Translator.Serializer.SaveMessage(stream, bonusReward);
	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("RES_LoginStampStatus.Load() - Invalid message identifier");
			}
		}

		beginDate = RENVIVIA.Translator.Serializer.LoadLong(stream);
		endDate = RENVIVIA.Translator.Serializer.LoadLong(stream);

		// The list is cleared and rebuilt with new StampReward objects, one per count. A count of
		// 0 leaves it empty.
		stampRewords.Clear();
		int nstampRewordsLen = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < nstampRewordsLen; i ++) {
			StampReward msg = new StampReward();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, msg);
			stampRewords.Add(msg);
		}
		// Unlike the list, the bonus reward is loaded into the existing object. References to
		// bonusReward taken before Load therefore still point at the instance being filled.
		RENVIVIA.Translator.Serializer.LoadMessage(stream, bonusReward);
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
