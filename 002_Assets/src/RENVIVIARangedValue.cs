/*
 * Serializes a pair of integers, upper then lower, as a message. An optional big-endian identifier
 * header comes first, switched by the sub-message flag.
 */
using System.IO;
using System.Net;

public sealed class RENVIVIARangedValue : RENVIVIA.IMessage {
    public const int nMsgID = 206950010;
    private bool bSubMessageFlag;
    /// <summary>
    /// The code sets no ordering rule between upper and lower; each value is sent as it stands.
    /// </summary>
    public int upper;
    public int lower;
    public RENVIVIARangedValue()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // With the flag clear, the total is the identifier's length plus two integer lengths; with
        // it set, only the two integer lengths.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.upper);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.lower);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        // upper comes before lower on the wire, so Load must assign them in the same order or the
        // values come back swapped.
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.upper);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.lower);
    }
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("RENVIVIARangedValue.Load() - Invalid message identifier");
        this.upper = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.lower = RENVIVIA.Translator.Serializer.LoadInt(stream);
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
