/*
 * Serializes a request for a turn-table notice, keyed by a user number, a turn-table id and a
 * period under message ID 0x2954 (decimal 10580). The layout is an optional ID header, controlled
 * by the sub-message flag, followed by a long and two ints. GetLength, Save and Load are kept in
 * step on this layout.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_GetTurnTableNotice : IMessage
{
    public const int nMsgID = 0x2954;
    private bool bSubMessageFlag;
    public long nUserNo;
    public int turnTableId;
    public int period;

    public REQ_GetTurnTableNotice()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x2954;
    }

    public override int GetLength()
    {
        return ((((0 + (!this.bSubMessageFlag ? Serializer.GetIntLength(0x2954) : 0)) + Serializer.GetLongLength(this.nUserNo)) + Serializer.GetIntLength(this.turnTableId)) + Serializer.GetIntLength(this.period));
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // The header is checked against 0x2954, and a mismatch throws. When the flag is set,
            // no header is expected and reading starts at nUserNo.
            int num = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (num != 0x2954)
            {
                throw new RENVIVIAException("REQ_GetTurnTableNotice.Load() - Invalid message identifier");
            }
        }
        this.nUserNo = Serializer.LoadLong(stream);
        this.turnTableId = Serializer.LoadInt(stream);
        this.period = Serializer.LoadInt(stream);
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x2954);
        }
        // The write order (long, int, int) must stay identical to the reads in Load, or every
        // later field is misread.
        Serializer.SaveLong(stream, this.nUserNo);
        Serializer.SaveInt(stream, this.turnTableId);
        Serializer.SaveInt(stream, this.period);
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
