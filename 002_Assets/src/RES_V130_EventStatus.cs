/*
 * Serializes seven on/off switches followed by two lists of int item IDs. The switches go out and
 * come back one after another in a fixed order with no names on the wire, so reordering them in
 * any one of GetLength, Save or Load would shift every later value. Each list is a 4-byte
 * big-endian count followed by its ints, and Load rebuilds both lists from scratch.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public sealed class RES_V130_EventStatus : RENVIVIA.IMessage {
	public const int nMsgID = 0x089F0E0A;    // 144,641,546
	private bool bSubMessageFlag;
	public bool isEnableCashBackEvent;
	public bool isEnableItemDiscountEvent;
	public bool isEnableItemBonusEvent;
	public bool isEnableOvenChanceEvent;
	public bool isEnableOvenDiscountEvent;
	public bool isEnableHeartDiscountEvent;
	public bool isEnableHeartTimeGoodsEvent;
	public List<int> onSaleEventItemIds = new List<int>();
	public List<int> onBonusEventItemIds = new List<int>();

	public RES_V130_EventStatus()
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

		// There are seven GetBooleanLength terms, one per switch, matching the seven SaveBoolean
		// calls in Save.
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isEnableCashBackEvent);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isEnableItemDiscountEvent);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isEnableItemBonusEvent);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isEnableOvenChanceEvent);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isEnableOvenDiscountEvent);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isEnableHeartDiscountEvent);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isEnableHeartTimeGoodsEvent);

		// This is the count prefix for onSaleEventItemIds. With IDs 5 and 9 this list adds 4 plus
		// two GetIntLength results, and the next 4 belongs to the second list.
		nLength += 4;
		foreach (int value in onSaleEventItemIds) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(value);
		}

		nLength += 4;
		foreach (int value in onBonusEventItemIds) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(value);
		}

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		// The order of these seven writes is the only thing that tells the reader which flag is
		// which, so Load must read them in the same sequence.
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isEnableCashBackEvent);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isEnableItemDiscountEvent);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isEnableItemBonusEvent);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isEnableOvenChanceEvent);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isEnableOvenDiscountEvent);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isEnableHeartDiscountEvent);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, isEnableHeartTimeGoodsEvent);

		stream.Write(IPAddress.HostToNetworkOrder((int)onSaleEventItemIds.Count));
		foreach (int value in onSaleEventItemIds) {
			RENVIVIA.Translator.Serializer.SaveInt(stream, value);
		}

		// The second list starts right after the last ID of the first. The reader relies on the
		// first count to find where this count begins.
		stream.Write(IPAddress.HostToNetworkOrder((int)onBonusEventItemIds.Count));
		foreach (int value in onBonusEventItemIds) {
			RENVIVIA.Translator.Serializer.SaveInt(stream, value);
		}

	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("RES_V130_EventStatus.Load() - Invalid message identifier");
			}
		}

		isEnableCashBackEvent = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		isEnableItemDiscountEvent = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		isEnableItemBonusEvent = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		isEnableOvenChanceEvent = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		isEnableOvenDiscountEvent = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		isEnableHeartDiscountEvent = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		isEnableHeartTimeGoodsEvent = RENVIVIA.Translator.Serializer.LoadBoolean(stream);

		// The list is cleared before reading so repeated loads into one instance do not append to
		// earlier IDs. Duplicate IDs from the stream are kept, since a List allows them.
		onSaleEventItemIds.Clear();
		int curOnSaleEventItemIdsLen = System.Net.IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < curOnSaleEventItemIdsLen; i ++) {
			int nValue = RENVIVIA.Translator.Serializer.LoadInt(stream);
			onSaleEventItemIds.Add(nValue);
		}

		// The bonus list follows the same pattern, and a count of 0 yields an empty list.
		onBonusEventItemIds.Clear();
		int curOnBonusEventItemIdsLen = System.Net.IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < curOnBonusEventItemIdsLen; i ++) {
			int nValue = RENVIVIA.Translator.Serializer.LoadInt(stream);
			onBonusEventItemIds.Add(nValue);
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
