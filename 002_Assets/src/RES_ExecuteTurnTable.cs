/*
 * Serializes the result of a turn-table run: an error code, the user, turn-table and period, the
 * landed position and its reward details, the amount consumed, two lottery counters and a
 * remaining amount. GetLength, Save and Load all walk the same fourteen fields in one fixed order,
 * behind an optional message ID header (0x295f, decimal 10591) that the sub-message flag
 * suppresses. The only string, rewardName, uses the "utf-8" encoding name in all three methods, so
 * its size varies with its content.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_ExecuteTurnTable : IMessage
{
    public const int nMsgID = 10591;
    private bool bSubMessageFlag;
    public int nErrCode;
    public long nUserNo;
    public int turnTableId;
    public int period;
    public int position;
    public int rewardId;
    public string rewardName;
    public int rewardType;
    public int type;
    public int rewardAmount;
    public int consumeAmount;
    public int freeLotteryCount;
    public int lotteryCount;
    /// <summary>
    /// A long, unlike the int amounts above it, and the last value on the wire.
    /// </summary>
    public long remainAmount;

    public RES_ExecuteTurnTable()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x295f;
    }

    public override int GetLength()
    {
        // Each term must pair one for one with a Save call, in any order. The string term passes
        // the same encoding name that SaveString and LoadString use. Adding a field means adding a
        // term here as well as a Save and a Load line.
        return (((((((((((((((0 + (!this.bSubMessageFlag ? Serializer.GetIntLength(0x295f) : 0)) + Serializer.GetIntLength(this.nErrCode)) + Serializer.GetLongLength(this.nUserNo)) + Serializer.GetIntLength(this.turnTableId)) + Serializer.GetIntLength(this.period)) + Serializer.GetIntLength(this.position)) + Serializer.GetIntLength(this.rewardId)) + Serializer.GetStringLength(this.rewardName, "utf-8")) + Serializer.GetIntLength(this.rewardType)) + Serializer.GetIntLength(this.type)) + Serializer.GetIntLength(this.rewardAmount)) + Serializer.GetIntLength(this.consumeAmount)) + Serializer.GetIntLength(this.freeLotteryCount)) + Serializer.GetIntLength(this.lotteryCount)) + Serializer.GetLongLength(this.remainAmount));
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x295f);
        }
        Serializer.SaveInt(stream, this.nErrCode);
        Serializer.SaveLong(stream, this.nUserNo);
        Serializer.SaveInt(stream, this.turnTableId);
        Serializer.SaveInt(stream, this.period);
        Serializer.SaveInt(stream, this.position);
        Serializer.SaveInt(stream, this.rewardId);
        // rewardName sits between rewardId and rewardType. Any change to how it is written must be
        // repeated in GetLength and Load, or every field after it shifts.
        Serializer.SaveString(stream, this.rewardName, "utf-8");
        Serializer.SaveInt(stream, this.rewardType);
        Serializer.SaveInt(stream, this.type);
        Serializer.SaveInt(stream, this.rewardAmount);
        Serializer.SaveInt(stream, this.consumeAmount);
        Serializer.SaveInt(stream, this.freeLotteryCount);
        Serializer.SaveInt(stream, this.lotteryCount);
        Serializer.SaveLong(stream, this.remainAmount);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // A mismatched header throws before any field is read, so a rejected stream leaves the
            // previous values in place.
            int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (num != 0x295f)
            {
                throw new RENVIVIAException("RES_ExecuteTurnTable.Load() - Invalid message identifier");
            }
        }
        this.nErrCode = Serializer.LoadInt(stream);
        this.nUserNo = Serializer.LoadLong(stream);
        this.turnTableId = Serializer.LoadInt(stream);
        this.period = Serializer.LoadInt(stream);
        this.position = Serializer.LoadInt(stream);
        this.rewardId = Serializer.LoadInt(stream);
        // This is the only variable-size field. Every value after it is read from wherever
        // LoadString leaves the stream.
        this.rewardName = Serializer.LoadString(stream, "utf-8");
        this.rewardType = Serializer.LoadInt(stream);
        this.type = Serializer.LoadInt(stream);
        this.rewardAmount = Serializer.LoadInt(stream);
        this.consumeAmount = Serializer.LoadInt(stream);
        this.freeLotteryCount = Serializer.LoadInt(stream);
        this.lotteryCount = Serializer.LoadInt(stream);
        // The final read must match the final write in Save. Nothing follows remainAmount in this
        // message.
        this.remainAmount = Serializer.LoadLong(stream);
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
