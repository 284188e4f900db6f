/*
 * Serializes a popup type byte, a long expiry value and a list of RUBYGOODS messages. Save writes
 * an optional big-endian ID header, the two scalars, then a 4-byte big-endian count and each goods
 * message in list order. Load reads the same sequence and replaces the list's contents, and
 * GetLength sums the matching sizes.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

public sealed class RES_RubyPromotionPopup : RENVIVIA.IMessage {
	public const int nMsgID = 0x0D77F42A;    // 225,965,098
	private bool bSubMessageFlag;
	public byte promotionPopupType;
	public long expireDate;
	public List<RUBYGOODS> rubyGoods = new List<RUBYGOODS>();

	public RES_RubyPromotionPopup()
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

		nLength += RENVIVIA.Translator.Serializer.GetByteLength(promotionPopupType);
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(expireDate);

		// These are the four bytes for the int count written by stream.Write. An empty list adds
		// only these 4.
		nLength += 4;
		foreach(RENVIVIA.IMessage msg in rubyGoods) {
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(msg);
		}

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
		}

		RENVIVIA.Translator.Serializer.SaveByte(stream, promotionPopupType);
		RENVIVIA.Translator.Serializer.SaveLong(stream, expireDate);
		// The count is taken from rubyGoods.Count at write time. The list must not change between
		// GetLength and Save, or the declared length will be off.
		stream.Write(IPAddress.HostToNetworkOrder((int)rubyGoods.Count));
		foreach(RENVIVIA.IMessage msg in rubyGoods) {
			RENVIVIA.Translator.Serializer.SaveMessage(stream, msg);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if(!bSubMessageFlag) {	// Not need sub-message?, Default is need
			int nLoadMsgID = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
			if(nLoadMsgID != nMsgID) {
				throw new RENVIVIA.RENVIVIAException("RES_RubyPromotionPopup.Load() - Invalid message identifier");
			}
		}

		promotionPopupType = RENVIVIA.Translator.Serializer.LoadByte(stream);
		expireDate = RENVIVIA.Translator.Serializer.LoadLong(stream);

		rubyGoods.Clear();
		// A count of 0 or less skips the loop and leaves rubyGoods empty.
		int nrubyGoodsLen = IPAddress.NetworkToHostOrder((int)stream.ReadInt32());
		for(int i = 0; i < nrubyGoodsLen; i ++) {
			RUBYGOODS msg = new RUBYGOODS();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, msg);
			rubyGoods.Add(msg);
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
