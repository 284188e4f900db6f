/*
 * Serializes a response carrying an item type and a list of GAMEGOODS entries. After the optional
 * identifier and the ushort item type, Save writes the entry count as a 4-byte big-endian int and
 * then each entry through Serializer.SaveMessage. Load reads the count and rebuilds that many
 * GAMEGOODS through LoadMessage. GetLength accounts for the count with a literal 4 and adds each
 * entry's own message length.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_GetGameGoodsListByItemType : IMessage
{
    public const int nMsgID = 0x2B4C6EA;

    bool bSubMessageFlag;

    public ushort nItemType;
    public List<GAMEGOODS> lstGoods = new List<GAMEGOODS>();

    public RES_GetGameGoodsListByItemType()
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

        length += Serializer.GetUShortLength(nItemType);
        // Four bytes for the count, because Save writes it with BinaryWriter.Write(int). For three
        // entries, the total is the header and item-type sizes, plus 4, plus three
        // GetMessageLength terms.
        length += 4;
        foreach (IMessage msg in lstGoods) length += Serializer.GetMessageLength(msg);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveUShort(stream, nItemType);
        stream.Write(IPAddress.HostToNetworkOrder(lstGoods.Count));
        foreach (IMessage msg in lstGoods) Serializer.SaveMessage(stream, msg);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_GetGameGoodsListByItemType.Load() - Invalid message identifier");
            }
        }

        this.nItemType = Serializer.LoadUShort(stream);
        // Clearing first keeps a reused instance from appending to entries left by an earlier
        // Load.
        lstGoods.Clear();
        // A zero or negative count leaves the list empty, since the loop body never runs.
        int _nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int _n = 0; _n < _nCount; ++_n)
        {
            GAMEGOODS item = new GAMEGOODS();
            Serializer.LoadMessage(stream, item);
            lstGoods.Add(item);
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
