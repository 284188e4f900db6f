/*
 * Serializes one puzzle-piece record: an unsigned level, two signed integers and a boolean. A
 * stand-alone message starts with its identifier in network byte order, while a sub-message skips
 * it. GetLength, Save and Load all branch on the same flag, so their byte counts and positions
 * line up.
 */
using System.IO;
using System.Net;

public sealed class MINIMON_PUZZLE_PIECE_INFO : RENVIVIA.IMessage {
    public const int nMsgID = 19975994;
    private bool bSubMessageFlag;
    /// <summary>
    /// This field is unsigned, so it is written and read with the UInt helpers. Changing its type
    /// means changing all three methods together.
    /// </summary>
    public uint appearLevel;
    public int minimonId;
    public int pieceNumber;
    public bool bGet;
    public MINIMON_PUZZLE_PIECE_INFO()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        // Each Get*Length call mirrors one Save* call below. Adding a field needs a matching line
        // here, in Save and in Load, at the same position.
        length += RENVIVIA.Translator.Serializer.GetUIntLength(this.appearLevel);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.minimonId);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.pieceNumber);
        length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.bGet);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        RENVIVIA.Translator.Serializer.SaveUInt(stream, this.appearLevel);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.minimonId);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.pieceNumber);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.bGet);
    }
    public override void Load(BinaryReader stream)
    {
        // The identifier check runs only for stand-alone messages, because an embedded copy was
        // written without an identifier.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("MINIMON_PUZZLE_PIECE_INFO.Load() - Invalid message identifier");
        this.appearLevel = RENVIVIA.Translator.Serializer.LoadUInt(stream);
        this.minimonId = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.pieceNumber = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.bGet = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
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
