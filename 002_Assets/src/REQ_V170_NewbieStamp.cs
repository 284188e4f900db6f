/**
 * ファイル名   : REQ_V170_NewbieStamp.cs
 * 作成日時     : 2016/09/29
 * 説明         : 初ログイン時新規スタンプ情報取得APIのメッセージクラスを定義するファイル.
 */

using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// 初ログイン時新規スタンプ情報取得APIのメッセージveNo 1.7.0.
// </summary>
public sealed class REQ_V170_NewbieStamp : IMessage
{

    //  <summary>メッセージ識別子.</summary>
    public const int nMsgID = 10230;


    //  <summary>初期化.</summary>
    public REQ_V170_NewbieStamp()
    {
        // The fields are declared at the end of the class. The flag starts false, so a top-level
        // message carries its identifier.
        this.bSubMessageFlag = false;
    }

    //  <summary>メッセージ識別IDの取得.</summary>
    //  <returns>メッセージ識別子.</returns>
    public override int GetID()
    {
        return REQ_V170_NewbieStamp.nMsgID;
    }

    //  <summary>要求メッセージの文字列長の取得.</summary>
    //  <returns>文字列長.</returns>
    public override int GetLength()
    {
        int nLength = 0;

        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(REQ_V170_NewbieStamp.nMsgID);
        }
        // The body is userNo alone.
        nLength += Serializer.GetLongLength(this.userNo);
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
            // The identifier is written big-endian; Load reverses it.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(REQ_V170_NewbieStamp.nMsgID));
        }

        Serializer.SaveLong(stream, this.userNo);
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
            // This local hides the constant, so the comparison has to use the class-qualified
            // name.
            int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != REQ_V170_NewbieStamp.nMsgID)
            {
                throw new RENVIVIAException("REQ_V170_NewbieStamp.Load() - Invalid message identifier");
            }
        }

        //long禁止要求
        this.userNo = Serializer.LoadLong(stream);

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


    private bool bSubMessageFlag;
    /// <summary>
    /// The only field on the wire; read and written as a long.
    /// </summary>
    public long userNo;

}
