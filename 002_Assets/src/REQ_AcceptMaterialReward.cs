/*
 * Builds and parses the request to claim one material reward from a turntable. It carries the
 * user, turntable, period, accepted-reward and reward ids. GetLength, Save and Load walk these
 * fields in one fixed order, and the sub-message flag decides whether the leading message id is
 * part of the bytes.
 */
using System.IO;
using RENVIVIA.Translator;
/// <summary>
/// 领取物料奖励
/// </summary>
public sealed class REQ_AcceptMaterialReward : RENVIVIA.IMessage
{
    //消息ID
    public const int nMsgID = 10630;
    /// <summary>
    /// When true, the message sits inside another one, so the leading id is not counted, not
    /// written and not expected on read. The constructor sets it to false.
    /// </summary>
    private bool bSubMessageFlag;

    /// <summary>
    /// 用户Id
    /// </summary>
    public long nUserNo;

    /// <summary>
    /// 转盘Id
    /// </summary>
    public int turnTableId;

    /// <summary>
    /// 周期，每日转盘，则根据日期来计数；每月转盘，则根据月份来计数；
    /// </summary>
    public int period;

    /// <summary>
    ///领取奖励Id
    /// </summary>
    public int acceptRewardId;

    /// <summary>
    /// 转盘物料奖励Id
    /// </summary>
    public int id;



    public REQ_AcceptMaterialReward()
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
        // The id is counted only for a standalone message, so in either flag state this total
        // matches what Save writes.
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        nLength += Serializer.GetLongLength(nUserNo);
        nLength += Serializer.GetIntLength(turnTableId);
        nLength += Serializer.GetIntLength(period);
        nLength += Serializer.GetIntLength(acceptRewardId);
        nLength += Serializer.GetIntLength(id);
        return nLength;
    }

    public override void Load(BinaryReader stream)
    {
        if (false == bSubMessageFlag)
        {
            // The id is read as a raw 4-byte int and converted from network byte order. Any other
            // value throws before a single field is read.
            int messageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException(this.GetType().Name + ".Load() - Invalid message identifier");
            }
        }
        nUserNo = Serializer.LoadLong(stream);
        turnTableId = Serializer.LoadInt(stream);
        period = Serializer.LoadInt(stream);
        acceptRewardId = Serializer.LoadInt(stream);
        id = Serializer.LoadInt(stream);

    }

    public override void Save(BinaryWriter stream)
    {
        if (false == bSubMessageFlag)
        {
            Serializer.SaveInt(stream, nMsgID);
        }
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveInt(stream, turnTableId);
        Serializer.SaveInt(stream, period);
        Serializer.SaveInt(stream, acceptRewardId);
        Serializer.SaveInt(stream, id);
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}
