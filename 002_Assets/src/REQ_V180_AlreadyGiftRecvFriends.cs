/**
 * ファイル名   : REQ_V180_AlreadyGiftRecvFriends.cs
 * 作成日時     : 2016/09/28
 * 説明         : 送信済みフレンドのMID取得リクエストのメッセージクラスを定義するファイル.
 */

using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// 送信済みフレンドのMID取得リクエストのメッセージveNo 1.8.0.
// </summary>
public sealed class REQ_V180_AlreadyGiftRecvFriends : IMessage
{

	//	<summary>メッセージ識別子.</summary>
	public const int nMsgID = 109746026;


	//	<summary>初期化.</summary>
	public REQ_V180_AlreadyGiftRecvFriends()
	{
		// Standalone, this request is nothing but the identifier header. With the sub-message flag
		// set, it encodes to zero bytes.
		this.bSubMessageFlag = false;
	}

	//	<summary>メッセージ識別IDの取得.</summary>
	//	<returns>メッセージ識別子.</returns>
	public override int GetID()
	{
		return REQ_V180_AlreadyGiftRecvFriends.nMsgID;
	}

	//	<summary>要求メッセージの文字列長の取得.</summary>
	//	<returns>文字列長.</returns>
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			// This is the only counted item, matching Save, which writes only this header and no
			// body.
			nLength += Serializer.GetIntLength(REQ_V180_AlreadyGiftRecvFriends.nMsgID);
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
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_V180_AlreadyGiftRecvFriends.nMsgID));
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
			// Checking the identifier is all Load does, since nothing follows it in the stream.
			if (nMsgID != REQ_V180_AlreadyGiftRecvFriends.nMsgID)
			{
				throw new RENVIVIAException("REQ_V180_AlreadyGiftRecvFriends.Load() - Invalid message identifier");
			}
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


}
