/*
 * Serializes a request holding only a user number, under message ID 0x2940 (decimal 10560, as in
 * nMsgID). Save and Load put that ID ahead of the user number unless the sub-message flag is set,
 * and GetLength counts the same pieces.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_CheckTurnTable : IMessage
{
    public const int nMsgID = 10560;
    private bool bSubMessageFlag;
    public long nUserNo;

    public REQ_CheckTurnTable()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x2940;
    }

    public override int GetLength()
    {
        int num = 0;
        // Example: with the flag false, the length is the int length of the ID plus the long
        // length of nUserNo. With the flag true, only the long length remains.
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(0x2940);
        }
        return (num + Serializer.GetLongLength(this.nUserNo));
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // A stream that starts with any other ID throws and leaves nUserNo as it was.
            int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (num != 0x2940)
            {
                throw new RENVIVIAException("REQ_CheckTurnTable.Load() - Invalid message identifier");
            }
        }
        this.nUserNo = Serializer.LoadLong(stream);
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x2940);
        }
        Serializer.SaveLong(stream, this.nUserNo);
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }
}
