/*
 * Encodes the server's acknowledgement of a played level: a result code, level ID, completion
 * flag, score and medal byte, after an optional message ID header. Save writes the fields
 * unconditionally in that order, Load reads them back in the same order and GetLength sizes them
 * in that order. It carries the same level, completion, score and medal fields as
 * REQ_PlayAdvanceLevelResult, but in a different order and without the consumed items or
 * statistics.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_PlayAdvanceLevelResult : IMessage
{
    public const int nMsgID = 10371;

    private bool bSubMessageFlag;
    public int resultCode;
    public short levelID;
    public bool isComplete;
    public int score;
    public byte medal;

    public RES_PlayAdvanceLevelResult()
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

        nTotalSize += Serializer.GetIntLength(this.resultCode);

        nTotalSize += Serializer.GetShortLength(this.levelID);

        nTotalSize += Serializer.GetBooleanLength(this.isComplete);

        nTotalSize += Serializer.GetIntLength(this.score);

        nTotalSize += Serializer.GetByteLength(this.medal);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveInt(stream, this.resultCode);

        Serializer.SaveShort(stream, this.levelID);

        Serializer.SaveBoolean(stream, this.isComplete);

        Serializer.SaveInt(stream, this.score);

        Serializer.SaveByte(stream, this.medal);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            // Any other ID throws before resultCode is read.
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_PlayAdvanceLevelResult.Load() - Invalid message identifier");
            }
        }

        this.resultCode = Serializer.LoadInt(stream);

        this.levelID = Serializer.LoadShort(stream);

        this.isComplete = Serializer.LoadBoolean(stream);

        this.score = Serializer.LoadInt(stream);

        this.medal = Serializer.LoadByte(stream);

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
