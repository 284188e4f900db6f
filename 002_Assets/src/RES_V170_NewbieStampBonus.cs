/**
 * ファイル名   : RES_V170_NewbieStampBonus.cs
 * 作成日時     : 2016/09/29
 * 説明         : 新規スタンプボーナスのメッセージクラスを定義するファイル.
 */

using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// 新規スタンプボーナスのメッセージveNo 1.7.0.
// </summary>
public sealed class RES_V170_NewbieStampBonus : IMessage
{

    //  <summary>メッセージ識別子.</summary>
    public const int nMsgID = 10234;


    //  <summary>初期化.</summary>
    public RES_V170_NewbieStampBonus()
    {
        // New instances start in standalone mode, so the four-byte ID header is written and
        // expected until the sub-message flag is set.
        this.bSubMessageFlag = false;
    }

    //  <summary>メッセージ識別IDの取得.</summary>
    //  <returns>メッセージ識別子.</returns>
    public override int GetID()
    {
        return RES_V170_NewbieStampBonus.nMsgID;
    }

    //  <summary>要求メッセージの文字列長の取得.</summary>
    //  <returns>文字列長.</returns>
    public override int GetLength()
    {
        int nLength = 0;

        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(RES_V170_NewbieStampBonus.nMsgID);
        }
        // The payload is isReward followed by rewardDay, in the same order that Save writes and
        // Load reads.
        nLength += Serializer.GetBooleanLength(this.isReward);
        nLength += Serializer.GetIntLength(this.rewardDay);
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
            // The ID is written big-endian, and only in standalone mode, to match the check at the
            // start of Load.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V170_NewbieStampBonus.nMsgID));
        }

        Serializer.SaveBoolean(stream, this.isReward);
        Serializer.SaveInt(stream, this.rewardDay);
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
            // A mismatch throws before any field is read, so isReward and rewardDay keep their
            // earlier values.
            if (nMsgID != RES_V170_NewbieStampBonus.nMsgID)
            {
                throw new RENVIVIAException("RES_V170_NewbieStampBonus.Load() - Invalid message identifier");
            }
        }

        // The order matters here: swapping these two reads would take bytes of the int as the
        // boolean, and the reverse.
        this.isReward = Serializer.LoadBoolean(stream);
        this.rewardDay = Serializer.LoadInt(stream);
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
        // The writer and the reader must agree on this flag, or the reader misplaces the first
        // four bytes.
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
    /// The payload fields are public and are set directly before Save or read after Load.
    /// </summary>
    public bool isReward;
    public int rewardDay;

}
