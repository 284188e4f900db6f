/*
 * Carries the list of material rewards already claimed for a user, turntable, period and
 * accepted-reward id, together with an error code. After the scalar fields, the list is encoded as
 * an int count followed by that many nested RES_TurnTableMaterialReward messages, each handled by
 * the Serializer message helpers. GetLength, Save and Load follow this same order. The sub-message
 * flag controls only this message's leading id.
 */
using System;
using System.IO;
using System.Collections.Generic;
using RENVIVIA.Translator;
/// <summary>
/// 获取已领取物料奖励明细列表奖励
/// </summary>
public sealed class RES_GetAcceptedMaterialRewards : RENVIVIA.IMessage
{
    //消息ID
    public const int nMsgID = 10621;
    /// <summary>
    /// When true, the leading id is not counted, written or read. It defaults to false.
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
    ///领取奖励Id
    /// </summary>
    public int acceptRewardId;

    /// <summary>
    /// 领取的物料奖励明细
    /// </summary>
    public List<RES_TurnTableMaterialReward> turnTableMaterialRewardList = new List<RES_TurnTableMaterialReward>();


    public RES_GetAcceptedMaterialRewards()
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
        nLength += Serializer.GetIntLength(nErrCode);
        nLength += Serializer.GetLongLength(nUserNo);
        nLength += Serializer.GetIntLength(turnTableId);
        nLength += Serializer.GetIntLength(period);
        nLength += Serializer.GetIntLength(acceptRewardId);
        // The count is measured like any int, and then each element adds its own length. An empty
        // list contributes only the count.
        nLength += Serializer.GetIntLength(turnTableMaterialRewardList.Count);
        foreach (RES_TurnTableMaterialReward tmpTurnTableMaterialReward in turnTableMaterialRewardList)
        {
            nLength += Serializer.GetMessageLength(tmpTurnTableMaterialReward);
        }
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
        // With three rewards, for example, this writes 3 and then the three nested messages in
        // list order, and Load rebuilds them in the same order.
        Serializer.SaveInt(stream, turnTableMaterialRewardList.Count);
        foreach (RES_TurnTableMaterialReward tmpTurnTableMaterialReward in turnTableMaterialRewardList)
        {
            Serializer.SaveMessage(stream, tmpTurnTableMaterialReward);
        }
    }

    public override void Load(BinaryReader Stream)
    {
        if (false == bSubMessageFlag)
        {
            int messageID = System.Net.IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_GetAcceptedMaterialRewards.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(Stream);
        nUserNo = Serializer.LoadLong(Stream);
        turnTableId = Serializer.LoadInt(Stream);
        period = Serializer.LoadInt(Stream);
        acceptRewardId = Serializer.LoadInt(Stream);
        // This count bounds the loop below. Zero or a negative value adds no elements and leaves
        // the list empty.
        int turnTableMaterialRewardListCount = Serializer.LoadInt(Stream);
        // The list object is reused rather than replaced, so clearing it first keeps entries from
        // an earlier load or manual additions out of the result.
        turnTableMaterialRewardList.Clear();
        for (int i = 0; i < turnTableMaterialRewardListCount; ++i)
        {
            // Each element gets its own new object before loading, so list entries never share one
            // instance.
            RES_TurnTableMaterialReward tmpRES_TurnTableMaterialReward = new RES_TurnTableMaterialReward();
            Serializer.LoadMessage(Stream, tmpRES_TurnTableMaterialReward);
            turnTableMaterialRewardList.Add(tmpRES_TurnTableMaterialReward);
        }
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
