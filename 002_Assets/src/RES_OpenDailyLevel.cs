//自动生成的代码，不要修改

using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Decodes the reply to message ID 10901, which describes a daily level: a time value, the player's
/// own rank data, reward and leader lists, and collection rewards. Some values appear only behind a
/// preceding flag: the three rank values follow isInRank, and the two king values follow isGetKing.
/// Each list is framed by a one-byte count followed by each element's own serialized form. After
/// the king section, Load reads further trailing sections: a collection receive status and a keyed
/// reward list that it reorders by key.
/// </summary>
public sealed class RES_OpenDailyLevel : IMessage
{
    public const int nMsgID = 10901;
    private bool bSubMessageFlag = false;

    public int lastTime;

    public bool isInRank;

    public int myLevelScroe;

    public byte myLevelTimes;

    public int myRank;

    /// <summary>
    /// Set by Load from the count byte; Save takes its count from rewardRankList itself.
    /// </summary>
    public byte rewardRankListCount;

    public List<DailyLevelRewardInfoBean> rewardRankList = new List < DailyLevelRewardInfoBean > ();

    /// <summary>
    /// Serialized inline rather than through a method of its own: rewardType as a short and
    /// rewardAmount as an int. The (int) and (uint) casts turn an amount of 4294967295 into -1 on
    /// the wire and back again.
    /// </summary>
    public Reward partakeReward = new Reward();

    public byte firstListCount;

    public List<DailyLevelRank> firstList = new List < DailyLevelRank > ();

    public byte maxLevelTimes;

    public bool isGetKing;

    public short myKingCount;

    public int myKingRank;
    //领取情况:是否领取
    public bool isCollectGet;

    public DailyLevelCollectRewardReceive myCollectRewardReceiveStatus = new DailyLevelCollectRewardReceive();
    //奖励列表
    public byte collectRewardMapCount;

    /// <summary>
    /// Filled by Load in ascending order of each entry's _key, not in the order the entries arrive.
    /// </summary>
    public List<DailyLevelCollectRewardInfo> collectRewardList = new List < DailyLevelCollectRewardInfo > ();

