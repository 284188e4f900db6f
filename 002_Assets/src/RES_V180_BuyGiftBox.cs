/**
 * ファイル名   : RES_V180_BuyGiftBox.cs
 * 作成日時     : 2016/09/28
 * 説明         : ギフト商品購入のメッセージクラスを定義するファイル.
 */

using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// ギフト商品購入のメッセージveNo 1.8.0.
// </summary>
public sealed class RES_V180_BuyGiftBox : IMessage
{

	//	<summary>メッセージ識別子.</summary>
	public const int nMsgID = 33061914;


	//	<summary>初期化.</summary>
	public RES_V180_BuyGiftBox()
	{
		this.bSubMessageFlag = false;
	}

	//	<summary>メッセージ識別IDの取得.</summary>
	//	<returns>メッセージ識別子.</returns>
	public override int GetID()
	{
		return RES_V180_BuyGiftBox.nMsgID;
	}

	//	<summary>要求メッセージの文字列長の取得.</summary>
	//	<returns>文字列長.</returns>
	public override int GetLength()
	{
		int nLength = 0;

		if (!this.bSubMessageFlag)
		{
			nLength += Serializer.GetIntLength(RES_V180_BuyGiftBox.nMsgID);
		}
		// Must match Save and Load field for field: resultCode, friendMid, currentRuby.
		nLength += Serializer.GetIntLength(this.resultCode);
		// utf-8 here must match SaveString and LoadString, or the length differs from the written
		// bytes for non-ASCII text.
		nLength += Serializer.GetStringLength(this.friendMid, "utf-8");
		nLength += Serializer.GetIntLength(this.currentRuby);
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
			// The identifier is written in network (big-endian) order and reversed by
			// NetworkToHostOrder in Load.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V180_BuyGiftBox.nMsgID));
		}
		Serializer.SaveInt(stream, this.resultCode);
		Serializer.SaveString(stream, this.friendMid, "utf-8");
		Serializer.SaveInt(stream, this.currentRuby);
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
			// A wrong identifier throws before any field is read, leaving all three unchanged.
			if (nMsgID != RES_V180_BuyGiftBox.nMsgID)
			{
				throw new RENVIVIAException("RES_V180_BuyGiftBox.Load() - Invalid message identifier");
			}
		}
		this.resultCode = Serializer.LoadInt(stream);
		this.friendMid = Serializer.LoadString(stream, "utf-8");
		this.currentRuby = Serializer.LoadInt(stream);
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
	public string friendMid;
	public int currentRuby;


}
