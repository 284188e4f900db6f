/*
 * Serializes an error code, level, heart and remaining-seconds values, a table of USER_ITEM
 * messages keyed by CommonRewardType, and a list of GAMEGOODS messages. Save writes them after an
 * optional big-endian ID header. The table goes out as a 4-byte count and, for each entry, the key
 * cast to ushort plus the nested message; the list goes out as a count and its messages. Load
 * reverses each step and GetLength sums the same pieces.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public sealed class RES_V140_EventPlayLevelMain : RENVIVIA.IMessage {
	public const int nMsgID = 0x03E2FBAA;    // 65,207,210
	private bool bSubMessageFlag;
	public int nErrCode;
	public ushort nPlayLevel;
	public ushort nHeart;
	public ushort nRemainSec;
	public Dictionary<CommonRewardType, USER_ITEM> lstUserItem = new Dictionary<CommonRewardType, USER_ITEM>();
	public List<GAMEGOODS> lstInGameGoods = new List<GAMEGOODS>();

	public RES_V140_EventPlayLevelMain()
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
		nLength += RENVIVIA.Translator.Serializer.GetUShortLength(nPlayLevel);
		nLength += RENVIVIA.Translator.Serializer.GetUShortLength(nHeart);
		nLength += RENVIVIA.Translator.Serializer.GetUShortLength(nRemainSec);

		nLength += 4;
		foreach(KeyValuePair<CommonRewardType, USER_ITEM> kvpItem in lstUserItem) {
			// Keys are measured as ushort because that is the form Save writes them in, not the
			// enum itself.
			nLength += RENVIVIA.Translator.Serializer.GetUShortLength((ushort)kvpItem.Key);
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(kvpItem.Value);
		}

		nLength += 4;
		foreach(RENVIVIA.IMessage msg in lstInGameGoods) {
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(msg);
		}

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		RENVIVIA.Translator.Serializer.SaveInt(stream, nErrCode);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, nPlayLevel);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, nHeart);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, nRemainSec);

		stream.Write(IPAddress.HostToNetworkOrder((int)lstUserItem.Count));
		foreach(KeyValuePair<CommonRewardType, USER_ITEM> kvpItem in lstUserItem) {
			// The enum key is cast to ushort for the wire and Load casts it back. An enum value
			// that does not fit in a ushort would be truncated and would not round-trip.
			RENVIVIA.Translator.Serializer.SaveUShort(stream, (ushort)kvpItem.Key);
			RENVIVIA.Translator.Serializer.SaveMessage(stream, kvpItem.Value);
		}

		stream.Write(IPAddress.HostToNetworkOrder((int)lstInGameGoods.Count));
		foreach(RENVIVIA.IMessage msg in lstInGameGoods) {
			RENVIVIA.Translator.Serializer.SaveMessage(stream, msg);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("RES_V140_EventPlayLevelMain.Load() - Invalid message identifier");
			}
		}

		nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		nPlayLevel = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		nHeart = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		nRemainSec = RENVIVIA.Translator.Serializer.LoadUShort(stream);

		lstUserItem.Clear();
		int lstUserItemLen = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < lstUserItemLen; ++ i) {
			// Any ushort read here becomes a CommonRewardType, even one that matches no named
			// member, because C# enum casts do not check the value.
			CommonRewardType key = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUShort(stream);
			USER_ITEM value = new USER_ITEM();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, value);
			// A repeated key in the stream makes Dictionary.Add throw, which stops the load before
			// the goods list is read.
			lstUserItem.Add(key, value);
		}

		// The list is cleared first, then refilled with fresh GAMEGOODS objects in stream order.
		lstInGameGoods.Clear();
		int lstInGameGoodsLen = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < lstInGameGoodsLen; i ++) {
			GAMEGOODS msg = new GAMEGOODS();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, msg);
			lstInGameGoods.Add(msg);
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
