/**
 * ファイル名   : REQ_RubyPromotionPopup.cs
 * 作成日時     : 2017/01/19
 * 説明         : ルビー購入のタイミングを変更するために、WebAPI「プロモーション用ポップアップ通知確認API」を拡張するリクエスト.
 */

using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// WebAPI「プロモーション用ポップアップ通知確認API」を拡張するリクエストveNo 1.0.0.
// </summary>
public sealed class REQ_RubyPromotionPopup : IMessage
{

    //  <summary>メッセージ識別子.</summary>
    public const int nMsgID = 178384314;


    //  <summary>初期化.</summary>
    public REQ_RubyPromotionPopup()
    {
        // New instances start in standalone mode, so Save writes and Load expects the four-byte
        // message ID header until SetSubMessageFlag(true) is called.
        this.bSubMessageFlag = false;
    }

    //  <summary>メッセージ識別IDの取得.</summary>
    //  <returns>メッセージ識別子.</returns>
    public override int GetID()
    {
        return REQ_RubyPromotionPopup.nMsgID;
    }

    //  <summary>要求メッセージの文字列長の取得.</summary>
    //  <returns>文字列長.</returns>
    public override int GetLength()
    {
        int nLength = 0;

        // GetLength must add the same fields in the same order that Save writes them. The ID is
        // counted only when the message is not embedded as a sub-message.
        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(REQ_RubyPromotionPopup.nMsgID);
        }
        nLength += Serializer.GetLongLength(this.userNo);
        nLength += Serializer.GetUIntLength(this.promotionPopupType);
        nLength += Serializer.GetLongLength(this.messageSequence);
        return nLength;
    }

    /**
     * @brief       DQM Management Server APIに変換データを送信.
     *
     *              DQM Management Server APIに変換データを送信する
     * @param[in]   BinaryWriter writer
     * @return      void
     */
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The ID is converted to big-endian before BinaryWriter writes its four bytes, and
            // Load reverses this with NetworkToHostOrder.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_RubyPromotionPopup.nMsgID));
        }
        Serializer.SaveLong(stream, this.userNo);
        Serializer.SaveUInt(stream, this.promotionPopupType);
        Serializer.SaveLong(stream, this.messageSequence);
    }

    /**
     * @brief       XDRバイナリからメッセージオブジェクトに変換.
     *
     *              XDRバイナリからメッセージオブジェクトに変換する
     * @param[in]   BinaryReader reader
     * @return      void
     */
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            // A mismatch throws before any field is read, so userNo, promotionPopupType and
            // messageSequence keep their previous values.
            if (nMsgID != REQ_RubyPromotionPopup.nMsgID)
            {
                throw new RENVIVIAException("REQ_RubyPromotionPopup.Load() - Invalid message identifier");
            }
        }
        // Fields are read in exactly the order Save wrote them. Reordering either side shifts
        // every later field.
        this.userNo = Serializer.LoadLong(stream);
        this.promotionPopupType = Serializer.LoadUInt(stream);
        this.messageSequence = Serializer.LoadLong(stream);
    }

    /**
     * @brief       XDRサブメッセージフラグの設定.
     *
     *              XDRサブメッセージのフラグを設定する。
     * @param[in]   bool bSubMessageFlag
     * @return      void
     */
    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        // The writer and the reader must agree on this flag. If they don't, the reader either
        // takes the first four bytes of userNo as an ID or reads the ID as part of userNo.
        this.bSubMessageFlag = bSubMessageFlag;
    }

    /**
     * @brief       XDRサブメッセージフラグの取得.
     *
     *              XDRサブメッセージのフラグを取得する。
     * @param[in]   なし
     * @return      bool サブメッセージフラグ
     */
    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }


    /// <summary>
    /// Only the flag is private. The payload fields are public and are set directly before Save or
    /// read after Load.
    /// </summary>
    private bool bSubMessageFlag;
    public long userNo;
    public uint promotionPopupType;
    public long messageSequence;


}
