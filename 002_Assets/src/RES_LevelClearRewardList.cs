// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: RES_LevelClearRewardList.renvivia
// 		- RES_LevelClearRewardList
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
/// Response holding a map from uint keys to LEVEL_CLEAR_REWARD_INFO values. It is serialized as the
/// optional ID header, a four-byte entry count, then each key followed by its nested value message.
/// </summary>
public sealed class RES_LevelClearRewardList : IMessage
{
    public const int nMsgID = 211508154;
    private bool bSubMessageFlag;
    public RES_LevelClearRewardList() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        // Save writes the count raw as a four-byte int, so sizeof(int) is added directly instead
        // of going through a Serializer helper. Each pair then adds its key length and its nested
        // message length.
        nLength += sizeof(int);
        foreach (KeyValuePair<uint, LEVEL_CLEAR_REWARD_INFO> item in levelClearRewardMap)
        {
            nLength += Serializer.GetUIntLength(item.Key);
            nLength += Serializer.GetMessageLength(item.Value);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        // The count is written big-endian through HostToNetworkOrder, matching the
        // NetworkToHostOrder in Load. An empty map writes only these four bytes after the header.
        stream.Write(IPAddress.HostToNetworkOrder(levelClearRewardMap.Count));
        // Pairs are written in Dictionary enumeration order. Load rebuilds the map by key, so the
        // order on the wire carries no meaning.
        foreach (KeyValuePair<uint, LEVEL_CLEAR_REWARD_INFO> item in levelClearRewardMap)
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
                throw new RENVIVIAException("RES_LevelClearRewardList.Load() - Invalid message identifier");
            }
        }
        // Clearing before reading makes Load replace earlier contents instead of merging into
        // them.
        levelClearRewardMap.Clear();
        // A count of zero, or a negative count, skips the loop and leaves the map empty.
        int nLevelClearRewardMapCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nLevelClearRewardMapCount; i++)
        {
            uint nKeyItem;
            nKeyItem = Serializer.LoadUInt(stream);
            // A fresh instance is created for each entry, so each map value is a separate object
            // filled by LoadMessage.
            LEVEL_CLEAR_REWARD_INFO valItem = new LEVEL_CLEAR_REWARD_INFO();
            Serializer.LoadMessage(stream, valItem);
            // Dictionary.Add throws ArgumentException if a key repeats. Because the map was
            // cleared above, only a key repeated within this stream can trigger it.
            levelClearRewardMap.Add(nKeyItem, valItem);
        }
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [f1062] - Clear Reward List of No Result
    public Dictionary<uint, LEVEL_CLEAR_REWARD_INFO> levelClearRewardMap = new Dictionary<uint, LEVEL_CLEAR_REWARD_INFO>();
    //--- Message-Specific Public Properities (END) ---
};
