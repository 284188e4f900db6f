/**
 * ファイル名   : RES_V180_GiftBoxInfo.cs
 * 作成日時     : 2016/09/28
 * 説明         : ギフト商品情報取得のメッセージクラスを定義するファイル.
 */

using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// ギフト商品情報取得のメッセージveNo 1.8.0.
// </summary>
public sealed class RES_V180_GiftBoxInfo : IMessage
{

	//	<summary>メッセージ識別子.</summary>
	public const int nMsgID = 20754698;


	//	<summary>初期化.</summary>
	public RES_V180_GiftBoxInfo()
	{
		// New instances start in standalone mode, so the four-byte ID header is written and
		// expected until the sub-message flag is set.
		this.bSubMessageFlag = false;
	}

	//	<summary>メッセージ識別IDの取得.</summary>
	//	<returns>メッセージ識別子.</returns>
	public override int GetID()
	{
		return RES_V180_GiftBoxInfo.nMsgID;
	}

	//	<summary>要求メッセージの文字列長の取得.</summary>
	//	<returns>文字列長.</returns>
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Serializer.GetIntLength(RES_V180_GiftBoxInfo.nMsgID);
		}
		// The layout is resultCode, orgPrice, salePrice, the item count, each item ID,
		// startDateTime, then endDateTime. Save and Load keep this order.
		nLength += Serializer.GetIntLength(this.resultCode);
		nLength += Serializer.GetUIntLength(this.orgPrice);
		nLength += Serializer.GetUIntLength(this.salePrice);
		// The list count is a four-byte int even though each entry is a ushort. With three item
		// IDs, this part adds 4 plus three GetUShortLength values.
		nLength += 4;  // itemArray length
		foreach(ushort itemId in this.itemIdList){
			nLength += Serializer.GetUShortLength(itemId);
		}
		nLength += Serializer.GetLongLength(this.startDateTime);
		nLength += Serializer.GetLongLength(this.endDateTime);
		return nLength;
	}

	/**
	 * @brief		DQM Management Server APIに変換データを送信.
	 *
	 *				DQM Management Server APIに変換データを送信する
	 * @param[in]	BinaryWriter writer
	 * @return		void
	 */
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V180_GiftBoxInfo.nMsgID));
		}
		Serializer.SaveInt(stream, this.resultCode);
		Serializer.SaveUInt(stream, this.orgPrice);
		Serializer.SaveUInt(stream, this.salePrice);
		// The count is written big-endian before the IDs so that Load knows how many ushorts
		// follow.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(itemIdList.Count));
		foreach(ushort itemId in this.itemIdList){
			Serializer.SaveUShort(stream, itemId);
		}

		// The two long values follow the variable-length item list, so their byte position depends
		// on the number of items.
		Serializer.SaveLong(stream, this.startDateTime);
		Serializer.SaveLong(stream, this.endDateTime);
	}

	/**
	 * @brief		XDRバイナリからメッセージオブジェクトに変換.
	 *
	 *				XDRバイナリからメッセージオブジェクトに変換する
	 * @param[in]	BinaryReader reader
	 * @return		void
	 */
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_V180_GiftBoxInfo.nMsgID)
			{
				throw new RENVIVIAException("RES_V180_GiftBoxInfo.Load() - Invalid message identifier");
			}
		}
		this.resultCode = Serializer.LoadInt(stream);
		this.orgPrice = Serializer.LoadUInt(stream);
		this.salePrice = Serializer.LoadUInt(stream);

		// Clearing first makes Load replace the list instead of appending to IDs from an earlier
		// Load.
		this.itemIdList.Clear();
		int nItemIdListNum = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A zero or negative count reads no IDs, and Load moves straight on to startDateTime.
		for (int i = 0; i < nItemIdListNum; i++)
		{
			ushort itemId = Serializer.LoadUShort(stream);
			this.itemIdList.Add(itemId);
		}


		// These can be read only after every item ID has been consumed, because they sit after the
		// list in the stream.
		this.startDateTime = Serializer.LoadLong(stream);
		this.endDateTime = Serializer.LoadLong(stream);
	}

	/**
	 * @brief		XDRサブメッセージフラグの設定.
	 *
	 *				XDRサブメッセージのフラグを設定する。
	 * @param[in]	bool bSubMessageFlag
	 * @return		void
	 */
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	/**
	 * @brief		XDRサブメッセージフラグの取得.
	 *
	 *				XDRサブメッセージのフラグを取得する。
	 * @param[in]	なし
	 * @return		bool サブメッセージフラグ
	 */
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}


	private bool bSubMessageFlag;
	public int resultCode;
	public uint orgPrice;
	public uint salePrice;
	/// <summary>
	/// The field initializer gives every new instance an empty list, so GetLength and Save can
	/// count and enumerate it without a null check.
	/// </summary>
	public List<ushort> itemIdList = new List<ushort>();
	public long startDateTime;
	public long endDateTime;


}
