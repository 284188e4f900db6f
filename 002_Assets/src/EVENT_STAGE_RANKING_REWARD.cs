/*
 * Serializes a rank together with a reward type and amount. It uses the identifier-header scheme
 * of the other message classes: a big-endian identifier first unless the sub-message flag is set,
 * then the fields in one fixed order.
 */
using System.IO;
using System.Net;

public sealed class EVENT_STAGE_RANKING_REWARD : RENVIVIA.IMessage {
    public const int nMsgID = 13015082;
    private bool bSubMessageFlag;
    public uint nRank;
    public int nRewardType;
    public int nRewardAmount;
    public EVENT_STAGE_RANKING_REWARD()
    {
        this.bSubMessageFlag = false;
    }
    public override int GetID()
    {
        return nMsgID;
    }
    public override int GetLength()
    {
        // The identifier is counted only when Save will actually write it, which keeps this total
        // equal to what Save emits.
        int length = this.bSubMessageFlag ? 0 : RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
        length += RENVIVIA.Translator.Serializer.GetUIntLength(this.nRank);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.nRewardType);
        length += RENVIVIA.Translator.Serializer.GetIntLength(this.nRewardAmount);
        return length;
    }
    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        // The rank goes out unsigned and the two reward fields signed. Load must read each with
        // the matching width and sign, in this order.
        RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nRank);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.nRewardType);
        RENVIVIA.Translator.Serializer.SaveInt(stream, this.nRewardAmount);
    }
    public override void Load(BinaryReader stream)
    {
        // A stand-alone message whose first four bytes differ from nMsgID is rejected before any
        // field is read, so the fields keep their earlier values.
        if (!this.bSubMessageFlag && IPAddress.NetworkToHostOrder(stream.ReadInt32()) != nMsgID)
            throw new RENVIVIA.RENVIVIAException("EVENT_STAGE_RANKING_REWARD.Load() - Invalid message identifier");
        this.nRank = RENVIVIA.Translator.Serializer.LoadUInt(stream);
        this.nRewardType = RENVIVIA.Translator.Serializer.LoadInt(stream);
        this.nRewardAmount = RENVIVIA.Translator.Serializer.LoadInt(stream);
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
