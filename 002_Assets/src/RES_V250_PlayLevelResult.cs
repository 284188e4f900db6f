// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: RES_V250_PlayLevelResult.renvivia
// 		- RES_V250_PlayLevelResult
//
// Namespace:	(none)
// ======================================
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA.Translator;
using RENVIVIA;

/// <summary>
/// Result of playing a level. After the optional ID header it carries scalar result fields, two
/// count-prefixed ranking lists, two flags, three nested ranking messages, a consume flag, the
/// skip-goods message, and a count-prefixed map of goods. GetLength, Save and Load must keep this
/// exact order.
/// </summary>
public sealed class RES_V250_PlayLevelResult : IMessage
{
    public const int nMsgID = 114613306;
    private bool bSubMessageFlag;
    public RES_V250_PlayLevelResult() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetIntLength(resultCode);
        nLength += Serializer.GetUIntLength(levelId);
        nLength += Serializer.GetBooleanLength(isComplete);
        nLength += Serializer.GetBooleanLength(isLevelSkip);
        nLength += Serializer.GetUIntLength(score);
        nLength += Serializer.GetUIntLength(medal);
        nLength += Serializer.GetUIntLength(bonusCoinGather);
        // Save writes the friend list count raw as a four-byte int, so sizeof(int) is added
        // instead of using a Serializer helper. The server list and the goods map below use the
        // same pattern.
        nLength += sizeof(int);
        // Entries are iterated as IMessage so they can be passed to GetMessageLength and
        // SaveMessage. Load refills both lists with concrete FRIEND_LEVEL_SCORE_RANKINGINFO
        // objects.
        foreach (IMessage message in lstFriendLevelScoreRanking)
        {
            nLength += Serializer.GetMessageLength(message);
        }
        nLength += sizeof(int);
        foreach (IMessage message in lstServerLevelScoreRanking)
        {
            nLength += Serializer.GetMessageLength(message);
        }
        nLength += Serializer.GetBooleanLength(isRankingChange);
        nLength += Serializer.GetBooleanLength(isLevelOvertaking);
        // The three nested messages are always counted. isRankingChange and isLevelOvertaking do
        // not decide whether oPlayRanking or oLevelOvertaking appear on the wire.
        nLength += Serializer.GetMessageLength(oPlayRanking);
        nLength += Serializer.GetMessageLength(oLevelOvertaking);
        nLength += Serializer.GetMessageLength(oRankingRewardInfo);
        nLength += Serializer.GetBooleanLength(isItemConsumeOnLevelStart);
        nLength += Serializer.GetMessageLength(levelSkipGoods);
        nLength += sizeof(int);
        foreach (KeyValuePair<uint, GAMEGOODS_V120> item in purchasableGoods)
        {
            nLength += Serializer.GetUIntLength(item.Key);
            nLength += Serializer.GetMessageLength(item.Value);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, resultCode);
        Serializer.SaveUInt(stream, levelId);
        Serializer.SaveBoolean(stream, isComplete);
        Serializer.SaveBoolean(stream, isLevelSkip);
        Serializer.SaveUInt(stream, score);
        Serializer.SaveUInt(stream, medal);
        Serializer.SaveUInt(stream, bonusCoinGather);
        // Each count goes out big-endian via HostToNetworkOrder and comes back through
        // NetworkToHostOrder in Load. For example, a friend list of 2 writes four count bytes
        // followed by two nested messages.
        stream.Write(IPAddress.HostToNetworkOrder(lstFriendLevelScoreRanking.Count));
        foreach (IMessage message in lstFriendLevelScoreRanking)
        {
            Serializer.SaveMessage(stream, message);
        }
        stream.Write(IPAddress.HostToNetworkOrder(lstServerLevelScoreRanking.Count));
        foreach (IMessage message in lstServerLevelScoreRanking)
        {
            Serializer.SaveMessage(stream, message);
        }
        Serializer.SaveBoolean(stream, isRankingChange);
        Serializer.SaveBoolean(stream, isLevelOvertaking);
        // These nested messages are written even when the flags before them are false, so the
        // reader always consumes them at this position.
        Serializer.SaveMessage(stream, oPlayRanking);
        Serializer.SaveMessage(stream, oLevelOvertaking);
        Serializer.SaveMessage(stream, oRankingRewardInfo);
        Serializer.SaveBoolean(stream, isItemConsumeOnLevelStart);
        Serializer.SaveMessage(stream, levelSkipGoods);
        // Goods are written in Dictionary enumeration order, each pair as the key followed by its
        // message. Load rebuilds the map by key.
        stream.Write(IPAddress.HostToNetworkOrder(purchasableGoods.Count));
        foreach (KeyValuePair<uint, GAMEGOODS_V120> item in purchasableGoods)
        {
            Serializer.SaveUInt(stream, item.Key);
            Serializer.SaveMessage(stream, item.Value);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (bSubMessageFlag == false)
        {
            int nMessageID;
            nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID)
            {
                throw new RENVIVIAException("RES_V250_PlayLevelResult.Load() - Invalid message identifier");
            }
        }
        resultCode = Serializer.LoadInt(stream);
        levelId = Serializer.LoadUInt(stream);
        isComplete = Serializer.LoadBoolean(stream);
        isLevelSkip = Serializer.LoadBoolean(stream);
        score = Serializer.LoadUInt(stream);
        medal = Serializer.LoadUInt(stream);
        bonusCoinGather = Serializer.LoadUInt(stream);
        // Clearing first makes Load replace earlier contents. A zero or negative count then leaves
        // the list empty.
        lstFriendLevelScoreRanking.Clear();
        int nFriendLevelScoreRankingCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nFriendLevelScoreRankingCount; i++)
        {
            FRIEND_LEVEL_SCORE_RANKINGINFO info = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, info);
            lstFriendLevelScoreRanking.Add(info);
        }
        lstServerLevelScoreRanking.Clear();
        int nServerLevelScoreRankingCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        // Server ranking entries are built as the same FRIEND_LEVEL_SCORE_RANKINGINFO type as the
        // friend entries.
        for (int i = 0; i < nServerLevelScoreRankingCount; i++)
        {
            FRIEND_LEVEL_SCORE_RANKINGINFO info = new FRIEND_LEVEL_SCORE_RANKINGINFO();
            Serializer.LoadMessage(stream, info);
            lstServerLevelScoreRanking.Add(info);
        }
        isRankingChange = Serializer.LoadBoolean(stream);
        isLevelOvertaking = Serializer.LoadBoolean(stream);
        // These calls load into the instances created by the field initializers instead of
        // assigning new ones. The fields must therefore hold objects before Load runs.
        Serializer.LoadMessage(stream, oPlayRanking);
        Serializer.LoadMessage(stream, oLevelOvertaking);
        Serializer.LoadMessage(stream, oRankingRewardInfo);
        isItemConsumeOnLevelStart = Serializer.LoadBoolean(stream);
        Serializer.LoadMessage(stream, levelSkipGoods);
        purchasableGoods.Clear();
        int nPurchasableGoodsCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nPurchasableGoodsCount; i++)
        {
            uint nKeyItem;
            nKeyItem = Serializer.LoadUInt(stream);
            GAMEGOODS_V120 valItem = new GAMEGOODS_V120();
            Serializer.LoadMessage(stream, valItem);
            // Dictionary.Add throws ArgumentException if a key repeats within the stream, since
            // the map was cleared just before the loop.
            purchasableGoods.Add(nKeyItem, valItem);
        }
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [fe311] - Level Complete Result
    public int resultCode;
    // unique level id
    public uint levelId;
    // level complete flag (TRUE: Success, FALSE: Not Completed)
    public bool isComplete;
    public bool isLevelSkip;
    // player level score
    public uint score;
    // player level medal
    public uint medal;
    public uint bonusCoinGather;
    // friends score
    public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
    // server world score's
    public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
    // player level ranking
    public bool isRankingChange;
    /// <summary>
    /// GetLength, Save and Load use this object directly, so the initializer keeps it present even
    /// when isRankingChange is false.
    /// </summary>
    public LEVE_PLAY_RANKING oPlayRanking = new LEVE_PLAY_RANKING();
    // level friend's overtaking
    public bool isLevelOvertaking;
    public LEVEL_FRIENDS_OVERTAKING oLevelOvertaking = new LEVEL_FRIENDS_OVERTAKING();
    // score ranking share
    public RANKING_SHARE_REWARD oRankingRewardInfo = new RANKING_SHARE_REWARD();
    public bool isItemConsumeOnLevelStart;
    /// <summary>
    /// Always serialized, whatever the value of isLevelSkip.
    /// </summary>
    public GAMEGOODS_V120 levelSkipGoods = new GAMEGOODS_V120();
    /// <summary>
    /// Keyed by uint. Load rebuilds the map from the stream, so the entry order on the wire carries
    /// no meaning.
    /// </summary>
    public Dictionary<uint, GAMEGOODS_V120> purchasableGoods = new Dictionary<uint, GAMEGOODS_V120>();
    //--- Message-Specific Public Properities (END) ---
};
