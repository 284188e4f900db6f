/*
 * Defines binary messages for a promotion event and a paid-goods entry, each implementing the
 * IMessage contract of GetID, GetLength, Load and Save. Unless the sub-message flag is set, each
 * message starts with a big-endian Int32 identifier, and Load checks it before reading any field.
 * GetLength, Load and Save walk the same fields in the same order. A field added to one of them
 * must be added to the other two at the same position, or sizes and reads drift apart.
 */
using System;
using System.IO;
using System.Net;
using RENVIVIA;

/// <summary>
/// Carries an open flag, a start time, an end time and a variable-length list of achievement
/// sub-messages. The list is written as an Int32 count followed by each element, using the
/// serializer's message helpers.
/// </summary>
public sealed class COMMON_PROMOTION_MASTER : IMessage
{
    public const int nMsgID = 142786570;
    /// <summary>
    /// When true, the four-byte identifier is not counted, written or expected. The writer and the
    /// reader must agree on this flag for a stream to parse.
    /// </summary>
    private bool bSubMessageFlag;
    public bool isEventOpen;
    public uint nEvtStartTime;
    public uint nEvtEndTime;
    public System.Collections.Generic.List<COMMON_PROMOTION_ACHIVEMENT> evtAchiveReward;

    public COMMON_PROMOTION_MASTER()
    {
        // The list is created here so that Load and Save can run on a fresh instance without a
        // null check.
        this.evtAchiveReward = new System.Collections.Generic.List<COMMON_PROMOTION_ACHIVEMENT>();
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Translator.Serializer.GetIntLength(nMsgID);
        }
        num += Translator.Serializer.GetBooleanLength(this.isEventOpen);
        num += Translator.Serializer.GetUIntLength(this.nEvtStartTime);
        num += Translator.Serializer.GetUIntLength(this.nEvtEndTime);
        // Accounts for the Int32 element count that Save writes directly with BinaryWriter.Write,
        // which always takes four bytes. Example: with two achievements, the total is the
        // identifier, plus the bool, plus two uints, plus 4, plus the two element lengths.
        num += 4;
        foreach (IMessage message in this.evtAchiveReward)
        {
            num += Translator.Serializer.GetMessageLength(message);
        }
        return num;
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // NetworkToHostOrder turns the big-endian identifier back into host order. A mismatch
            // throws before any field is assigned, but the stream has already moved past those
            // four bytes.
            int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (num != nMsgID)
            {
                throw new RENVIVIAException("COMMON_PROMOTION_MASTER.Load() - Invalid message identifier");
            }
        }
        this.isEventOpen = Translator.Serializer.LoadBoolean(stream);
        this.nEvtStartTime = Translator.Serializer.LoadUInt(stream);
        this.nEvtEndTime = Translator.Serializer.LoadUInt(stream);
        // The list is cleared first so that a reused instance does not append to entries from an
        // earlier load. A count of zero or a negative count leaves the list empty.
        this.evtAchiveReward.Clear();
        int num2 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < num2; i++)
        {
            // Each element gets its own new instance, so no two loaded entries share state.
            COMMON_PROMOTION_ACHIVEMENT item = new COMMON_PROMOTION_ACHIVEMENT();
            Translator.Serializer.LoadMessage(stream, item);
            this.evtAchiveReward.Add(item);
        }
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Translator.Serializer.SaveBoolean(stream, this.isEventOpen);
        Translator.Serializer.SaveUInt(stream, this.nEvtStartTime);
        Translator.Serializer.SaveUInt(stream, this.nEvtEndTime);
        // The count comes from the live list, so it always matches the number of elements written
        // after it.
        stream.Write(IPAddress.HostToNetworkOrder(this.evtAchiveReward.Count));
        foreach (IMessage message in this.evtAchiveReward)
        {
            Translator.Serializer.SaveMessage(stream, message);
        }
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}

/// <summary>
/// A purchasable goods entry. Fixed-width numeric fields sit between two UTF-8 strings: the product
/// id is read first and the display name last.
/// </summary>
public sealed class RUBYGOODS : IMessage
{
    public const int nMsgID = 203524250;
    private bool bSubMessageFlag;
    public string productId;
    public uint nGoodsNo;
    public uint nGoodsAmount;
    public double nGoodsPriceUSD;
    public uint nGoodsPriceJPY;
    public float nGoodsDiscountRatio;
    public bool isGoodsDiscount;
    public ushort nBonusItemCount;
    public string strGoodsName;

    public RUBYGOODS()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Translator.Serializer.GetIntLength(nMsgID);
        }
        // String sizes come from the serializer with the same UTF-8 encoding that Save passes. The
        // reported length matches the written bytes only while both calls name the same encoding.
        num += Translator.Serializer.GetStringLength(this.productId, "utf-8");
        num += Translator.Serializer.GetUIntLength(this.nGoodsNo);
        num += Translator.Serializer.GetUIntLength(this.nGoodsAmount);
        num += Translator.Serializer.GetDoubleLength(this.nGoodsPriceUSD);
        num += Translator.Serializer.GetUIntLength(this.nGoodsPriceJPY);
        num += Translator.Serializer.GetFloatLength(this.nGoodsDiscountRatio);
        num += Translator.Serializer.GetBooleanLength(this.isGoodsDiscount);
        num += Translator.Serializer.GetUShortLength(this.nBonusItemCount);
        return (num + Translator.Serializer.GetStringLength(this.strGoodsName, "utf-8"));
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (num != nMsgID)
            {
                throw new RENVIVIAException("RUBYGOODS.Load() - Invalid message identifier");
            }
        }
        // Fields are read in exactly the order Save writes them. Reordering either side misaligns
        // every field that follows.
        this.productId = Translator.Serializer.LoadString(stream, "utf-8");
        this.nGoodsNo = Translator.Serializer.LoadUInt(stream);
        this.nGoodsAmount = Translator.Serializer.LoadUInt(stream);
        this.nGoodsPriceUSD = Translator.Serializer.LoadDouble(stream);
        this.nGoodsPriceJPY = Translator.Serializer.LoadUInt(stream);
        this.nGoodsDiscountRatio = Translator.Serializer.LoadFloat(stream);
        this.isGoodsDiscount = Translator.Serializer.LoadBoolean(stream);
        this.nBonusItemCount = Translator.Serializer.LoadUShort(stream);
        this.strGoodsName = Translator.Serializer.LoadString(stream, "utf-8");
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Translator.Serializer.SaveString(stream, this.productId, "utf-8");
        Translator.Serializer.SaveUInt(stream, this.nGoodsNo);
        Translator.Serializer.SaveUInt(stream, this.nGoodsAmount);
        Translator.Serializer.SaveDouble(stream, this.nGoodsPriceUSD);
        Translator.Serializer.SaveUInt(stream, this.nGoodsPriceJPY);
        Translator.Serializer.SaveFloat(stream, this.nGoodsDiscountRatio);
        Translator.Serializer.SaveBoolean(stream, this.isGoodsDiscount);
        Translator.Serializer.SaveUShort(stream, this.nBonusItemCount);
        Translator.Serializer.SaveString(stream, this.strGoodsName, "utf-8");
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}
