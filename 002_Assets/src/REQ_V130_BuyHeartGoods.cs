/*
 * Serializes a heart-goods purchase request: a user number, two UTF-8 event-id strings and an int
 * goods id, written in that order after the optional message identifier. Load reads the same
 * sequence back and throws RENVIVIAException on a wrong identifier, so when the header is present
 * no field is assigned from a mismatched stream. GetLength mirrors Save term by term.
 */
using System;
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 하트 상품을 구매한다.
/// </summary>
public sealed class REQ_V130_BuyHeartGoods : IMessage
{
    public const int nMsgID = 0xBDA5BA;

    bool bSubMessageFlag;

    public Int64 userNo;
    public string timebaseHeartEventId;
    public string heartSaleEventId;
    /// <summary>
    /// Written last, after both strings, so its position on the wire depends on the encoded length
    /// of the two ids before it.
    /// </summary>
    public int nHeartGoodsId;

    public REQ_V130_BuyHeartGoods()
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
        // Both ids use the UTF-8 overloads in all three methods. A different encoding in any one
        // of them could change the size of the string data and misalign everything after it.
        length += Serializer.GetStringLength(timebaseHeartEventId, "utf-8");
        length += Serializer.GetStringLength(heartSaleEventId, "utf-8");
        length += Serializer.GetIntLength(nHeartGoodsId);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveLong(stream, userNo);
        Serializer.SaveString(stream, timebaseHeartEventId, "utf-8");
        Serializer.SaveString(stream, heartSaleEventId, "utf-8");
        Serializer.SaveInt(stream, nHeartGoodsId);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_V130_BuyHeartGoods.Load() - Invalid message identifier");
            }
        }

        this.userNo = Serializer.LoadLong(stream);
        this.timebaseHeartEventId = Serializer.LoadString(stream, "utf-8");
        this.heartSaleEventId = Serializer.LoadString(stream, "utf-8");
        this.nHeartGoodsId = Serializer.LoadInt(stream);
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
