/*
 * Serializes a ranking row of two longs, an integer, a boolean flag and two more integers.
 * GetLength, Save and Load follow the same six-field order. A big-endian identifier comes before
 * the fields unless the sub-message flag suppresses it for an embedded row.
 */
using System.IO;
using System.Net;

public sealed class XDRNPCRankingComponent : RENVIVIA.IMessage {
    public const int nMsgID = 171510330;
    private bool bSubMessageFlag;
    public long id;
    public long scoreValue;
    public int minimonId;
    /// <summary>
    /// Written between minimonId and rewardType with the Boolean helpers, so its size comes from
    /// GetBooleanLength rather than from an integer width.
    /// </summary>
    public bool isNPC;
    public int rewardType;
    public int rewardAmount;
    public XDRNPCRankingComponent()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // The total starts with the identifier's length only for a stand-alone message; each
        // following line adds one field in wire order.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.id);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.scoreValue);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.minimonId);
        length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isNPC);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.rewardType);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.rewardAmount);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        // Save must emit the six fields in the order Load reads them: two longs, one int, the
        // boolean, then two ints.
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.id);
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.scoreValue);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.minimonId);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isNPC);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rewardType);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.rewardAmount);
    }
    public override void Load(BinaryReader stream)
    {
        // For a stand-alone message the leading four bytes are compared with nMsgID first. A
        // different value throws, and the fields are left untouched.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("XDRNPCRankingComponent.Load() - Invalid message identifier");
        this.id = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.scoreValue = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.minimonId = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.isNPC = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
        this.rewardType = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.rewardAmount = RENVIVIA.Translator.Serializer.LoadInt(stream);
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
