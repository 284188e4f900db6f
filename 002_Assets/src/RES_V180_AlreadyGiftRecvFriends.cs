/**
 * ファイル名   : RES_V180_AlreadyGiftRecvFriends.cs
 * 作成日時     : 2016/09/28
 * 説明         : 送信済みフレンドのMID取得のメッセージクラスを定義するファイル.
 */

using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// 送信済みフレンドのMID取得のメッセージveNo 1.8.0.
// </summary>
public sealed class RES_V180_AlreadyGiftRecvFriends : IMessage
{

	//	<summary>メッセージ識別子.</summary>
	public const int nMsgID = 208365850;


	//	<summary>初期化.</summary>
	public RES_V180_AlreadyGiftRecvFriends()
	{
		// New instances start in standalone mode, so the four-byte ID header is written and
		// expected until the sub-message flag is set.
		this.bSubMessageFlag = false;
	}

	//	<summary>メッセージ識別IDの取得.</summary>
	//	<returns>メッセージ識別子.</returns>
	public override int GetID()
	{
		return RES_V180_AlreadyGiftRecvFriends.nMsgID;
	}

	//	<summary>要求メッセージの文字列長の取得.</summary>
	//	<returns>文字列長.</returns>
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Serializer.GetIntLength(RES_V180_AlreadyGiftRecvFriends.nMsgID);
		}
		// resultCode comes before the list, in the same position that Save writes it and Load
		// reads it.
		nLength += Serializer.GetIntLength(this.resultCode);
		// Save writes the list count as a raw four-byte int, so it is added as a literal 4. For an
		// empty list the payload is the resultCode length plus 4.
		nLength += 4;  // alreadyRecvFriendsMid length
		foreach(string alreadyRecvFriendsMid in this.alreadyRecvFriendsMid){
			nLength += Serializer.GetStringLength(alreadyRecvFriendsMid, "utf-8");
		}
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
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V180_AlreadyGiftRecvFriends.nMsgID));
		}
		Serializer.SaveInt(stream, this.resultCode);
		// The count is written big-endian ahead of the strings so that Load knows how many to
		// read.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(alreadyRecvFriendsMid.Count));
		foreach(string alreadyRecvFriendsMid in this.alreadyRecvFriendsMid){
			Serializer.SaveString(stream, alreadyRecvFriendsMid, "utf-8");
		}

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
			if (nMsgID != RES_V180_AlreadyGiftRecvFriends.nMsgID)
			{
				throw new RENVIVIAException("RES_V180_AlreadyGiftRecvFriends.Load() - Invalid message identifier");
			}
		}
		this.resultCode = Serializer.LoadInt(stream);
		// Clearing first makes Load replace the list rather than add to entries from an earlier
		// Load.
		this.alreadyRecvFriendsMid.Clear();
		int nAlreadyRecvFriendsMidNum = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		// A zero or negative count reads no strings and leaves the list empty.
		for (int i = 0; i < nAlreadyRecvFriendsMidNum; i++)
		{
			string alreadyRecvFriendsMid = Serializer.LoadString(stream, "utf-8");
			this.alreadyRecvFriendsMid.Add(alreadyRecvFriendsMid);
		}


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
	/// <summary>
	/// The field initializer gives every new instance an empty list, so it can be counted and
	/// enumerated immediately.
	/// </summary>
	public List<string> alreadyRecvFriendsMid = new List<string>();


}
