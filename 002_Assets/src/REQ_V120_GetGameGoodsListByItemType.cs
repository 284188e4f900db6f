/*
 * Serializes a request for a goods list, carrying a user number followed by an item type stored as
 * a 16-bit unsigned value. The three serialization methods agree on that order. They also agree on
 * whether the leading message identifier is present, which the sub-message flag decides.
 */
using System;
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V120_GetGameGoodsListByItemType : IMessage
{
    public const int nMsgID = 0x809EEBA;

    bool bSubMessageFlag;

	public Int64 nUserNo;
	/// <summary>
	/// Sent with the ushort overloads here, while the matching V120 response reads its item type
	/// with the uint overloads.
	/// </summary>
	public ushort itemType;
	
    public REQ_V120_GetGameGoodsListByItemType()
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
        length += Serializer.GetUShortLength(itemType);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            // HostToNetworkOrder(int) returns an int, so BinaryWriter writes exactly four bytes in
            // big-endian order.
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveUShort(stream, itemType);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // A mismatched identifier throws RENVIVIAException and leaves nUserNo and itemType at
            // their previous values.
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_V120_GetGameGoodsListByItemType.Load() - Invalid message identifier");
            }
        }

        this.nUserNo = Serializer.LoadLong(stream);
        this.itemType = Serializer.LoadUShort(stream);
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