    public RES_OpenDailyLevel()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return RES_OpenDailyLevel.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(RES_OpenDailyLevel.nMsgID);
        nLen+=Serializer.GetIntLength(lastTime);
        nLen+=Serializer.GetBooleanLength(isInRank);
        // The three rank values exist on the wire only when isInRank is true; otherwise they are
        // neither counted, written nor read.
        if(isInRank)
        {
        nLen+=Serializer.GetIntLength(myLevelScroe);
        nLen+=Serializer.GetByteLength(myLevelTimes);
        nLen+=Serializer.GetIntLength(myRank);
        }
        nLen+=Serializer.GetByteLength(rewardRankListCount);
        for(int i=0; i<this.rewardRankList.Count; i++)
        {
        nLen+=rewardRankList[i].GetLength();
        }
        nLen+=Serializer.GetShortLength((short) this.partakeReward.rewardType);
        nLen+=Serializer.GetIntLength((int) this.partakeReward.rewardAmount);
        nLen+=Serializer.GetByteLength(firstListCount);
        for(int i=0; i<this.firstList.Count; i++)
        {
        nLen+=firstList[i].GetLength();
        }
        nLen+=Serializer.GetByteLength(maxLevelTimes);
        nLen+=Serializer.GetBooleanLength(isGetKing);
        if (isGetKing)
        {
            nLen += Serializer.GetShortLength(myKingCount);
            nLen += Serializer.GetIntLength(myKingRank);
        }

        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(RES_OpenDailyLevel.nMsgID));
        Serializer.SaveInt(stream, lastTime);
        Serializer.SaveBoolean(stream, isInRank);
        if(isInRank)
        {
        Serializer.SaveInt(stream, myLevelScroe);
        Serializer.SaveByte(stream, myLevelTimes);
        Serializer.SaveInt(stream, myRank);
        }
        // The count goes out as one byte, so the list must hold at most 255 entries; the cast
        // would wrap 256 to 0 and the reader would then misparse the elements that follow.
        Serializer.SaveByte(stream, (byte) this.rewardRankList.Count);
        for(int i=0; i<this.rewardRankList.Count; i++)
        {
        this.rewardRankList[i].Save(stream);
        }
        // Type as a short and amount as an int, the same widths Load reads at this point.
        Serializer.SaveShort(stream, (short) this.partakeReward.rewardType);
        Serializer.SaveInt(stream, (int) this.partakeReward.rewardAmount);
        Serializer.SaveByte(stream, (byte) this.firstList.Count);
        for(int i=0; i<this.firstList.Count; i++)
        {
        this.firstList[i].Save(stream);
        }
        Serializer.SaveByte(stream, maxLevelTimes);
        Serializer.SaveBoolean(stream, isGetKing);
        if(isGetKing)
        {
            Serializer.SaveShort(stream, myKingCount);
            Serializer.SaveInt(stream, myKingRank);
        }

        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_OpenDailyLevel.nMsgID)
                throw new RENVIVIAException("RES_OpenDailyLevel.Load() - Invalid message identifier");
        }
        lastTime=Serializer.LoadInt(stream);
        isInRank=Serializer.LoadBoolean(stream);
        if(isInRank)
        {
        myLevelScroe=Serializer.LoadInt(stream);
        myLevelTimes=Serializer.LoadByte(stream);
        myRank=Serializer.LoadInt(stream);
        }
        // Cleared first so a reused instance holds only this reply's entries.
        this.rewardRankList.Clear();
        // The byte count drives the loop, so a count of 0 leaves the list empty and moves straight
        // on to partakeReward.
        this.rewardRankListCount=Serializer.LoadByte(stream);
        for(int i=0; i<rewardRankListCount; i++)
        {
        DailyLevelRewardInfoBean var_rewardRankList = new DailyLevelRewardInfoBean();
        var_rewardRankList.Load(stream);
        rewardRankList.Add(var_rewardRankList);
        }
        partakeReward.rewardType =(CommonRewardType) Serializer.LoadShort(stream);
        partakeReward.rewardAmount =(uint) Serializer.LoadInt(stream);
        this.firstList.Clear();
        this.firstListCount=Serializer.LoadByte(stream);
        for(int i=0; i<firstListCount; i++)
        {
        DailyLevelRank var_firstList = new DailyLevelRank();
        var_firstList.Load(stream);
        firstList.Add(var_firstList);
        }
        maxLevelTimes=Serializer.LoadByte(stream);
        // Read after maxLevelTimes; the king count and rank follow only when this flag is true.
        isGetKing = Serializer.LoadBoolean(stream);
        if(isGetKing)
        {
            myKingCount = Serializer.LoadShort(stream);
            myKingRank = Serializer.LoadInt(stream);
        }
        //领取情况:是否领取
        isCollectGet = Serializer.LoadBoolean(stream);
        // The receive status is present only when the flag is true; when it is false, the object
        // keeps its earlier contents.
        if (isCollectGet)
        {
            myCollectRewardReceiveStatus.Load(stream);
        }
        //奖励列表
        collectRewardMapCount = Serializer.LoadByte(stream);
        // Entries are first buffered in wire order, with their keys gathered alongside, so that
        // they can be re-emitted in sorted order.
        List<DailyLevelCollectRewardInfo> collectRewardTempList = new List<DailyLevelCollectRewardInfo>();
        List<int> key = new List<int>();
        for (int i = 0; i < collectRewardMapCount; i++)
        {
            DailyLevelCollectRewardInfo tempReward = new DailyLevelCollectRewardInfo();
            tempReward.Load(stream);
            collectRewardTempList.Add(tempReward);
            key.Add(tempReward._key);
        }
        // Sorting the keys alone gives the target order; for example, wire keys 7, 3, 5 become 3,
        // 5, 7.
        key.Sort();
        // For each sorted key, the inner scan appends the first buffered entry with that key, so
        // entries arriving as 7, 3, 5 land in collectRewardList as 3, 5, 7. The work grows with
        // the square of the count, which is at most 255 because the count is a byte.
        for (int i = 0; i < collectRewardMapCount; i++)
        {
            foreach (DailyLevelCollectRewardInfo info in collectRewardTempList)
            {
                if (key[i] == info._key)
                {
                    collectRewardList.Add(info);
                    break;
                }
            }
        }
        return;
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
