/*
 * Carries an id, a stack count and an equipped flag as a message, and is also held as a field of
 * LOBBY_PROFILE_USER_INFO. GetLength, Save and Load share one field order. The sub-message flag
 * decides whether a big-endian identifier comes before the fields.
 */
using System.IO;
using System.Net;

public sealed class LOBBY_PROFILE_MINIMON_INFO : RENVIVIA.IMessage {
    public const int nMsgID = 46541242;
    private bool bSubMessageFlag;
    public int id;
    public int stackCount;
    public bool equipped;
    public LOBBY_PROFILE_MINIMON_INFO()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // The total must match Save byte for byte, so it adds the identifier only under the same
        // condition Save uses to write it.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.id);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.stackCount);
        length += RENVIVIA.Translator.Serializer.GetBooleanLength(this.equipped);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        // This order is the wire order; Load reads id, stackCount and equipped in exactly this
        // sequence.
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.id);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.stackCount);
        RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.equipped);
    }
    public override void Load(BinaryReader stream)
    {
        // With the flag clear, the first four bytes must equal nMsgID, or the load stops with an
        // exception.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("LOBBY_PROFILE_MINIMON_INFO.Load() - Invalid message identifier");
        this.id = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.stackCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.equipped = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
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
