/*
 * Encodes and decodes one ranking entry, made of a rank, a score and three UTF-8 strings, as a
 * message on a binary stream. GetLength, Save and Load walk the same five fields in the same
 * order, so size, writer and reader agree. The sub-message flag is the one state they share: when
 * it is clear, a four-byte identifier in network byte order comes before the fields.
 */
using System.IO;
using System.Net;

public sealed class EVENT_LEVEL_SCORE_RANKING_PROFILE : RENVIVIA.IMessage {
    public const int nMsgID = 139996906;
    /// <summary>
    /// When true, the message travels inside another one and carries no leading identifier.
    /// GetLength, Save and Load all test this flag, so it must be set before any of them is called.
    /// </summary>
    private bool bSubMessageFlag;
    public ushort nRank;
    public uint nScore;
    public string strMid;
    public string strNick;
    public string strPictureUrl;
    public EVENT_LEVEL_SCORE_RANKING_PROFILE()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // The count starts from the identifier's size only for a stand-alone message; for an
        // embedded one it starts at zero.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetUShortLength(this.nRank);
        length += RENVIVIA.Translator.Serializer.GetUIntLength(this.nScore);
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.strMid, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.strNick, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.strPictureUrl, "utf-8");
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nRank);
        RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nScore);
        RENVIVIA.Translator.Serializer.SaveString(stream, this.strMid, "utf-8");
        RENVIVIA.Translator.Serializer.SaveString(stream, this.strNick, "utf-8");
        RENVIVIA.Translator.Serializer.SaveString(stream, this.strPictureUrl, "utf-8");
    }
    public override void Load(BinaryReader stream)
    {
        // ReadInt32 consumes four bytes before the comparison, so on a mismatch the stream has
        // already moved past them when the exception is thrown.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("EVENT_LEVEL_SCORE_RANKING_PROFILE.Load() - Invalid message identifier");
        this.nRank = RENVIVIA.Translator.Serializer.LoadUShort(stream);
        this.nScore = RENVIVIA.Translator.Serializer.LoadUInt(stream);
        this.strMid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.strNick = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.strPictureUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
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
