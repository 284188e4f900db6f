/*
 * Carries one daily-level response message (ID 10941) between its binary wire form and public
 * fields: the player's rank and score, reward and leaderboard lists, the "king" standing,
 * collection rewards and the most recent rewards. GetLength adds up the encoded size, Save writes
 * the fields and Load reads them back in a fixed order. Each list is preceded by a one-byte count,
 * and several groups only appear on the wire after a boolean that is true. The sub-message flag
 * decides whether the message ID header is included, so set it before calling GetLength, Save or
 * Load.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;

using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


public sealed class RES_V244_OpenDailyLevel : IMessage
{
    /// <summary>
    /// Identifier written at the head of the message unless it is nested as a sub-message; Load
    /// rejects a stream whose header differs.
    /// </summary>
    public const int nMsgID = 10941; 
    
    /// <summary>
    /// When true, GetLength, Save and Load all leave out the ID header.
    /// </summary>
    private bool bSubMessageFlag;            
    
    public int lastTime;
    public bool isInRank;
    public int myLevelScroe;
    public byte myLevelTimes;
    public int myRank;
    public List<DailyLevelRewardInfoBean> rewardRankList = new List<DailyLevelRewardInfoBean>();
    /// <summary>
    /// Count fields are filled by Load from the stream; Save writes rewardRankList.Count and
    /// firstList.Count instead of these two.
    /// </summary>
    public byte rewardRankListCount;
    public Reward partakeReward = new Reward();
    public List<DailyLevelRank> firstList = new List<DailyLevelRank>();
    public byte firstListCount;
    public byte maxLevelTimes;
    public bool isGetKing;
    public short myKingCount;
    public int myKingRank;
    public bool isCollectGet;
    public DailyLevelCollectRewardReceive myCollectRewardReceiveStatus = new DailyLevelCollectRewardReceive();
    public byte collectRewardMapCount;
    public List<DailyLevelCollectRewardInfo> collectRewardList = new List<DailyLevelCollectRewardInfo>();
    public bool isHaveReceiveReward;
    public DailyLevelRewardReceiveBean rewardReceiveInfo = new DailyLevelRewardReceiveBean();
    public List<RefreshReward> lastReward = new List<RefreshReward>();
    public byte lastRewardCount;

    public RES_V244_OpenDailyLevel()
    {
        bSubMessageFlag = false;   
    }    
    
    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        
        if (!bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID); 
        }    
        nLength += Serializer.GetIntLength(lastTime);
        nLength += Serializer.GetBooleanLength(isInRank);
        // Score, times and rank are only on the wire when isInRank is true; otherwise Load leaves
        // these fields at their earlier values.
        if (isInRank == true)
        {
            nLength += Serializer.GetIntLength(myLevelScroe);
            nLength += Serializer.GetByteLength(myLevelTimes);
            nLength += Serializer.GetIntLength(myRank);
        }
        // The count byte's size comes from the field, but the entries' sizes are summed over the
        // list itself.
        nLength += Serializer.GetByteLength(rewardRankListCount);
        for (int i = 0 ; i < rewardRankList.Count ; ++i)
        {
            nLength += rewardRankList[i].GetLength();
        }    
        // partakeReward is encoded as a short type and an int amount, cast from its own field
        // types.
        nLength += Serializer.GetShortLength((short)partakeReward.rewardType);
        nLength += Serializer.GetIntLength((int)partakeReward.rewardAmount);
        nLength += Serializer.GetByteLength(firstListCount);
        for (int i = 0 ; i < firstList.Count ; ++i)
        {
            nLength += firstList[i].GetLength();
        }    
        nLength += Serializer.GetByteLength(maxLevelTimes);
        nLength += Serializer.GetBooleanLength(isGetKing);
        if (isGetKing == true)
        {
            nLength += Serializer.GetShortLength(myKingCount);
            nLength += Serializer.GetIntLength(myKingRank);
        }
        nLength += Serializer.GetBooleanLength(isHaveReceiveReward);
        if (isHaveReceiveReward)
        {
            nLength += rewardReceiveInfo.GetLength();
        }
        nLength += Serializer.GetByteLength(lastRewardCount);
        // The loop is bounded by lastRewardCount, which Save sets from lastReward.Count and Load
        // sets from the stream.
        for (int i = 0 ; i < lastRewardCount ; ++i)
        {
            nLength += Serializer.GetShortLength((short)lastReward[i].packItemType);
            nLength += Serializer.GetIntLength((int)lastReward[i].packItemAmount);
        }

        return nLength;
    }

	public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            // The ID is converted to network (big-endian) byte order; Load converts it back with
            // NetworkToHostOrder.
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
        }
        Serializer.SaveInt(stream, lastTime);
        Serializer.SaveBoolean(stream, isInRank);
        if (isInRank)
        {
            Serializer.SaveInt(stream, myLevelScroe);
            Serializer.SaveByte(stream, myLevelTimes);
            Serializer.SaveInt(stream, myRank);
        }
        // The count is cast to a byte, so each list must hold at most 255 entries for the count to
        // match what follows.
        Serializer.SaveByte(stream, (byte)rewardRankList.Count);
        for ( int i = 0 ; i < rewardRankList.Count ; ++i )
        {
            rewardRankList[i].Save(stream);
        }
        Serializer.SaveShort(stream, (short)partakeReward.rewardType);
        Serializer.SaveInt(stream, (int)partakeReward.rewardAmount);
        Serializer.SaveByte(stream, (byte)firstList.Count);
        for ( int i = 0 ; i < firstList.Count ; ++i )
        {
            firstList[i].Save(stream);
        }
        Serializer.SaveByte(stream, maxLevelTimes);
        Serializer.SaveBoolean(stream, isGetKing);
        if (isGetKing)
        {
            Serializer.SaveShort(stream, myKingCount);
            Serializer.SaveInt(stream, myKingRank);
        }
        Serializer.SaveBoolean(stream, isHaveReceiveReward);
        if (isHaveReceiveReward)
        {
            rewardReceiveInfo.Save(stream);
        }
        // Refreshes the count from the list before writing, so the count byte and the loop agree
        // with the actual entries.
        lastRewardCount = (byte)lastReward.Count;
        Serializer.SaveByte(stream, lastRewardCount);
        for (int i = 0; i < lastRewardCount; i++)
        {
            Serializer.SaveShort(stream, lastReward[i].packItemType);
            Serializer.SaveInt(stream, lastReward[i].packItemAmount);
        }
    }

	public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // A mismatched ID throws before any field is read, so a stream holding another message
            // fails early.
            int nIdentifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != nIdentifier)
            {
                throw new RENVIVIAException("RES_V244_OpenDailyLevel.Load() - Invalid message identifier");
            }
        }
        lastTime = Serializer.LoadInt(stream);
        isInRank = Serializer.LoadBoolean(stream);
        if (isInRank)
        {
            myLevelScroe = Serializer.LoadInt(stream);
            myLevelTimes = Serializer.LoadByte(stream);
            myRank = Serializer.LoadInt(stream);
        }
        // Clearing first makes a repeated Load replace the list rather than append to it.
        rewardRankList.Clear();
        rewardRankListCount = Serializer.LoadByte(stream);
        for ( int i = 0 ; i < rewardRankListCount ; ++i )
        {
            DailyLevelRewardInfoBean value = new DailyLevelRewardInfoBean();
            value.Load(stream);
            rewardRankList.Add(value);
        }
        // The short becomes a CommonRewardType, and the int is reinterpreted as uint, so -1 on the
        // wire becomes 4294967295.
        partakeReward.rewardType = (CommonRewardType)Serializer.LoadShort(stream);
        partakeReward.rewardAmount = (uint)Serializer.LoadInt(stream);
        firstList.Clear();
        firstListCount = Serializer.LoadByte(stream);
        for ( int i = 0 ; i < firstListCount ; ++i )
        {
            DailyLevelRank value = new DailyLevelRank();
            value.Load(stream);
            firstList.Add(value);
        }
        maxLevelTimes = Serializer.LoadByte(stream);
        isGetKing = Serializer.LoadBoolean(stream);
        if (isGetKing)
        {
            myKingCount = Serializer.LoadShort(stream);
            myKingRank = Serializer.LoadInt(stream);
        }

        // The collection-reward status block is only present when this flag reads true.
        isCollectGet = Serializer.LoadBoolean(stream);
        if (isCollectGet)
        {
            myCollectRewardReceiveStatus.Load(stream);
        }

        // Collection rewards are read into a temporary list and then added in ascending _key
        // order. For example, keys loaded as 7, 3, 5 are sorted to 3, 5, 7, and each pass scans
        // tempList for the first item with that key.
        collectRewardMapCount = Serializer.LoadByte(stream);
        var tempList = new List<DailyLevelCollectRewardInfo>();
        var tempKeyList = new List<int>();
        for (int i = 0; i < collectRewardMapCount; i++)
        {
            DailyLevelCollectRewardInfo value = new DailyLevelCollectRewardInfo();
            value.Load(stream);
            tempList.Add(value);
            tempKeyList.Add(value._key);
        }
        tempKeyList.Sort();
        for (int i = 0; i < collectRewardMapCount; i++)
        {
            foreach (var item in tempList)
            {
                if (tempKeyList[i] == item._key)
                {
                    collectRewardList.Add(item);
                    break;
                }
            }
        }
        
        // The receive info is only on the wire when this flag is true.
        isHaveReceiveReward = Serializer.LoadBoolean(stream);
        if (isHaveReceiveReward)
        {
            rewardReceiveInfo.Load(stream);
        }

        lastReward.Clear();
        // Each last reward is read inline as a short item type followed by an int amount, with no
        // nested Load call.
        lastRewardCount = Serializer.LoadByte(stream);
        for (int i = 0; i < lastRewardCount; i++)
        {
            RefreshReward value = new RefreshReward();
            value.packItemType = Serializer.LoadShort(stream);
            value.packItemAmount = Serializer.LoadInt(stream);
            lastReward.Add(value);
        }
    }

	/// <summary>
	/// Set this before GetLength, Save or Load, because all three check it to decide whether to
	/// handle the ID header.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

	public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
