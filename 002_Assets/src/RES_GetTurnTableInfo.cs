/*
 * Serializes the full turn-table state for a user under message ID 0x294b (decimal 10571). It
 * holds scalar settings and counters, three date strings, a list of wheel items and a list of
 * tasks. Save writes the scalars, then each list as a count followed by its elements through
 * Serializer.SaveMessage. Load reads the same shape back and rebuilds both lists, and GetLength
 * sums the same pieces using GetMessageLength for each element. The item list always comes before
 * the task list, and all three methods must keep that order and the field order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_GetTurnTableInfo : IMessage
{
    public const int nMsgID = 10571;
    private bool bSubMessageFlag;
    public int nErrCode;
    public long nUserNo;
    public int id;
    public int period;
    public int acceptRewardId;
    public int consumeAmountOnce;
    public int consumeType;
    public int freeLotteryCount;
    public int lotteryCount;
    public long remainAmount;
    public string startDate;
    public string endDate;
    public string nextStartDate;
    /// <summary>
    /// Created at construction, so GetLength and Save can read Count on a new message. Load clears
    /// and refills these same list objects rather than assigning new ones.
    /// </summary>
    public List<RES_TurnTableItem> turnTableItemList = new List<RES_TurnTableItem>();
    /// <summary>
    /// Holds the task entries, which are serialized after turnTableItemList.
    /// </summary>
    public List<RES_TurnTableTask> trunTableTaskList = new List<RES_TurnTableTask>();

    public RES_GetTurnTableInfo()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x294b;
    }

    public override int GetLength()
    {
        // Starts with the header length only when the sub-message flag is false.
        int num = 0 + (!this.bSubMessageFlag ? Serializer.GetIntLength(0x294b) : 0);
        // The last term is the length of the item count itself, which is written ahead of the
        // items. Example: with two items, the total then grows by the count's length plus two
        // GetMessageLength results.
        num = (((((((((((((num + Serializer.GetIntLength(this.nErrCode)) + Serializer.GetLongLength(this.nUserNo)) + Serializer.GetIntLength(this.id)) + Serializer.GetIntLength(this.period)) + Serializer.GetIntLength(this.acceptRewardId)) + Serializer.GetIntLength(this.consumeAmountOnce)) + Serializer.GetIntLength(this.consumeType)) + Serializer.GetIntLength(this.freeLotteryCount)) + Serializer.GetIntLength(this.lotteryCount)) + Serializer.GetLongLength(this.remainAmount)) + Serializer.GetStringLength(this.startDate, "utf-8")) + Serializer.GetStringLength(this.endDate, "utf-8")) + Serializer.GetStringLength(this.nextStartDate, "utf-8")) + Serializer.GetIntLength(this.turnTableItemList.Count);
        foreach (RES_TurnTableItem item in this.turnTableItemList)
        {
            // Each element's size comes from GetMessageLength, the counterpart of the SaveMessage
            // call in Save.
            num += Serializer.GetMessageLength(item);
        }
        num += Serializer.GetIntLength(this.trunTableTaskList.Count);
        foreach (RES_TurnTableTask task in this.trunTableTaskList)
        {
            num += Serializer.GetMessageLength(task);
        }
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x294b);
        }
        Serializer.SaveInt(stream, this.nErrCode);
        Serializer.SaveLong(stream, this.nUserNo);
        Serializer.SaveInt(stream, this.id);
        Serializer.SaveInt(stream, this.period);
        Serializer.SaveInt(stream, this.acceptRewardId);
        Serializer.SaveInt(stream, this.consumeAmountOnce);
        Serializer.SaveInt(stream, this.consumeType);
        Serializer.SaveInt(stream, this.freeLotteryCount);
        Serializer.SaveInt(stream, this.lotteryCount);
        Serializer.SaveLong(stream, this.remainAmount);
        Serializer.SaveString(stream, this.startDate, "utf-8");
        Serializer.SaveString(stream, this.endDate, "utf-8");
        Serializer.SaveString(stream, this.nextStartDate, "utf-8");
        // The count comes before the elements so Load knows how many to read. An empty list writes
        // only a count of zero.
        Serializer.SaveInt(stream, this.turnTableItemList.Count);
        foreach (RES_TurnTableItem item in this.turnTableItemList)
        {
            Serializer.SaveMessage(stream, item);
        }
        Serializer.SaveInt(stream, this.trunTableTaskList.Count);
        foreach (RES_TurnTableTask task in this.trunTableTaskList)
        {
            Serializer.SaveMessage(stream, task);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // A mismatched header throws before the lists are cleared, so the existing fields and
            // list contents survive a rejected stream.
            int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (num != 0x294b)
            {
                throw new RENVIVIAException("RES_GetTurnTableInfo.Load() - Invalid message identifier");
            }
        }
        this.nErrCode = Serializer.LoadInt(stream);
        this.nUserNo = Serializer.LoadLong(stream);
        this.id = Serializer.LoadInt(stream);
        this.period = Serializer.LoadInt(stream);
        this.acceptRewardId = Serializer.LoadInt(stream);
        this.consumeAmountOnce = Serializer.LoadInt(stream);
        this.consumeType = Serializer.LoadInt(stream);
        this.freeLotteryCount = Serializer.LoadInt(stream);
        this.lotteryCount = Serializer.LoadInt(stream);
        this.remainAmount = Serializer.LoadLong(stream);
        this.startDate = Serializer.LoadString(stream, "utf-8");
        this.endDate = Serializer.LoadString(stream, "utf-8");
        this.nextStartDate = Serializer.LoadString(stream, "utf-8");
        // Clearing first makes Load replace rather than append. Loading twice into one object
        // leaves only the second stream's items.
        this.turnTableItemList.Clear();
        // A count of zero or less runs no iterations and leaves the list empty.
        int num3 = Serializer.LoadInt(stream);
        for (int i = 0; i < num3; i++)
        {
            // A fresh instance is made for each element, so list entries never share an object.
            RES_TurnTableItem item = new RES_TurnTableItem();
            Serializer.LoadMessage(stream, item);
            this.turnTableItemList.Add(item);
        }
        this.trunTableTaskList.Clear();
        // num3 is reused for the task count, which is read right after the last item.
        num3 = Serializer.LoadInt(stream);
        for (int j = 0; j < num3; j++)
        {
            RES_TurnTableTask task = new RES_TurnTableTask();
            Serializer.LoadMessage(stream, task);
            this.trunTableTaskList.Add(task);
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
