/*
 * Serializes the heart-goods list request, whose only payload is the user number. With the
 * sub-message flag clear, the stream holds the identifier in network byte order followed by
 * userNo. With the flag set, the stream holds only userNo, and Load then skips the identifier
 * check entirely.
 */
using System;
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// 하루하트 상품리스트를 요청한다.
/// </summary>
public sealed class REQ_V130_HeartGoodsList : IMessage
{
    public const int nMsgID = 0xB4F0C8A;

    bool bSubMessageFlag;

    public Int64 userNo;

    public REQ_V130_HeartGoodsList()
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

        // With no variable-length fields, the length depends only on the flag: the Serializer size
        // of userNo, plus that of the identifier when the header is included.
        length += Serializer.GetLongLength(userNo);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveLong(stream, userNo);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_V130_HeartGoodsList.Load() - Invalid message identifier");
            }
        }

        this.userNo = Serializer.LoadLong(stream);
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
