/*
 * Serializes one turntable material reward, used as a nested part or list element of the other
 * material reward responses. Its wire form mixes two sources: most values come from the bean held
 * by the reward object, while the remaining amount and status come from the reward object itself.
 * GetLength and Save use a default bean if the reward has none, and Load always builds a fresh
 * reward and bean. Every value except the utf-8 name is handled as an int.
 */
using System.IO;
using RENVIVIA.Translator;
/// <summary>
/// 转盘物料奖励
/// </summary>
public sealed class RES_TurnTableMaterialReward : RENVIVIA.IMessage
{
    //消息ID
    public const int nMsgID = 106210001;
    /// <summary>
    /// When true, the leading id is neither counted, written nor read. It defaults to false.
    /// </summary>
    private bool bSubMessageFlag;

    /// <summary>
    /// 转盘物料奖励
    /// </summary>
    public TurnTableMaterialReward turnTableMaterialReward = new TurnTableMaterialReward();


    public RES_TurnTableMaterialReward()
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
        // A null bean is swapped for a default-constructed one in this local only. The stored
        // reward keeps its null bean.
        TurnTableMaterialRewardBean turnTableMaterialRewardBeanTurnTableMaterialReward = turnTableMaterialReward.getTurnTableMaterialRewardBean();
        if (null == turnTableMaterialRewardBeanTurnTableMaterialReward)
        {
            turnTableMaterialRewardBeanTurnTableMaterialReward = new TurnTableMaterialRewardBean();
        }
        nLength += Serializer.GetIntLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getAcceptRewardId());
        nLength += Serializer.GetIntLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getId());
        nLength += Serializer.GetStringLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getName(), "utf-8");
        nLength += Serializer.GetIntLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getType());
        nLength += Serializer.GetIntLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getAmount());
        // The remaining amount comes from the reward object, not the bean. It sits between amount
        // and consumed amount, and Save and Load use the same slot.
        nLength += Serializer.GetIntLength(turnTableMaterialReward.getRemainAmount());
        nLength += Serializer.GetIntLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getConsumedAmount());
        nLength += Serializer.GetIntLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getLimit());
        nLength += Serializer.GetIntLength(turnTableMaterialRewardBeanTurnTableMaterialReward.getDiscount());
        // Status also comes from the reward object and is the last value in the message.
        nLength += Serializer.GetIntLength(turnTableMaterialReward.getStatus());
        return nLength;
    }

    public override void Save(BinaryWriter Stream)
    {
        if (false == bSubMessageFlag)
        {
            Serializer.SaveInt(Stream, nMsgID);
        }
        // This is the same substitution as in GetLength, so the written bytes always match the
        // measured length.
        TurnTableMaterialRewardBean turnTableMaterialRewardBeanTurnTableMaterialReward = turnTableMaterialReward.getTurnTableMaterialRewardBean();
        if (null == turnTableMaterialRewardBeanTurnTableMaterialReward)
        {
            turnTableMaterialRewardBeanTurnTableMaterialReward = new TurnTableMaterialRewardBean();
        }
        Serializer.SaveInt(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getAcceptRewardId());
        Serializer.SaveInt(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getId());
        Serializer.SaveString(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getName(), "utf-8");
        Serializer.SaveInt(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getType());
        Serializer.SaveInt(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getAmount());
        Serializer.SaveInt(Stream, turnTableMaterialReward.getRemainAmount());
        Serializer.SaveInt(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getConsumedAmount());
        Serializer.SaveInt(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getLimit());
        Serializer.SaveInt(Stream, turnTableMaterialRewardBeanTurnTableMaterialReward.getDiscount());
        // Status closes the layout here too. Any field added elsewhere must keep this order in all
        // three methods.
        Serializer.SaveInt(Stream, turnTableMaterialReward.getStatus());
    }

    public override void Load(BinaryReader Stream)
    {
        if (false == bSubMessageFlag)
        {
            // The id is read as a raw 4-byte int in network byte order and compared with nMsgID. A
            // mismatch throws.
            int messageID = System.Net.IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_TurnTableMaterialReward.Load() - Invalid message identifier");
            }
        }
        // Fresh reward and bean objects ensure that no value from a previous load or the
        // initializer survives. The bean is attached before it is filled.
        turnTableMaterialReward = new TurnTableMaterialReward();
        TurnTableMaterialRewardBean turnTableMaterialRewardBeanTurnTableMaterialReward = new TurnTableMaterialRewardBean();
        turnTableMaterialReward.setTurnTableMaterialRewardBean(turnTableMaterialRewardBeanTurnTableMaterialReward);
        turnTableMaterialRewardBeanTurnTableMaterialReward.setAcceptRewardId(Serializer.LoadInt(Stream));
        turnTableMaterialRewardBeanTurnTableMaterialReward.setId(Serializer.LoadInt(Stream));
        turnTableMaterialRewardBeanTurnTableMaterialReward.setName(Serializer.LoadString(Stream, "utf-8"));
        turnTableMaterialRewardBeanTurnTableMaterialReward.setType(Serializer.LoadInt(Stream));
        turnTableMaterialRewardBeanTurnTableMaterialReward.setAmount(Serializer.LoadInt(Stream));
        // This value goes to the reward object, mirroring where Save took it from. It is not
        // stored on the bean.
        turnTableMaterialReward.setRemainAmount(Serializer.LoadInt(Stream));
        turnTableMaterialRewardBeanTurnTableMaterialReward.setConsumedAmount(Serializer.LoadInt(Stream));
        turnTableMaterialRewardBeanTurnTableMaterialReward.setLimit(Serializer.LoadInt(Stream));
        turnTableMaterialRewardBeanTurnTableMaterialReward.setDiscount(Serializer.LoadInt(Stream));
        // Status is read last into the reward object, matching its final position in Save.
        turnTableMaterialReward.setStatus(Serializer.LoadInt(Stream));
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
