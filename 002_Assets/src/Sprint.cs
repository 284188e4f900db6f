/*
 * Defines messages for a reward list and for claiming a reward. The list nests data messages, and
 * those in turn nest pairs of int type and int amount. Nested entries go through
 * Serializer.SaveMessage, LoadMessage and GetMessageLength rather than through the entries' own
 * methods. Each container writes a byte count that it keeps in a field apart from its list, so the
 * caller must set that field to the list's Count before saving. Load adds to the lists without
 * clearing them, so each read should go into a new instance.
 */
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;

//服务器通知玩家赛季配置开放
public sealed class RES_SprintRewardList : IMessage
{
    public const int nMsgID = 10511;
    private bool bSubMessageFlag;
    /// <summary>
    /// Save writes lstCount as the count, not lst.Count, and Load reads exactly lstCount entries,
    /// so this field must equal lst.Count whenever Save runs.
    /// </summary>
    public byte lstCount;
    public List<RES_SprintRewardListData> lst = new List<RES_SprintRewardListData>();

    public RES_SprintRewardList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 10511;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(10511);
        }
        num += Serializer.GetByteLength(this.lstCount);
        for (int i = 0; i < this.lst.Count; i++)
        {
            // Each entry's length comes from GetMessageLength, which must agree with what
            // SaveMessage writes for the total to match the bytes that are produced.
            num += Serializer.GetMessageLength(this.lst[i]);
        }
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.lstCount);
        for (int i = 0; i < this.lst.Count; i++)
        {
            RENVIVIA.Translator.Serializer.SaveMessage(stream, this.lst[i]);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 10511)
        {
            throw new RENVIVIAException("RES_SprintRewardList.Load() - Invalid message identifier");
        }
        this.lstCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
        // The loop adds to lst without clearing it first, so loading twice into one instance keeps
        // the entries of both reads.
        for (int i = 0; i < (int)this.lstCount; i++)
        {
            RES_SprintRewardListData rES_SprintRewardListData = new RES_SprintRewardListData();
            RENVIVIA.Translator.Serializer.LoadMessage(stream, rES_SprintRewardListData);
            this.lst.Add(rES_SprintRewardListData);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}


//赛季消息
public sealed class RES_SprintRewardListData : IMessage
{
    /// <summary>
    /// The ID value 10502 is shared with RES_SprintRewardListDataData, so the ID check alone does
    /// not tell these two layouts apart.
    /// </summary>
    public const int nMsgID = 10502;
    private bool bSubMessageFlag;

    //本周赛季奖励ID
    public int rewardId;

    //已经通关的关卡
    public short levelid;

    //剩余时间
    public int leftSeconds;

    //领取状态 0未领取 1已领取 2不可领取
    public byte rewardState;

    //竞速list的个数
    public byte rewardCount;

    //最终的排行榜
    public int rank;

    public List<RES_SprintRewardListDataData> lst = new List<RES_SprintRewardListDataData>();

