/*
 * Defines request and response messages for listing and buying shop goods, and each writes its
 * fields in a fixed order after an optional int message ID. Requests 11001 and 11003 send a long
 * user number with their parameters. Responses 11002 and 11004 return a list of ShopItemData, or a
 * result code with a goods number and a count. RES_ShopItemsList frames its entries with an int
 * count and leaves each entry's bytes to ShopItemData. GetLength, Save and Load must list the same
 * fields in the same order, and each checks the sub-message flag to decide whether the ID is
 * included.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;

/// <summary>
/// Fixed-size request: the optional ID, then a long and two bytes, in that order.
/// </summary>
public sealed class REQ_ShopItemsList : IMessage
{
    public const int nMsgID = 11001;
    private bool bSubMessageFlag;

    public long userNo;
    public byte stype;
    public byte showType;

    public REQ_ShopItemsList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11001;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11001);
        }
        num += Serializer.GetLongLength(this.userNo);
        num += Serializer.GetByteLength(this.stype);
        num += Serializer.GetByteLength(this.showType);
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The ID is written raw after conversion to network order, and Load undoes this with
            // NetworkToHostOrder before it compares.
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.stype);
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.showType);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 11001)
        {
            throw new RENVIVIAException("REQ_ShopItemsList.Load() - Invalid message identifier");
        }
        this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.stype = RENVIVIA.Translator.Serializer.LoadByte(stream);
        this.showType = RENVIVIA.Translator.Serializer.LoadByte(stream);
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

public sealed class RES_ShopItemsList : IMessage
{
    public const int nMsgID = 11002;
    private bool bSubMessageFlag;

    public byte stype;
    public byte showType;
    /// <summary>
    /// Created in the constructor so that GetLength and Save also work on an empty list, which is
    /// written as a zero count.
    /// </summary>
    public List<ShopItemData> shopItemList;

    public RES_ShopItemsList()
    {
        this.bSubMessageFlag = false;
        shopItemList = new List<ShopItemData>();
    }

    public override int GetID()
    {
        return 11002;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11002);
        }
        num += Serializer.GetByteLength(this.stype);
        num += Serializer.GetByteLength(this.showType);

        // The int count that Save writes is counted as 4 bytes, where the inventory messages use
        // one byte. For example, two items cost the ID length, plus the two byte fields, plus 4,
        // plus the GetLength of both items.
        num += 4;
        for (int i = 0; i < this.shopItemList.Count; i++)
        {
            ShopItemData item = this.shopItemList[i];
            num += item.GetLength();
        }
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.stype);
        RENVIVIA.Translator.Serializer.SaveByte(stream, this.showType);
        // The count is a full int, so unlike the byte-counted lists this one has no 255-entry
        // limit.
        RENVIVIA.Translator.Serializer.SaveInt(stream, shopItemList.Count);

        for (int i = 0; i < this.shopItemList.Count; i++)
        {
            ShopItemData item = this.shopItemList[i];
            item.Save(stream);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 11002)
        {
            throw new RENVIVIAException("RES_ShopItemsList.Load() - Invalid message identifier");
        }
        this.stype = RENVIVIA.Translator.Serializer.LoadByte(stream);
        this.showType = RENVIVIA.Translator.Serializer.LoadByte(stream);
        // Cleared before reading so that a reused instance holds only the entries of the current
        // message.
        shopItemList.Clear();
        // A negative count read from the stream makes the loop run zero times, which leaves the
        // list empty.
        int listCount = Serializer.LoadInt(stream);
        for (int i = 0; i < listCount; i++)
        {
            ShopItemData item = new ShopItemData();
            item.Load(stream);
            this.shopItemList.Add(item);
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

//发送商品购物
public sealed class REQ_ShopItemsBuy : IMessage
{
    public const int nMsgID = 11003;
    private bool bSubMessageFlag;

    public long userNo;

    public int nGoodsNo;

    public short buyCount;

    public int price;

    /// <summary>
    /// buyCount is a short written between two ints, so Load must read it at exactly that position.
    /// </summary>
    public REQ_ShopItemsBuy()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11003;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11003);
        }
        num += Serializer.GetLongLength(this.userNo);
        num += Serializer.GetIntLength(this.nGoodsNo);
        num += Serializer.GetShortLength(this.buyCount);
        // The result is the ID length plus long, int, short and int, matching the order in Save.
        num += Serializer.GetIntLength(this.price);
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.nGoodsNo);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.buyCount);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.price);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 11003)
        {
            throw new RENVIVIAException("REQ_ShopItemsBuy.Load() - Invalid message identifier");
        }
        this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.nGoodsNo = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.buyCount = RENVIVIA.Translator.Serializer.LoadShort(stream);
        this.price = RENVIVIA.Translator.Serializer.LoadInt(stream);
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

/// <summary>
/// Response with the field order int, int, short, which differs from the request's long, int,
/// short, int, so the two layouts cannot be read with each other's Load.
/// </summary>
public sealed class RES_ShopItemsBuy : IMessage
{
    public const int nMsgID = 11004;
    private bool bSubMessageFlag;

    public int resultCode;

    public int goodsNo;

    public short buyCount;

    public RES_ShopItemsBuy()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 11004;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(11004);
        }
        num += Serializer.GetIntLength(this.resultCode);
        num += Serializer.GetIntLength(this.goodsNo);
        num += Serializer.GetShortLength(this.buyCount);
        return num;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
        }
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.goodsNo);
        RENVIVIA.Translator.Serializer.SaveShort(stream, this.buyCount);
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()) != 11004)
        {
            throw new RENVIVIAException("RES_ShopItemsBuy.Load() - Invalid message identifier");
        }
        this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.goodsNo = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.buyCount = RENVIVIA.Translator.Serializer.LoadShort(stream);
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
