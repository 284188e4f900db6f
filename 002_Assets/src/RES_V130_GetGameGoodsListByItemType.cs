/*
 * Serializes the V130 goods-list response: a CommonRewardType item type, two UTF-8 event-id
 * strings and a counted list of GAMEGOODS_V120 entries. Save writes the count as a 4-byte
 * big-endian int before the entries, and Load rebuilds that many entries through
 * Serializer.LoadMessage. GetLength adds 4 for the count plus each entry's own length. The item
 * type is converted to uint on the way out and back to the enum on the way in.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V130_GetGameGoodsListByItemType : IMessage
{
    public const int nMsgID = 0x952115A;

    bool bSubMessageFlag;

	public CommonRewardType itemType;
	public string discountEventId;
	public string bonusEventId;
    public List<GAMEGOODS_V120> goods = new List<GAMEGOODS_V120>();

    public RES_V130_GetGameGoodsListByItemType()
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

        // The enum is sized and written as a uint here, while the V130 request sends its item type
        // as a ushort, so the two messages use different overloads for the same enum.
        length += Serializer.GetUIntLength((uint)itemType);
        length += Serializer.GetStringLength(discountEventId, "utf-8");
        length += Serializer.GetStringLength(bonusEventId, "utf-8");
        length += 4;
        foreach (IMessage msg in goods) length += Serializer.GetMessageLength(msg);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveUInt(stream, (uint)itemType);
        Serializer.SaveString(stream, discountEventId, "utf-8");
        Serializer.SaveString(stream, bonusEventId, "utf-8");
        stream.Write(IPAddress.HostToNetworkOrder(goods.Count));
        foreach (IMessage msg in goods) Serializer.SaveMessage(stream, msg);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_V130_GetGameGoodsListByItemType.Load() - Invalid message identifier");
            }
        }

        this.itemType = (CommonRewardType)Serializer.LoadUInt(stream);
        this.discountEventId = Serializer.LoadString(stream, "utf-8");
        this.bonusEventId = Serializer.LoadString(stream, "utf-8");
        // Clearing before the read makes Load replace rather than extend the list. A count of zero
        // or below yields an empty list.
        goods.Clear();
        int _nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int _n = 0; _n < _nCount; ++_n)
        {
            GAMEGOODS_V120 item = new GAMEGOODS_V120();
            Serializer.LoadMessage(stream, item);
            goods.Add(item);
        }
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
