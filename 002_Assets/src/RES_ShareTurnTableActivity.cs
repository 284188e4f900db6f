/*
 * Carries the reply to a turntable share: an error code, the echoed user, turntable and period,
 * and the related task written out inline. The task is written as seven bean fields (id, name,
 * description, goal description, goal, reward type and reward amount), then the task's progress,
 * completed and received values. GetLength and Save use a default bean when the task has none, so
 * the output always holds every field. Load builds a new task and bean each time. The layout
 * matches RES_AcceptTurnTableTaskReward except that it has no remaining amount.
 */
using System.IO;
using RENVIVIA.Translator;

/// <summary>
/// 转盘分享
/// </summary>
public sealed class RES_ShareTurnTableActivity : RENVIVIA.IMessage
{
    //消息ID
    public const int nMsgID = 10611;
    /// <summary>
    /// When true, the id is omitted in GetLength, Save and Load alike. The constructor sets it to
    /// false.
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
    /// 任务
    /// </summary>
    public TurnTableTask turnTableTask = new TurnTableTask();



    public RES_ShareTurnTableActivity()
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
        // The id is counted only for a standalone message, so this total and Save's output agree
        // in both flag states.
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        nLength += Serializer.GetIntLength(nErrCode);
        nLength += Serializer.GetLongLength(nUserNo);
        nLength += Serializer.GetIntLength(turnTableId);
        nLength += Serializer.GetIntLength(period);
        // A null bean is replaced by a default one in this local only, for measuring. The stored
        // task is left unchanged.
        TurnTableTaskBean turnTableTaskBeanTurnTableTask = turnTableTask.getTurnTableTaskBean();
        if (null == turnTableTaskBeanTurnTableTask)
        {
            turnTableTaskBeanTurnTableTask = new TurnTableTaskBean();
        }
        nLength += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getId());
        nLength += Serializer.GetStringLength(turnTableTaskBeanTurnTableTask.getName(), "utf-8");
        nLength += Serializer.GetStringLength(turnTableTaskBeanTurnTableTask.getDesc(), "utf-8");
        nLength += Serializer.GetStringLength(turnTableTaskBeanTurnTableTask.getGoalDesc(), "utf-8");
        nLength += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getGoal());
        nLength += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getRewardType());
        nLength += Serializer.GetIntLength(turnTableTaskBeanTurnTableTask.getRewardAmount());
        // The last three values come from the task, not the bean, and close the message.
        nLength += Serializer.GetIntLength(turnTableTask.getProgress());
        nLength += Serializer.GetBooleanLength(turnTableTask.isCompleted());
        nLength += Serializer.GetBooleanLength(turnTableTask.isReceived());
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
        // This uses the same null substitution as GetLength, so a task without a bean still writes
        // a full set of default fields.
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
            // The id is read as a raw 4-byte int in network byte order. Any other value throws,
            // and the fields stay as they were.
            int messageID = System.Net.IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_ShareTurnTableActivity.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(Stream);
        nUserNo = Serializer.LoadLong(Stream);
        turnTableId = Serializer.LoadInt(Stream);
        period = Serializer.LoadInt(Stream);
        // A new task and bean replace whatever was there, and the bean is attached before its
        // fields are set.
        turnTableTask = new TurnTableTask();
        TurnTableTaskBean turnTableTaskBeanTurnTableTask = new TurnTableTaskBean();
        turnTableTask.setTurnTableTaskBean(turnTableTaskBeanTurnTableTask);
        // The reads follow Save's order exactly. Moving a line in one method without the others
        // shifts every later field.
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