    public RES_SprintRewardListData()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 10502;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(10502);
        }
        num += Serializer.GetIntLength(this.rewardId);
        num += Serializer.GetShortLength(this.levelid);
        num += Serializer.GetIntLength(this.leftSeconds);
        // rewardCount is the byte written ahead of the nested list, and as with lstCount it must
        // equal lst.Count before Save.
        num += Serializer.GetByteLength(this.rewardState);
        num += Serializer.GetByteLength(this.rewardCount);
        // For example, with the ID included and two nested pairs: ID + int + short + int + byte +
        // byte + two message lengths.
        for (int i = 0; i < this.lst.Count; i++)
        {
            num += Serializer.GetMessageLength(this.lst[i]);
        }
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rewardId);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.levelid);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.leftSeconds);
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.rewardState);
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.rewardCount);
        for (int i = 0; i < this.lst.Count; i++)
        {
            RENVIVIA.Translator.Serializer.SaveMessage(stream, this.lst[i]);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 10502)
        {
            throw new RENVIVIAException("RES_SprintRewardListData.Load() - Invalid message identifier");
        }
        this.rewardId = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.levelid = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.leftSeconds = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.rewardState = RENVIVIA.Translator.Serializer.LoadByte(stream);
        this.rewardCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
        // The nested pairs follow rewardCount directly, so that count decides where in the stream
        // the next list entry begins.
        for (int i = 0; i < (int)this.rewardCount; i++)
        {
            RES_SprintRewardListDataData rES_SprintRewardListDataData = new RES_SprintRewardListDataData();
            RENVIVIA.Translator.Serializer.LoadMessage(stream, rES_SprintRewardListDataData);
            this.lst.Add(rES_SprintRewardListDataData);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

//赛季的list的子消息
public sealed class RES_SprintRewardListDataData : IMessage
{
    /// <summary>
    /// Leaf message of the nesting: two ints after the optional ID.
    /// </summary>
    public const int nMsgID = 10502;
    private bool bSubMessageFlag;

    public int rewardtype;

    public int rewardnum;

    public RES_SprintRewardListDataData()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 10502;
    }

    /// <summary>
    /// Fixed size: the optional ID plus two ints.
    /// </summary>
    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(10502);
        }
        num += Serializer.GetIntLength(this.rewardtype);
        num += Serializer.GetIntLength(this.rewardnum);
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rewardtype);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rewardnum);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 10502)
        {
            throw new RENVIVIAException("RES_SprintRewardListDataData.Load() - Invalid message identifier");
        }
        this.rewardtype = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.rewardnum = RENVIVIA.Translator.Serializer.LoadInt(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

//玩家请求领取赛季奖励
public sealed class REQ_GetSprintReward : IMessage
{
    /// <summary>
    /// Request carrying a long user number and then an int reward ID.
    /// </summary>
    public const int nMsgID = 10520;
    private bool bSubMessageFlag;
    public long userNo;
    public int rewardId;

    public REQ_GetSprintReward()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 10520;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(10520);
        }
        num += Serializer.GetLongLength(this.userNo);
        num += Serializer.GetIntLength(this.rewardId);
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rewardId);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 10520)
        {
            throw new RENVIVIAException("REQ_GetSprintReward.Load() - Invalid message identifier");
        }
        this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.rewardId = RENVIVIA.Translator.Serializer.LoadInt(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}

//服务器通知发送赛季奖励状态
public sealed class RES_GetSprintReward : IMessage
{
    public const int nMsgID = 10521;
    private bool bSubMessageFlag;
    public int rewardid;
    public int errorcode;
    /// <summary>
    /// rewardnum is the serialized count for lst, and it must equal lst.Count before Save because
    /// Load reads exactly that many pairs.
    /// </summary>
    public byte rewardnum;
    public List<RES_SprintRewardListDataData> lst = new List<RES_SprintRewardListDataData>();

    public RES_GetSprintReward()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 10521;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(10521);
        }
        num += Serializer.GetIntLength(this.rewardid);
        num += Serializer.GetIntLength(this.errorcode);
        num += Serializer.GetByteLength(this.rewardnum);
        // The nested pairs are counted through GetMessageLength, the same way as in
        // RES_SprintRewardListData.
        for (int i = 0; i < this.lst.Count; i++)
        {
            num += Serializer.GetMessageLength(this.lst[i]);
        }
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rewardid);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.errorcode);
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.rewardnum);
        for (int i = 0; i < this.lst.Count; i++)
        {
            RENVIVIA.Translator.Serializer.SaveMessage(stream, this.lst[i]);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 10521)
        {
            throw new RENVIVIAException("RES_GetSprintReward.Load() - Invalid message identifier");
        }
        // rewardid and errorcode are read before the count, mirroring the order in Save.
        this.rewardid = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.errorcode = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.rewardnum = RENVIVIA.Translator.Serializer.LoadByte(stream);
        // Pairs are added to lst without clearing it, so a fresh instance is needed for each read.
        for (int i = 0; i < (int)this.rewardnum; i++)
        {
            RES_SprintRewardListDataData rES_SprintRewardListDataData = new RES_SprintRewardListDataData();
            RENVIVIA.Translator.Serializer.LoadMessage(stream, rES_SprintRewardListDataData);
            this.lst.Add(rES_SprintRewardListDataData);
        }
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
