/**
 * ファイル名   : RES_V170_SendWakeUpMsgToFriend.cs
 * 作成日時     : 2016/11/06
 * 説明         : おこチョコお誘いの結果を受け取るクラスを定義するファイル.
 */

using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// おこチョコお誘いの結果を受け取るveNo 1.7.0.
// </summary>
public sealed class RES_V170_SendWakeUpMsgToFriend : IMessage
{

    //  <summary>メッセージ識別子.</summary>
    public const int nMsgID = 113848090;


    //  <summary>初期化.</summary>
    public RES_V170_SendWakeUpMsgToFriend()
    {
        // New instances start in standalone mode, so the four-byte ID header is written and
        // expected until the sub-message flag is set.
        this.bSubMessageFlag = false;
    }

    //  <summary>メッセージ識別IDの取得.</summary>
    //  <returns>メッセージ識別子.</returns>
    public override int GetID()
    {
        return RES_V170_SendWakeUpMsgToFriend.nMsgID;
    }

    //  <summary>要求メッセージの文字列長の取得.</summary>
    //  <returns>文字列長.</returns>
    public override int GetLength()
    {
        int nLength = 0;

        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(RES_V170_SendWakeUpMsgToFriend.nMsgID);
        }
        // The fields are counted in the same order that Save writes them: resultCode, friendsMid,
        // currentInviteCount, hasReward, reward.
        nLength += Serializer.GetIntLength(this.resultCode);
        nLength += Serializer.GetStringLength(this.friendsMid, "utf-8");
        nLength += Serializer.GetUIntLength(this.currentInviteCount);
        nLength += Serializer.GetBooleanLength(this.hasReward);
        // reward is counted and written whether or not hasReward is true, so the payload always
        // carries a full reward message.
        nLength += Serializer.GetMessageLength(this.reward);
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
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V170_SendWakeUpMsgToFriend.nMsgID));
        }


        // This write order must match the read order in Load. Moving any one call shifts every
        // field after it.
        Serializer.SaveInt(stream, this.resultCode);
        Serializer.SaveString(stream, this.friendsMid, "utf-8");
        Serializer.SaveUInt(stream, this.currentInviteCount);
        Serializer.SaveBoolean(stream, this.hasReward);
        // reward is written last, so its size does not affect where the other fields sit.
        Serializer.SaveMessage(stream, this.reward);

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
            if (nMsgID != RES_V170_SendWakeUpMsgToFriend.nMsgID)
            {
                throw new RENVIVIAException("RES_V170_SendWakeUpMsgToFriend.Load() - Invalid message identifier");
            }
        }

        // The fields are read back in the same order that Save wrote them.
        this.resultCode = Serializer.LoadInt(stream);
        this.friendsMid = Serializer.LoadString(stream, "utf-8");
        this.currentInviteCount = Serializer.LoadUInt(stream);
        this.hasReward = Serializer.LoadBoolean(stream);
        // LoadMessage fills the existing reward object in place instead of assigning a new one.
        // This relies on reward already holding an instance, which the field initializer provides.
        Serializer.LoadMessage(stream, this.reward);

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


    /// <summary>
    /// The flag is private, while the result fields are public and are read after Load.
    /// </summary>
    private bool bSubMessageFlag;
    public int resultCode;
    public string friendsMid;
    public uint currentInviteCount;
    public bool hasReward;
    /// <summary>
    /// Created here so that GetLength, Save and Load always have an object to measure, write or
    /// fill.
    /// </summary>
    public RENVIVIAFixedReward reward = new RENVIVIAFixedReward();

}
