/*
 * Serializes a request holding one item-type value. GetLength, Save and Load each walk the same
 * field list in the same order, so a change to one must be made to all three. Unless the
 * sub-message flag is set, the payload is preceded by the message identifier in network byte
 * order, and Load rejects a stream whose identifier differs.
 */
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_GetGameGoodsListByItemType : IMessage
{
    public const int nMsgID = 0xE3B39CA;

    /// <summary>
    /// Starts false. When true, GetLength, Save and Load all skip the identifier, so both ends must
    /// agree on its value.
    /// </summary>
    bool bSubMessageFlag;

    public ushort nItemType;

    public REQ_GetGameGoodsListByItemType()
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
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveUShort(stream, nItemType);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_GetGameGoodsListByItemType.Load() - Invalid message identifier");
            }
        }

        this.nItemType = Serializer.LoadUShort(stream);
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
