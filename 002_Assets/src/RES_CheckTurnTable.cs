/*
 * Serializes the reply to a turn-table check, an error code and an enable flag, under message ID
 * 0x2941 (decimal 10561). GetLength, Save and Load agree on the order: ID header, int error code,
 * boolean. The header is dropped when the sub-message flag is set.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_CheckTurnTable : IMessage
{
    public const int nMsgID = 10561;
    private bool bSubMessageFlag;
    public int nErrCode;
    public bool enable;

    public RES_CheckTurnTable()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x2941;
    }

    public override int GetLength()
    {
        int num = 0;
        if (!this.bSubMessageFlag)
        {
            num += Serializer.GetIntLength(0x2941);
        }
        // The length sums the optional header, the int length of nErrCode and the boolean length
        // of enable. These are the same three items that Save writes.
        return ((num + Serializer.GetIntLength(this.nErrCode)) + Serializer.GetBooleanLength(this.enable));
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x2941);
        }
        Serializer.SaveInt(stream, this.nErrCode);
        Serializer.SaveBoolean(stream, this.enable);
    }

    public override void Load(BinaryReader Stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The reader parameter is named Stream here. A wrong header throws before nErrCode and
            // enable are touched.
            int num = IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (num != 0x2941)
            {
                throw new RENVIVIAException("RES_CheckTurnTable.Load() - Invalid message identifier");
            }
        }
        this.nErrCode = Serializer.LoadInt(Stream);
        this.enable = Serializer.LoadBoolean(Stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return this.bSubMessageFlag;
    }
}
