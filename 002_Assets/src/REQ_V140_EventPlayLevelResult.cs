/*
 * Serializes a play-level result: user and transaction numbers, two UTF-8 strings, level,
 * completion flag, medal, score, a keyed item table, a list of item codes and a final flag.
 * GetLength, Save and Load walk these fields in the same order, and each collection is preceded by
 * a 4-byte big-endian count. Load rebuilds both collections from scratch, so one instance can be
 * reused for several reads.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public sealed class REQ_V140_EventPlayLevelResult : RENVIVIA.IMessage {
	public const int nMsgID = 0x083F4CDA;    // 138,366,170
	private bool bSubMessageFlag;
	public long nUserNo;
	public long nTxId;
	public string displayName;
	public string pictureUrl;
	public ushort nPlayLevel;
	public bool isComplete;
	public byte nMedal;
	public uint nScore;
	public bool isChargeHeartAndItem;
	/// <summary>
	/// Written as a count, then for each entry the ushort key followed by the nested USER_ITEM
	/// message, in the dictionary's enumeration order.
	/// </summary>
	public Dictionary<ushort, USER_ITEM> lstUserItem = new Dictionary<ushort, USER_ITEM>();
	public List<ushort> buyGameItemCodeList = new List<ushort>();

	public REQ_V140_EventPlayLevelResult()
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
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(nTxId);
		// The same encoding name goes to the length, save and load calls. Changing it in one place
		// only would make GetLength disagree with the bytes Save writes.
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(displayName, "utf-8");
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(pictureUrl, "utf-8");
		nLength += RENVIVIA.Translator.Serializer.GetUShortLength(nPlayLevel);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isComplete);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(nMedal);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nScore);

		// The 4 matches the int count that Save writes directly with stream.Write. For three
		// entries this section adds 4, plus three key lengths and three message lengths.
		nLength += 4;
		foreach(KeyValuePair<ushort, USER_ITEM> kvpItem in lstUserItem) {
			nLength += RENVIVIA.Translator.Serializer.GetUShortLength(kvpItem.Key);
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(kvpItem.Value);
		}

		nLength += 4;
		foreach (ushort value in buyGameItemCodeList) {
			nLength += RENVIVIA.Translator.Serializer.GetUShortLength(value);
		}

		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isChargeHeartAndItem);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		RENVIVIA.Translator.Serializer.SaveLong(stream, nUserNo);
		RENVIVIA.Translator.Serializer.SaveLong(stream, nTxId);
		RENVIVIA.Translator.Serializer.SaveString(stream, displayName, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, pictureUrl, "utf-8");
		RENVIVIA.Translator.Serializer.SaveUShort(stream, nPlayLevel);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isComplete);
		RENVIVIA.Translator.Serializer.SaveByte(stream, nMedal);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, nScore);

		// HostToNetworkOrder puts the count in big-endian order, so a count of 3 goes out as the
		// bytes 00 00 00 03 whatever the host's byte order.
		stream.Write(IPAddress.HostToNetworkOrder((int)lstUserItem.Count));
		foreach(KeyValuePair<ushort, USER_ITEM> kvpItem in lstUserItem) {
			RENVIVIA.Translator.Serializer.SaveUShort(stream, kvpItem.Key);
			RENVIVIA.Translator.Serializer.SaveMessage(stream, kvpItem.Value);
		}

		stream.Write(IPAddress.HostToNetworkOrder((int)buyGameItemCodeList.Count));
		foreach (ushort value in buyGameItemCodeList) {
			RENVIVIA.Translator.Serializer.SaveUShort(stream, value);
		}

		// This flag comes after both collections, so the reader must consume every entry before it
		// can reach it.
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isChargeHeartAndItem);
	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("REQ_V140_EventPlayLevelResult.Load() - Invalid message identifier");
			}
		}

		nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		nTxId = RENVIVIA.Translator.Serializer.LoadLong(stream);
		displayName = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		pictureUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		nPlayLevel = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		isComplete = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		nMedal = RENVIVIA.Translator.Serializer.LoadByte(stream);
		nScore = RENVIVIA.Translator.Serializer.LoadUInt(stream);

		// Clearing first keeps entries from an earlier Load out of the result. A zero or negative
		// count leaves the table empty because the loop never runs.
		lstUserItem.Clear();
		int lstUserItemLen = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < lstUserItemLen; ++ i) {
			ushort key = RENVIVIA.Translator.Serializer.LoadUShort(stream);
			USER_ITEM value = new USER_ITEM();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, value);
			// Dictionary.Add throws if the stream repeats a key, which aborts the rest of the
			// load.
			lstUserItem.Add(key, value);
		}

		buyGameItemCodeList.Clear();
		int curBuyGameItemCodeListLen = System.Net.IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < curBuyGameItemCodeListLen; i ++) {
			ushort nValue = RENVIVIA.Translator.Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(nValue);
		}

		isChargeHeartAndItem = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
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
