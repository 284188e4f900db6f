/*
 * Serializes a ranking entry of two 64-bit values, an id and a score. It uses the shared
 * identifier-header scheme, which the sub-message flag turns off for embedded use.
 */
using System.IO;
using System.Net;

public sealed class RENVIVIARankingComponent : RENVIVIA.IMessage {
    public const int nMsgID = 152358842;
    private bool bSubMessageFlag;
    public long id;
    public long scoreValue;
    public RENVIVIARankingComponent()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // Counts the header only when Save will write it, then adds the two long lengths.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.id);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.scoreValue);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        // The identifier is converted to network byte order, so its most significant byte goes out
        // first.
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.id);
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.scoreValue);
    }
    public override void Load(BinaryReader stream)
    {
        // A mismatched identifier raises RENVIVIAException before id or scoreValue change.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("RENVIVIARankingComponent.Load() - Invalid message identifier");
        this.id = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.scoreValue = RENVIVIA.Translator.Serializer.LoadLong(stream);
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
