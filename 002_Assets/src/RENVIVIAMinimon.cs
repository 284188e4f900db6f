/*
 * Serializes a minimon entry made of two integers and two 64-bit values as a message. The
 * sub-message flag decides whether a network-order identifier comes before the fields. GetLength,
 * Save and Load share one field order, so size, writer and reader agree.
 */
using System.IO;
using System.Net;

public sealed class RENVIVIAMinimon : RENVIVIA.IMessage {
    public const int nMsgID = 177083306;
    private bool bSubMessageFlag;
    public int minimonDescriptorId;
    public int stackCount;
    /// <summary>
    /// Stored as a long and passed through the Serializer's Long helpers; the code gives it no
    /// unit.
    /// </summary>
    public long lastSkillActivated;
    public long expireDate;
    public RENVIVIAMinimon()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // The identifier is counted only for a stand-alone message, so for an embedded copy the
        // total covers just the four fields.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.minimonDescriptorId);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.stackCount);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.lastSkillActivated);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.expireDate);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.minimonDescriptorId);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.stackCount);
        // The two long fields follow the two integers, and Load reads them back in this same
        // order.
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.lastSkillActivated);
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.expireDate);
    }
    public override void Load(BinaryReader stream)
    {
        // A stand-alone stream must begin with nMsgID; otherwise the exception is thrown and no
        // field is assigned.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("RENVIVIAMinimon.Load() - Invalid message identifier");
        this.minimonDescriptorId = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.stackCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.lastSkillActivated = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.expireDate = RENVIVIA.Translator.Serializer.LoadLong(stream);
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
