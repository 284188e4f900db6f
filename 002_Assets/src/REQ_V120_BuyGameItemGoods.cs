/*
 * Serializes a purchase request made of a user number, a goods number and two event-id strings
 * encoded as UTF-8. Save writes them in declaration order after the optional message identifier,
 * and Load reads them back in that same order. GetLength adds up the sizes Serializer reports for
 * each field, so a buffer can be sized before Save. A wrong identifier makes Load throw before any
 * field is assigned.
 */
using System;
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V120_BuyGameItemGoods : IMessage
{
    public const int nMsgID = 0xC0D1DAA;

    bool bSubMessageFlag;

	public Int64 userNo;
    public uint goodsNo;
    public string discountEventId;
    public string bonusEventId;
	
    public REQ_V120_BuyGameItemGoods()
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

        if (!bSubMessageFlag)
        {
            length += Serializer.GetIntLength(nMsgID);
        }

        length += Serializer.GetLongLength(userNo);
        length += Serializer.GetUIntLength(goodsNo);
        // The encoding name here must match the one passed to SaveString and LoadString, or the
        // three methods can disagree about the string's size.
        length += Serializer.GetStringLength(discountEventId, "utf-8");
        length += Serializer.GetStringLength(bonusEventId, "utf-8");
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveLong(stream, userNo);
        Serializer.SaveUInt(stream, goodsNo);
        Serializer.SaveString(stream, discountEventId, "utf-8");
        Serializer.SaveString(stream, bonusEventId, "utf-8");
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // The identifier is read as a raw 32-bit value and converted from network byte order
            // before comparison, mirroring the conversion in Save.
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_V120_BuyGameItemGoods.Load() - Invalid message identifier");
            }
        }

        this.userNo = Serializer.LoadLong(stream);
        this.goodsNo = Serializer.LoadUInt(stream);
        this.discountEventId = Serializer.LoadString(stream, "utf-8");
        this.bonusEventId = Serializer.LoadString(stream, "utf-8");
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
