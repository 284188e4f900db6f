/*
 * Encodes a single short prop ID, optionally preceded by the message ID header. GetLength, Save
 * and Load all test the sub-message flag before touching the header, so the flag chooses between a
 * standalone message and a bare field.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_ConsumProp : IMessage
{
    public const int nMsgID = 10372;

    private bool bSubMessageFlag;
    public short propID;

    public RES_ConsumProp()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nTotalSize = 0;

        if (!this.bSubMessageFlag)
        {
            nTotalSize += Serializer.GetIntLength(nMsgID);
        }

        nTotalSize += Serializer.GetShortLength(this.propID);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveShort(stream, this.propID);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The ID is read as a big-endian int and compared with nMsgID before propID is read.
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_ConsumProp.Load() - Invalid message identifier");
            }
        }

        this.propID = Serializer.LoadShort(stream);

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
