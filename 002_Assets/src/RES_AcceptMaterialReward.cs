/*
 * Carries the server's answer to a material reward claim: an error code, the echoed user,
 * turntable, period and accepted-reward ids, a remaining amount, a time-range string and one
 * nested reward. GetLength, Save and Load handle the scalar fields in the same order. They then
 * pass the nested RES_TurnTableMaterialReward to the Serializer message helpers, so its own layout
 * follows. The sub-message flag controls only this outer message's leading id.
 */
using System.IO;
using RENVIVIA.Translator;
/// <summary>
/// 领取物料奖励
/// </summary>
public sealed class RES_AcceptMaterialReward : RENVIVIA.IMessage
{
    //消息ID
    public const int nMsgID = 10631;
    /// <summary>
    /// When true, the leading id is not counted, written or expected. It defaults to false.
    /// </summary>
    private bool bSubMessageFlag;

    /// <summary>
    /// 错误码
    /// </summary>
    public int nErrCode;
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
    ///领取奖励id
    /// </summary>
    public int acceptRewardId;

    /// <summary>
    /// 可兑换值
    /// </summary>
    public long remainAmount;

    /// <summary>
    /// 领取时间区间，例：9月15日00点到9月16日00点过期
    /// </summary>
    public string acceptTimeRange;

    /// <summary>
    /// 转盘物料奖励
    /// </summary>
    public RES_TurnTableMaterialReward turnTableMaterialReward = new RES_TurnTableMaterialReward();
    public RES_AcceptMaterialReward()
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
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        // nErrCode comes right after the optional id and ahead of the echoed fields, in all three
        // methods.
        nLength += Serializer.GetIntLength(nErrCode);
        nLength += Serializer.GetLongLength(nUserNo);
        nLength += Serializer.GetIntLength(turnTableId);
        nLength += Serializer.GetIntLength(period);
        nLength += Serializer.GetIntLength(acceptRewardId);
        nLength += Serializer.GetLongLength(remainAmount);
        // A string's byte count depends on its encoding, so the utf-8 name here must match the one
        // Save and Load use.
        nLength += Serializer.GetStringLength(acceptTimeRange, "utf-8");
        nLength += Serializer.GetMessageLength(turnTableMaterialReward);
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (false == bSubMessageFlag)
        {
            Serializer.SaveInt(stream, nMsgID);
        }
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveInt(stream, turnTableId);
        Serializer.SaveInt(stream, period);
        Serializer.SaveInt(stream, acceptRewardId);
        Serializer.SaveLong(stream, remainAmount);
        Serializer.SaveString(stream, acceptTimeRange, "utf-8");
        // The nested reward is written last, after the string, so Load reads it last too.
        Serializer.SaveMessage(stream, turnTableMaterialReward);
    }

    public override void Load(BinaryReader Stream)
    {
        if (false == bSubMessageFlag)
        {
            int messageID = System.Net.IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException(" RES_AcceptMaterialReward.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(Stream);
        nUserNo = Serializer.LoadLong(Stream);
        turnTableId = Serializer.LoadInt(Stream);
        period = Serializer.LoadInt(Stream);
        acceptRewardId = Serializer.LoadInt(Stream);
        remainAmount = Serializer.LoadLong(Stream);
        acceptTimeRange = Serializer.LoadString(Stream, "utf-8");
        // A fresh nested object is made before it is filled, so values from the field initializer
        // or an earlier load do not carry over.
        turnTableMaterialReward = new RES_TurnTableMaterialReward();
        Serializer.LoadMessage(Stream, turnTableMaterialReward);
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
