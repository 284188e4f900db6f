/**
 * ファイル名   : RES_V170_EventDataSync.cs
 * 作成日時     : 2016/10/17
 * 説明         : 汎用イベント状況一覧API.cs（完了済みのみ）のメッセージクラスを定義するファイル.
 */

using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


// <summary>
// 汎用イベント状況一覧API.cs（完了済みのみ）のメッセージveNo 1.7.0.
// </summary>
public sealed class RES_V170_EventDataSync : IMessage
{

    //  <summary>メッセージ識別子.</summary>
    public const int nMsgID = 147556410;


    //  <summary>初期化.</summary>
    public RES_V170_EventDataSync()
    {
        // New instances start in standalone mode, so the four-byte ID header is written and
        // expected until the sub-message flag is set.
        this.bSubMessageFlag = false;
    }

    //  <summary>メッセージ識別IDの取得.</summary>
    //  <returns>メッセージ識別子.</returns>
    public override int GetID()
    {
        return RES_V170_EventDataSync.nMsgID;
    }

    //  <summary>要求メッセージの文字列長の取得.</summary>
    //  <returns>文字列長.</returns>
    public override int GetLength()
    {
        int nLength = 0;

        if (!this.bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(RES_V170_EventDataSync.nMsgID);
        }
        // Save writes the entry count as a raw four-byte int, so it is added here as a literal 4
        // rather than through Serializer. An empty dictionary therefore adds only these 4 bytes
        // after the header.
        nLength += 4;  // Dictionary<string, string>.Count
        // Each entry adds its key and then its value, which matches the pair order that Save
        // writes and Load reads.
        foreach (KeyValuePair<string, string> eventStatus in this.eventStatus)
        {
            nLength += Serializer.GetStringLength(eventStatus.Key, "utf-8");
            nLength += Serializer.GetStringLength(eventStatus.Value, "utf-8");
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
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_V170_EventDataSync.nMsgID));
        }
        // The count is written big-endian before the pairs so that Load knows how many key/value
        // pairs follow.
        stream.Write(System.Net.IPAddress.HostToNetworkOrder(eventStatus.Count));  // Dictionary<string, string>.Count
        // The order of entries on the wire follows the dictionary's enumeration order. Load
        // re-adds them by key.
        foreach (KeyValuePair<string, string> eventStatus in this.eventStatus)
        {
            Serializer.SaveString(stream, eventStatus.Key, "utf-8");
            Serializer.SaveString(stream, eventStatus.Value, "utf-8");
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
            if (nMsgID != RES_V170_EventDataSync.nMsgID)
            {
                throw new RENVIVIAException("RES_V170_EventDataSync.Load() - Invalid message identifier");
            }
        }
        // Clearing first makes Load replace, rather than merge with, any entries left from an
        // earlier Load or added by the caller.
        this.eventStatus.Clear();
        // A zero or negative count leaves the dictionary empty, because the loop then runs no
        // times.
        int nEventStatusNum = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nEventStatusNum; i++)
        {
                string key = Serializer.LoadString(stream, "utf-8");
                string value = Serializer.LoadString(stream, "utf-8");
                // Dictionary.Add throws on a repeated key. A stream containing a duplicate key
                // therefore aborts Load, and the entries read before it stay in the dictionary.
                this.eventStatus.Add(key, value);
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
    /// The field initializer gives every new instance an empty dictionary, so GetLength, Save and
    /// Load can enumerate it straight away.
    /// </summary>
    public Dictionary<string, string> eventStatus = new Dictionary<string, string>();

}
