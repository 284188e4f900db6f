/*
 * Serializes the heart-goods list response: two UTF-8 event-id strings followed by a counted list
 * of HeartGoods_V130 entries. After the optional identifier, Save writes both strings, then the
 * count as a 4-byte big-endian int, then each entry via Serializer.SaveMessage. Load consumes the
 * same sequence and builds a fresh HeartGoods_V130 for each counted entry. GetLength mirrors Save,
 * using a literal 4 for the count.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 하루하트 상품리스트를 응답한다.
/// </summary>
public sealed class RES_V130_HeartGoodsList : IMessage
{
    public const int nMsgID = 0x74EDD0A;

    bool bSubMessageFlag;

    public string timebaseHeartEventId;
    public string heartSaleEventId;
    public List<HeartGoods_V130> heartGoodsList = new List<HeartGoods_V130>();

    public RES_V130_HeartGoodsList()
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

        length += Serializer.GetStringLength(timebaseHeartEventId, "utf-8");
        length += Serializer.GetStringLength(heartSaleEventId, "utf-8");
        // For two entries, the length is the identifier size (when present), the two string sizes,
        // 4 for the count, and two GetMessageLength terms.
        length += 4;
        foreach (IMessage msg in heartGoodsList) length += Serializer.GetMessageLength(msg);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveString(stream, timebaseHeartEventId, "utf-8");
        Serializer.SaveString(stream, heartSaleEventId, "utf-8");
        stream.Write(IPAddress.HostToNetworkOrder(heartGoodsList.Count));
        foreach (IMessage msg in heartGoodsList) Serializer.SaveMessage(stream, msg);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_V130_HeartGoodsList.Load() - Invalid message identifier");
            }
        }

        this.timebaseHeartEventId = Serializer.LoadString(stream, "utf-8");
        this.heartSaleEventId = Serializer.LoadString(stream, "utf-8");
        // Without this Clear, loading into a reused instance would append to entries left from an
        // earlier Load.
        heartGoodsList.Clear();
        // A count of zero or below skips the loop and leaves the list empty.
        int _nCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int _n = 0; _n < _nCount; ++_n)
        {
            HeartGoods_V130 item = new HeartGoods_V130();
            Serializer.LoadMessage(stream, item);
            heartGoodsList.Add(item);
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
