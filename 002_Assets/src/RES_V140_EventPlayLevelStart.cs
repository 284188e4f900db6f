/*
 * Serializes an error code, transaction number, level, turn and ruby values, a list of ushort item
 * codes, and a table of USER_ITEM messages keyed by ushort. GetLength, Save and Load follow one
 * order: optional big-endian ID header, the five scalars, the code list as a 4-byte count and its
 * values, then the table as a 4-byte count and key/message pairs. Load clears both collections
 * before refilling them.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public sealed class RES_V140_EventPlayLevelStart : RENVIVIA.IMessage {
	public const int nMsgID = 0x00327EDA;    // 3,309,274
	private bool bSubMessageFlag;
	public int nErrCode;
	public long nTxId;
	public ushort nPlayLevel;
	public uint nTurn;
	public uint nRuby;
	public List<ushort> buyGameItemCodeList = new List<ushort>();
	public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();

	public RES_V140_EventPlayLevelStart()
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

		nLength += RENVIVIA.Translator.Serializer.GetIntLength(nErrCode);
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(nTxId);
		nLength += RENVIVIA.Translator.Serializer.GetUShortLength(nPlayLevel);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nTurn);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nRuby);

		// This is the count prefix of the code list, and the table below gets its own 4. With 2
		// codes and 1 entry, these sections add 8 plus two code lengths, one key length and one
		// message length.
		nLength += 4;
		foreach (ushort value in buyGameItemCodeList) {
			nLength += RENVIVIA.Translator.Serializer.GetUShortLength(value);
		}

		nLength += 4;
		foreach(KeyValuePair<ushort, USER_ITEM> kvpItem in lstUserItem) {
			nLength += RENVIVIA.Translator.Serializer.GetUShortLength(kvpItem.Key);
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(kvpItem.Value);
		}

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		RENVIVIA.Translator.Serializer.SaveInt(stream, nErrCode);
		RENVIVIA.Translator.Serializer.SaveLong(stream, nTxId);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, nPlayLevel);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, nTurn);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, nRuby);

		// Here the code list precedes the item table, while REQ_V140_EventPlayLevelResult writes
		// its table first. Each class's Load mirrors its own Save.
		stream.Write(IPAddress.HostToNetworkOrder((int)buyGameItemCodeList.Count));
		foreach (ushort value in buyGameItemCodeList) {
			RENVIVIA.Translator.Serializer.SaveUShort(stream, value);
		}

		stream.Write(IPAddress.HostToNetworkOrder((int)lstUserItem.Count));
		// Entries go out in the dictionary's enumeration order, each as its ushort key followed by
		// the nested USER_ITEM message.
		foreach(KeyValuePair<ushort, USER_ITEM> kvpItem in lstUserItem) {
			RENVIVIA.Translator.Serializer.SaveUShort(stream, kvpItem.Key);
			RENVIVIA.Translator.Serializer.SaveMessage(stream, kvpItem.Value);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			// A mismatched ID throws before any field is read, so nErrCode and the other fields
			// keep whatever they held.
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("RES_V140_EventPlayLevelStart.Load() - Invalid message identifier");
			}
		}

		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		nTxId = RENVIVIA.Translator.Serializer.LoadLong(stream);
		nPlayLevel = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		nTurn = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		nRuby = RENVIVIA.Translator.Serializer.LoadUInt(stream);

		buyGameItemCodeList.Clear();
		int curBuyGameItemCodeListLen = System.Net.IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < curBuyGameItemCodeListLen; i ++) {
			ushort nValue = RENVIVIA.Translator.Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(nValue);
		}

		// The table is rebuilt from empty, and each entry gets a new USER_ITEM. A key repeated in
		// the stream makes Dictionary.Add throw.
		lstUserItem.Clear();
		int lstUserItemLen = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < lstUserItemLen; ++ i) {
			ushort key = RENVIVIA.Translator.Serializer.LoadUShort(stream);
			USER_ITEM value = new USER_ITEM();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, value);
			lstUserItem.Add(key, value);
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
