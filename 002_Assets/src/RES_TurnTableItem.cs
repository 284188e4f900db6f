/*
 * Wraps one turn-table wheel entry, held in a TurnTableItemBean, as a message with ID 0x64d01b1.
 * Save pulls each bean value through its getter in a fixed order that ends with a double weight.
 * Load reads the values back in that order into a new bean through its setters. GetLength sums the
 * lengths of the same getters plus the optional ID header. RES_GetTurnTableInfo carries a count
 * followed by a sequence of these.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_TurnTableItem : IMessage
{
    public const int nMsgID = 0x64d01b1;
    private bool bSubMessageFlag;
    /// <summary>
    /// Starts as an empty bean, so GetLength and Save can call its getters on a freshly constructed
    /// message.
    /// </summary>
    public TurnTableItemBean turnTableItem = new TurnTableItemBean();

    public RES_TurnTableItem()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x64d01b1;
    }

    public override int GetLength()
    {
        // Each term pairs with one Save call. The reward name is sized with the "utf-8" encoding
        // name, and the weight is sized as a double, the only non-int number here.
        return (((((((((0 + (!this.bSubMessageFlag ? Serializer.GetIntLength(0x64d01b1) : 0)) + Serializer.GetIntLength(this.turnTableItem.getTurnTableId())) + Serializer.GetIntLength(this.turnTableItem.getPosition())) + Serializer.GetIntLength(this.turnTableItem.getRewardId())) + Serializer.GetStringLength(this.turnTableItem.getRewardName(), "utf-8")) + Serializer.GetIntLength(this.turnTableItem.getRewardType())) + Serializer.GetIntLength(this.turnTableItem.getType())) + Serializer.GetIntLength(this.turnTableItem.getRewardAmount())) + Serializer.GetDoubleLength(this.turnTableItem.getWeight()));
    }

    public override void Save(BinaryWriter Stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(Stream, 0x64d01b1);
        }
        Serializer.SaveInt(Stream, this.turnTableItem.getTurnTableId());
        Serializer.SaveInt(Stream, this.turnTableItem.getPosition());
        Serializer.SaveInt(Stream, this.turnTableItem.getRewardId());
        // The reward name is the only variable-size value. The four values after it are placed
        // wherever SaveString leaves the stream.
        Serializer.SaveString(Stream, this.turnTableItem.getRewardName(), "utf-8");
        Serializer.SaveInt(Stream, this.turnTableItem.getRewardType());
        Serializer.SaveInt(Stream, this.turnTableItem.getType());
        Serializer.SaveInt(Stream, this.turnTableItem.getRewardAmount());
        // The weight is written as a double in the last position, where Load reads it back with
        // LoadDouble.
        Serializer.SaveDouble(Stream, this.turnTableItem.getWeight());
    }

    public override void Load(BinaryReader Stream)
    {
        if (!this.bSubMessageFlag)
        {
            int num = IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (num != 0x64d01b1)
            {
                throw new RENVIVIAException("RES_TurnTableItem.Load() - Invalid message identifier");
            }
        }
        // Load assigns a new bean rather than writing into the old one. A reference taken from
        // turnTableItem before Load keeps its old values.
        this.turnTableItem = new TurnTableItemBean();
        this.turnTableItem.setTurnTableId(Serializer.LoadInt(Stream));
        this.turnTableItem.setPosition(Serializer.LoadInt(Stream));
        this.turnTableItem.setRewardId(Serializer.LoadInt(Stream));
        this.turnTableItem.setRewardName(Serializer.LoadString(Stream, "utf-8"));
        this.turnTableItem.setRewardType(Serializer.LoadInt(Stream));
        this.turnTableItem.setType(Serializer.LoadInt(Stream));
        this.turnTableItem.setRewardAmount(Serializer.LoadInt(Stream));
        this.turnTableItem.setWeight(Serializer.LoadDouble(Stream));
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
