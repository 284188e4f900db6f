/*
 * Builds and parses the request for the list of material rewards already claimed for one user,
 * turntable, period and accepted-reward id. Its fields are those of the claim request without the
 * trailing reward id. GetLength, Save and Load keep the same order, and the sub-message flag
 * controls only the leading message id.
 */
using System.IO;
using RENVIVIA.Translator;

/// <summary>
/// 获取已领取物料奖励明细列表奖励
/// </summary>
public sealed class REQ_GetAcceptedMaterialRewards : RENVIVIA.IMessage
{
    //消息ID
    public const int nMsgID = 10620;
    /// <summary>
    /// When true, the leading id is left out of the length, the written bytes and the read. The
    /// constructor sets it to false.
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

    public REQ_GetAcceptedMaterialRewards()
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
        // The id is counted only when the message stands alone, matching the condition in Save and
        // Load.
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        nLength += Serializer.GetLongLength(nUserNo);
        nLength += Serializer.GetIntLength(turnTableId);
        nLength += Serializer.GetIntLength(period);
        nLength += Serializer.GetIntLength(acceptRewardId);
        return nLength;
    }

    public override void Load(BinaryReader stream)
    {
        if (false == bSubMessageFlag)
        {
            // A mismatched id throws after those four bytes have already been consumed from the
            // stream.
            int messageID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("REQ_GetAcceptedMaterialRewards.Load() - Invalid message identifier");
            }
        }
        nUserNo = Serializer.LoadLong(stream);
        turnTableId = Serializer.LoadInt(stream);
        period = Serializer.LoadInt(stream);
        // acceptRewardId is the last field, and its position must stay in step with Save and
        // GetLength.
        acceptRewardId = Serializer.LoadInt(stream);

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
