/*
 * Serializes the reply to a notice request under message ID 0x2955 (decimal 10581): an error code,
 * a user number, a turn-table id, a period and the notice text. GetLength, Save and Load share one
 * field order after an optional header that the sub-message flag removes. The text is the last
 * field and the only one whose size varies.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_GetTurnTableNotice : IMessage
{
    public const int nMsgID = 0x2955;
    private bool bSubMessageFlag;
    public int nErrCode;
    public long nUserNo;
    public int turnTableId;
    public int period;
    public string content;

    public RES_GetTurnTableNotice()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return 0x2955;
    }

    public override int GetLength()
    {
        // The content term passes the same "utf-8" encoding name as SaveString and LoadString, so
        // the total depends on the text itself.
        return ((((((0 + (!this.bSubMessageFlag ? Serializer.GetIntLength(0x2955) : 0)) + Serializer.GetIntLength(this.nErrCode)) + Serializer.GetLongLength(this.nUserNo)) + Serializer.GetIntLength(this.turnTableId)) + Serializer.GetIntLength(this.period)) + Serializer.GetStringLength(this.content, "utf-8"));
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            Serializer.SaveInt(stream, 0x2955);
        }
        Serializer.SaveInt(stream, this.nErrCode);
        Serializer.SaveLong(stream, this.nUserNo);
        Serializer.SaveInt(stream, this.turnTableId);
        Serializer.SaveInt(stream, this.period);
        Serializer.SaveString(stream, this.content, "utf-8");
    }

    public override void Load(BinaryReader Stream)
    {
        if (!this.bSubMessageFlag)
        {
            // A header mismatch throws before any field is overwritten.
            int num = IPAddress.NetworkToHostOrder(Stream.ReadInt32());
            if (num != 0x2955)
            {
                throw new RENVIVIAException("RES_GetTurnTableNotice.Load() - Invalid message identifier");
            }
        }
        this.nErrCode = Serializer.LoadInt(Stream);
        this.nUserNo = Serializer.LoadLong(Stream);
        this.turnTableId = Serializer.LoadInt(Stream);
        this.period = Serializer.LoadInt(Stream);
        // Read last, matching Save. Nothing follows it in this message.
        this.content = Serializer.LoadString(Stream, "utf-8");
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
