/*
 * Carries the result of claiming a turntable task reward: an error code, the user, turntable,
 * period, a remaining amount and one task written out field by field rather than as a nested
 * message. The task is split into its bean part (id, name, description, goal description, goal,
 * reward type and reward amount), followed by the task's own progress and completed and received
 * flags. GetLength and Save replace a missing bean with a default one, so both still emit every
 * field. Load rebuilds the task and bean from scratch. On the wire the task comes last, even
 * though it is declared before turnTableId.
 */
using System.IO;
using RENVIVIA.Translator;

public class RES_AcceptTurnTableTaskReward : RENVIVIA.IMessage
{
    public const int nMsgID = 10601;
    /// <summary>
    /// When true, the leading id is skipped in all three serialization methods. The constructor
    /// sets it to false.
    /// </summary>
    private bool bSubMessageFlag;

    public int nErrCode;
    public long nUserNo;
    /// <summary>
    /// This field is declared before turnTableId but serialized after remainAmount. Its bean may be
    /// null, which GetLength and Save tolerate.
    /// </summary>
    public TurnTableTask turnTableTask = new TurnTableTask();
    public int turnTableId;
    public int period;
    public long remainAmount;

    public RES_AcceptTurnTableTaskReward()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int length = 0;

        if (false == bSubMessageFlag)
        {
            length += Serializer.GetIntLength(nMsgID);
        }

        length += Serializer.GetIntLength(nErrCode);
        length += Serializer.GetLongLength(nUserNo);
        length += Serializer.GetIntLength(turnTableId);
        length += Serializer.GetIntLength(period);
        length += Serializer.GetLongLength(remainAmount);
        // A null bean is swapped for a default-constructed one only in this local variable, for
        // measuring. The task itself keeps its null bean.
        TurnTableTaskBean turnTableTaskBeanTurnTableTask = turnTableTask.getTurnTableTaskBean();
        if (null == turnTableTaskBeanTurnTableTask)
        {
            turnTableTaskBeanTurnTableTask = new TurnTableTaskBean();
        }
        length += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getId());
        length += Serializer.GetStringLength(turnTableTaskBeanTurnTableTask.getName(), "utf-8");
        length += Serializer.GetStringLength(turnTableTaskBeanTurnTableTask.getDesc(), "utf-8");
        length += Serializer.GetStringLength(turnTableTaskBeanTurnTableTask.getGoalDesc(), "utf-8");
        length += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getGoal());
        length += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getRewardType());
        length += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getRewardAmount());
        // Progress and the two flags are read from the task rather than the bean, and they follow
        // the seven bean fields.
        length += Serializer.GetIntLength(turnTableTask.getProgress());
        length += Serializer.GetBooleanLength(turnTableTask.isCompleted());
        length += Serializer.GetBooleanLength(turnTableTask.isReceived());
        return length;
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
        Serializer.SaveLong(stream, remainAmount);
        // This repeats the substitution in GetLength, so the bytes written match the reported
        // length even when the task has no bean.
        TurnTableTaskBean turnTableTaskBeanTurnTableTask = turnTableTask.getTurnTableTaskBean();
        if (null == turnTableTaskBeanTurnTableTask)
        {
            turnTableTaskBeanTurnTableTask = new TurnTableTaskBean();
        }
        Serializer.SaveInt(stream, turnTableTaskBeanTurnTableTask.getId());
        Serializer.SaveString(stream, turnTableTaskBeanTurnTableTask.getName(), "utf-8");
        Serializer.SaveString(stream, turnTableTaskBeanTurnTableTask.getDesc(), "utf-8");
        Serializer.SaveString(stream, turnTableTaskBeanTurnTableTask.getGoalDesc(), "utf-8");
        Serializer.SaveInt(stream, turnTableTaskBeanTurnTableTask.getGoal());
        Serializer.SaveInt(stream, turnTableTaskBeanTurnTableTask.getRewardType());
        Serializer.SaveInt(stream, turnTableTaskBeanTurnTableTask.getRewardAmount());
        Serializer.SaveInt(stream, turnTableTask.getProgress());
        Serializer.SaveBoolean(stream, turnTableTask.isCompleted());
        Serializer.SaveBoolean(stream, turnTableTask.isReceived());
    }

    public override void Load(BinaryReader Stream)
    {
        if (false == bSubMessageFlag)
        {
            // The id is read as a raw 4-byte int in network byte order. A mismatch throws before
            // any field is loaded.
            int messageID = System.Net.IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_AcceptTurnTableTaskReward.Load() - Invalid message identifier");
            }
        }

        nErrCode = Serializer.LoadInt(Stream);
        nUserNo = Serializer.LoadLong(Stream);
        turnTableId = Serializer.LoadInt(Stream);
        period = Serializer.LoadInt(Stream);
        remainAmount = Serializer.LoadLong(Stream);
        // Load always replaces the task and attaches a new bean before reading, so a bean-less
        // task is never the result of a load.
        turnTableTask = new TurnTableTask();
        TurnTableTaskBean turnTableTaskBeanTurnTableTask = new TurnTableTaskBean();
        turnTableTask.setTurnTableTaskBean(turnTableTaskBeanTurnTableTask);
        // Reads must mirror Save's order: seven bean values first, then progress, completed and
        // received from the task.
        turnTableTaskBeanTurnTableTask.setId(Serializer.LoadInt(Stream));
        turnTableTaskBeanTurnTableTask.setName(Serializer.LoadString(Stream, "utf-8"));
        turnTableTaskBeanTurnTableTask.setDesc(Serializer.LoadString(Stream, "utf-8"));
        turnTableTaskBeanTurnTableTask.setGoalDesc(Serializer.LoadString(Stream, "utf-8"));
        turnTableTaskBeanTurnTableTask.setGoal(Serializer.LoadInt(Stream));
        turnTableTaskBeanTurnTableTask.setRewardType(Serializer.LoadInt(Stream));
        turnTableTaskBeanTurnTableTask.setRewardAmount(Serializer.LoadInt(Stream));
        turnTableTask.setProgress(Serializer.LoadInt(Stream));
        turnTableTask.setCompleted(Serializer.LoadBoolean(Stream));
        turnTableTask.setReceived(Serializer.LoadBoolean(Stream));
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
