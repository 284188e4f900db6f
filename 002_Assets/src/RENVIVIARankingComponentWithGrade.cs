/*
 * Serializes a ranking entry like RENVIVIARankingComponent, with an integer grade added after the
 * id and score. It uses the same optional identifier header. All three methods keep the order id,
 * scoreValue, grade.
 */
using System.IO;
using System.Net;

public sealed class RENVIVIARankingComponentWithGrade : RENVIVIA.IMessage {
    public const int nMsgID = 180220858;
    private bool bSubMessageFlag;
    public long id;
    public long scoreValue;
    /// <summary>
    /// Comes last on the wire, after the two long values, in all three methods.
    /// </summary>
    public int grade;
    public RENVIVIARankingComponentWithGrade()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // For a stand-alone message the sum is the identifier, two long lengths and one int
        // length; an embedded copy drops the identifier term.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.id);
        length += RENVIVIA.Translator.Serializer.GetLongLength(this.scoreValue);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.grade);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.id);
        RENVIVIA.Translator.Serializer.SaveLong(stream, this.scoreValue);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.grade);
    }
    public override void Load(BinaryReader stream)
    {
        // This check rejects a stream holding a different message type, including
        // RENVIVIARankingComponent, whose identifier differs.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("RENVIVIARankingComponentWithGrade.Load() - Invalid message identifier");
        this.id = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.scoreValue = RENVIVIA.Translator.Serializer.LoadLong(stream);
        this.grade = RENVIVIA.Translator.Serializer.LoadInt(stream);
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
