/*
 * Wraps one turn-table task as a message with ID 0x64d01b2. It carries the task definition from a
 * TurnTableTaskBean (id, three text fields, goal, reward type and amount), followed by the
 * progress and two status flags held on TurnTableTask itself. GetLength and Save read the bean
 * through getTurnTableTaskBean and fall back to a default bean when it is null, so a task without
 * a definition still serializes with that bean's default values. Load creates a new task and bean
 * and fills them in the order Save writes. RES_GetTurnTableInfo carries a list of these.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_TurnTableTask : IMessage
{
    public const int nMsgID = 0x64d01b2;
    private bool bSubMessageFlag;
    public TurnTableTask turnTableTask = new TurnTableTask();

    public RES_TurnTableTask()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x64d01b2;
    }

    public override int GetLength()
    {
        int num = 0 + (!this.bSubMessageFlag ? Serializer.GetIntLength(0x64d01b2) : 0);
        // A null bean is replaced by a default one. The substitute stays local and is not stored
        // on turnTableTask. Save does the same, so the computed length matches what Save writes.
        TurnTableTaskBean turnTableTaskBean = this.turnTableTask.getTurnTableTaskBean();
        if (turnTableTaskBean == null)
        {
            turnTableTaskBean = new TurnTableTaskBean();
        }
        // The three strings are sized with the "utf-8" encoding name. Progress is an int, and
        // completed and received are booleans; these three come from the task rather than the
        // bean.
        return ((((((((((num + Serializer.GetIntLength(turnTableTaskBean.getId())) + Serializer.GetStringLength(turnTableTaskBean.getName(), "utf-8")) + Serializer.GetStringLength(turnTableTaskBean.getDesc(), "utf-8")) + Serializer.GetStringLength(turnTableTaskBean.getGoalDesc(), "utf-8")) + Serializer.GetIntLength(turnTableTaskBean.getGoal())) + Serializer.GetIntLength(turnTableTaskBean.getRewardType())) + Serializer.GetIntLength(turnTableTaskBean.getRewardAmount())) + Serializer.GetIntLength(this.turnTableTask.getProgress())) + Serializer.GetBooleanLength(this.turnTableTask.isCompleted())) + Serializer.GetBooleanLength(this.turnTableTask.isReceived()));
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x64d01b2);
        }
        // Same null fallback as in GetLength. Without it, the getter calls below would throw
        // NullReferenceException on a task that has no bean.
        TurnTableTaskBean turnTableTaskBean = this.turnTableTask.getTurnTableTaskBean();
        if (turnTableTaskBean == null)
        {
            turnTableTaskBean = new TurnTableTaskBean();
        }
        // Bean fields go first, then the task's own progress and two flags. Load depends on this
        // order.
        Serializer.SaveInt(stream, turnTableTaskBean.getId());
        Serializer.SaveString(stream, turnTableTaskBean.getName(), "utf-8");
        Serializer.SaveString(stream, turnTableTaskBean.getDesc(), "utf-8");
        Serializer.SaveString(stream, turnTableTaskBean.getGoalDesc(), "utf-8");
        Serializer.SaveInt(stream, turnTableTaskBean.getGoal());
        Serializer.SaveInt(stream, turnTableTaskBean.getRewardType());
        Serializer.SaveInt(stream, turnTableTaskBean.getRewardAmount());
        Serializer.SaveInt(stream, this.turnTableTask.getProgress());
        Serializer.SaveBoolean(stream, this.turnTableTask.isCompleted());
        Serializer.SaveBoolean(stream, this.turnTableTask.isReceived());
    }

    public override void Load(BinaryReader Stream)
    {
        if (!this.bSubMessageFlag)
        {
            int num = IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (num != 0x64d01b2)
            {
                throw new RENVIVIAException("RES_TurnTableTask.Load() - Invalid message identifier");
            }
        }
        // Load replaces both the task and its bean with new objects instead of reusing the
        // existing ones.
        this.turnTableTask = new TurnTableTask();
        TurnTableTaskBean bean = new TurnTableTaskBean();
        this.turnTableTask.setTurnTableTaskBean(bean);
        bean.setId(Serializer.LoadInt(Stream));
        bean.setName(Serializer.LoadString(Stream, "utf-8"));
        bean.setDesc(Serializer.LoadString(Stream, "utf-8"));
        bean.setGoalDesc(Serializer.LoadString(Stream, "utf-8"));
        bean.setGoal(Serializer.LoadInt(Stream));
        bean.setRewardType(Serializer.LoadInt(Stream));
        bean.setRewardAmount(Serializer.LoadInt(Stream));
        // After the seven bean values come progress, completed and received, read in the same
        // order Save writes them.
        this.turnTableTask.setProgress(Serializer.LoadInt(Stream));
        this.turnTableTask.setCompleted(Serializer.LoadBoolean(Stream));
        this.turnTableTask.setReceived(Serializer.LoadBoolean(Stream));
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
