//自动生成的代码，不要修改

using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Carries the reply to message ID 10839: an error code and, on success, pet_id, an isHaveReward
/// flag and an optional Reward. Load uses the flag to decide whether a reward follows, and either
/// builds a fresh Reward or sets the field to null. GetLength and Save test reward against null
/// instead, so the flag and the field must agree for the written bytes to read back correctly.
/// </summary>
public sealed class RES_ReceivePetReward : IMessage
{
    public const int nMsgID = 10839;
    private bool bSubMessageFlag = false;

    public int nErrCode;

    public short pet_id;

    /// <summary>
    /// Must be true exactly when reward is non-null: Save writes the reward whenever it is set,
    /// while Load reads it only when this flag is true.
    /// </summary>
    public bool isHaveReward;

    /// <summary>
    /// Starts as null; each successful Load replaces it with a new object or null, so references
    /// taken earlier keep the old reward.
    /// </summary>
    public Reward reward;

    public RES_ReceivePetReward()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return RES_ReceivePetReward.nMsgID;
    }

    public override int GetLength()
    {
        int nLen = 0;
        if (false == bSubMessageFlag)
            nLen+=Serializer.GetIntLength(RES_ReceivePetReward.nMsgID);
        nLen+=Serializer.GetIntLength(nErrCode);
        if( this.nErrCode == 0 )
        {
        nLen+=Serializer.GetShortLength(pet_id);
        nLen+=Serializer.GetBooleanLength(isHaveReward);
        // Counts both reward parts as ints, matching Save's widths.
        if(reward!= null)
        {
        nLen+=Serializer.GetIntLength((int) this.reward.rewardType);
        nLen+=Serializer.GetIntLength((int) this.reward.rewardAmount);
        }
        }
        return nLen;
    }

    public override void Save(BinaryWriter stream)
    {
        //写入协议ID
        if (false == bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(RES_ReceivePetReward.nMsgID));
        Serializer.SaveInt(stream, nErrCode);
        if( this.nErrCode == 0)
        {
        Serializer.SaveShort(stream, pet_id);
        Serializer.SaveBoolean(stream, isHaveReward);
        if(reward != null)
        {
        Serializer.SaveInt(stream, (int) this.reward.rewardType);
        Serializer.SaveInt(stream, (int) this.reward.rewardAmount);
        }
        } // end if is ok
        return;
    }

    public override void Load(BinaryReader stream)
    {
        //解析协议数据
        if (false == bSubMessageFlag)
        {
            int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != RES_ReceivePetReward.nMsgID)
                throw new RENVIVIAException("RES_ReceivePetReward.Load() - Invalid message identifier");
        }
        nErrCode=Serializer.LoadInt(stream);
        // On a nonzero code, pet_id, isHaveReward and reward keep their earlier values.
        if( nErrCode == 0)
        {
        pet_id=Serializer.LoadShort(stream);
        isHaveReward=Serializer.LoadBoolean(stream);
        if(isHaveReward)
        {
        reward = new Reward();
        // Both parts are read as ints; the (uint) cast turns -1 on the wire into an amount of
        // 4294967295.
        reward.rewardType=(CommonRewardType)Serializer.LoadInt(stream);
        reward.rewardAmount=(uint)Serializer.LoadInt(stream);
        }
        else
        {
        reward = null;
        }
        } // end if is ok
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
