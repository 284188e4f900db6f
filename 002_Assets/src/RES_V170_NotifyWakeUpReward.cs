/**
 * ファイル名   : RES_V170_NotifyWakeUpReward.cs
 * 作成日時     : 2016/11/06
 * 説明         : おこチョコ報酬通知のメッセージクラスを定義するファイル.
 */

using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// おこチョコ報酬通知のメッセージveNo 1.7.0.
// </summary>
public sealed class RES_V170_NotifyWakeUpReward : IMessage
{

    //  <summary>メッセージ識別子.</summary>
    public const int nMsgID = 15071914;


    //  <summary>初期化.</summary>
    public RES_V170_NotifyWakeUpReward()
    {
        // New instances start in standalone mode, so the four-byte ID header is written and
        // expected until the sub-message flag is set.
        this.bSubMessageFlag = false;
    }

    //  <summary>メッセージ識別IDの取得.</summary>
    //  <returns>メッセージ識別子.</returns>
    public override int GetID()
    {
        return RES_V170_NotifyWakeUpReward.nMsgID;
    }

    //  <summary>要求メッセージの文字列長の取得.</summary>
    //  <returns>文字列長.</returns>
    public override int GetLength()
    {
        int nLength = 0;

        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(RES_V170_NotifyWakeUpReward.nMsgID);
        }
        // Save writes the reward count as a raw four-byte int, so it is added as a literal 4. An
        // empty list gives just the header plus 4.
        nLength += 4; // RENVIVIAFixedReward rewards length
        // Inside this loop, rewards names a single element, while this.rewards is the list.
        foreach (RENVIVIAFixedReward rewards in this.rewards)
        {
            nLength += Serializer.GetMessageLength(rewards);
        }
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
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V170_NotifyWakeUpReward.nMsgID));
        }
        // The count is written big-endian before the entries so that Load knows how many reward
        // messages to read.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(rewards.Count));
        foreach (RENVIVIAFixedReward rewards in this.rewards)
        {
            Serializer.SaveMessage(stream, rewards);
        }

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
            if (nMsgID != RES_V170_NotifyWakeUpReward.nMsgID)
            {
                throw new RENVIVIAException("RES_V170_NotifyWakeUpReward.Load() - Invalid message identifier");
            }
        }
        // Clearing first makes Load replace the list instead of appending to rewards from an
        // earlier Load.
        this.rewards.Clear();
        // A zero or negative count leaves the list empty, because the loop then runs no times.
        int nRewardNum = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nRewardNum; i++)
        {
            // Each entry gets a new object, so list elements never share one instance.
            RENVIVIAFixedReward rewards = new RENVIVIAFixedReward();
            Serializer.LoadMessage(stream, rewards);
            this.rewards.Add(rewards);
        }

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
    /// The field initializer gives every new instance an empty list, so GetLength, Save and Load
    /// can enumerate it immediately.
    /// </summary>
    public List<RENVIVIAFixedReward> rewards = new List<RENVIVIAFixedReward>();

}
