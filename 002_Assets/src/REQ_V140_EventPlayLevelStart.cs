/*
 * Serializes a request carrying a user number, a play level and a list of item codes. Save writes
 * an optional big-endian ID header, the two scalars, then a 4-byte big-endian count followed by
 * each code. Load reads them back in that order and GetLength adds up the same pieces, so any
 * change must be made in all three methods.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public sealed class REQ_V140_EventPlayLevelStart : RENVIVIA.IMessage {
	public const int nMsgID = 0x04D71D2A;    // 81,206,570
	private bool bSubMessageFlag;
	public long nUserNo;
	public ushort nPlayLevel;
	public List<ushort> buyGameItemCodeList = new List<ushort>();

	public REQ_V140_EventPlayLevelStart()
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

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(nUserNo);
		nLength += RENVIVIA.Translator.Serializer.GetUShortLength(nPlayLevel);

		// This is the count prefix. With two codes the list contributes 4 plus two GetUShortLength
		// results, and with an empty list just 4.
		nLength += 4;
		foreach (ushort value in buyGameItemCodeList) {
			nLength += RENVIVIA.Translator.Serializer.GetUShortLength(value);
		}

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			// The ID is written through BinaryWriter.Write(int) after HostToNetworkOrder, so it is
			// 4 bytes in big-endian order, matching the NetworkToHostOrder read in Load.
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		RENVIVIA.Translator.Serializer.SaveLong(stream, nUserNo);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, nPlayLevel);

		stream.Write(IPAddress.HostToNetworkOrder((int)buyGameItemCodeList.Count));
		foreach (ushort value in buyGameItemCodeList) {
			RENVIVIA.Translator.Serializer.SaveUShort(stream, value);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("REQ_V140_EventPlayLevelStart.Load() - Invalid message identifier");
			}
		}

		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		nPlayLevel = RENVIVIA.Translator.Serializer.LoadUShort(stream);

		// The list is cleared before reading so a reused instance does not keep codes from a
		// previous message. The codes keep their stream order.
		buyGameItemCodeList.Clear();
		int curBuyGameItemCodeListLen = System.Net.IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < curBuyGameItemCodeListLen; i ++) {
			ushort nValue = RENVIVIA.Translator.Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(nValue);
		}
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
