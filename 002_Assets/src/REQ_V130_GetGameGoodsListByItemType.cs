/*
 * Serializes a goods-list request with a user number, an int goods type and an item type held as
 * CommonRewardType. The enum travels as a 16-bit unsigned value: GetLength and Save cast it to
 * ushort, and Load casts the read ushort back. The optional leading identifier follows the same
 * sub-message rule as the other messages here.
 */
using System;
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V130_GetGameGoodsListByItemType : IMessage
{
    public const int nMsgID = 0x95A392A;

    bool bSubMessageFlag;

	public Int64 nUserNo;
	public int nGoodsType;
	public CommonRewardType itemType;
	
    public REQ_V130_GetGameGoodsListByItemType()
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

        length += Serializer.GetLongLength(nUserNo);
        length += Serializer.GetIntLength(nGoodsType);
        // The enum is measured as a ushort to match Save. An enum value outside 0..65535 would not
        // survive the cast, so only values that fit round-trip.
        length += Serializer.GetUShortLength((ushort)itemType);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveInt(stream, nGoodsType);
        Serializer.SaveUShort(stream, (ushort)itemType);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_V130_GetGameGoodsListByItemType.Load() - Invalid message identifier");
            }
        }

        this.nUserNo = Serializer.LoadLong(stream);
        this.nGoodsType = Serializer.LoadInt(stream);
        // The cast to CommonRewardType does no range check, so a number with no named member is
        // still stored as-is.
        this.itemType = (CommonRewardType)Serializer.LoadUShort(stream);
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
