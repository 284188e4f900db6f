/*
 * Serializes a user profile made of a UTF-8 string, two integers and a nested
 * LOBBY_PROFILE_MINIMON_INFO. Each of GetLength, Save and Load handles the scalar fields first and
 * the nested message last, passing the nested part to the Serializer's message helpers. As a
 * result, the inner object's bytes come directly after this object's own fields.
 */
using System.IO;
using System.Net;

public sealed class LOBBY_PROFILE_USER_INFO : RENVIVIA.IMessage {
    public const int nMsgID = 102666538;
    private bool bSubMessageFlag;
    public string mid;
    public int level;
    public int goldMedalCount;
    /// <summary>
    /// Load passes this existing instance to LoadMessage and never assigns the field. Whatever
    /// object the field holds is therefore the one that receives the loaded values.
    /// </summary>
    public LOBBY_PROFILE_MINIMON_INFO minimonInfo = new LOBBY_PROFILE_MINIMON_INFO();
    public LOBBY_PROFILE_USER_INFO()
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
        length += RENVIVIA.Translator.Serializer.GetStringLength(this.mid, "utf-8");
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.level);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.goldMedalCount);
        // The nested message's size comes from the Serializer helper and is added after the three
        // scalar fields, which is where Save writes it.
        length += RENVIVIA.Translator.Serializer.GetMessageLength(this.minimonInfo);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        RENVIVIA.Translator.Serializer.SaveString(stream, this.mid, "utf-8");
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.level);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.goldMedalCount);
        RENVIVIA.Translator.Serializer.SaveMessage(stream, this.minimonInfo);
    }
    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("LOBBY_PROFILE_USER_INFO.Load() - Invalid message identifier");
        this.mid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
        this.level = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.goldMedalCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
        // No value is assigned here; the nested data lands in the object that minimonInfo already
        // refers to.
        RENVIVIA.Translator.Serializer.LoadMessage(stream, this.minimonInfo);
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
