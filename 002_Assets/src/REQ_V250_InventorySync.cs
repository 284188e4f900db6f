/*
 * Request message with no payload. Serialization writes only the message ID as a big-endian int,
 * and only when the message is standalone. Load reads the ID back and rejects a mismatch. As a
 * sub-message it occupies zero bytes.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_V250_InventorySync : IMessage
{
    public const int nMsgID = 87014298;
    private bool bSubMessageFlag;
    
    public REQ_V250_InventorySync()
    {
        bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;

        // A sub-message is embedded in a parent that identifies it, so the ID header is omitted
        // and the length is 0.
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }

        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (false == bSubMessageFlag)
        {
            // HostToNetworkOrder makes the ID big-endian on the wire, whatever the device's byte
            // order.
            stream.Write((int)IPAddress.HostToNetworkOrder(nMsgID));
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (false == bSubMessageFlag)
        {
            int id = IPAddress.NetworkToHostOrder(stream.ReadInt32());

            // Fails fast when the stream holds a different message, before any bytes are read past
            // the header.
            if (id != nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("REQ_V250_InventorySync.Load() - Invalid message identifier");
            }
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
