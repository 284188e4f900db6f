/*
 * Encodes a reward type and count pair. It is used as the gift box entries of RES_AdvanceLevelList
 * as well as a message on its own. The optional message ID header comes first, then giftType and
 * giftCount, both as ints.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_AdvanceGiftBox : IMessage
{
    public const int nMsgID = 10352;

    private bool bSubMessageFlag;
    /// <summary>
    /// Written as an int here, whereas REQ_PlayAdvanceLevelResult writes the same enum as a short,
    /// so the two encodings aren't interchangeable.
    /// </summary>
    public CommonRewardType giftType;
    public int giftCount;

    public RES_AdvanceGiftBox()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nTotalSize = 0;

        if (!this.bSubMessageFlag)
        {
            nTotalSize += Serializer.GetIntLength(nMsgID);
        }

        nTotalSize += Serializer.GetIntLength((int)this.giftType);

        nTotalSize += Serializer.GetIntLength(this.giftCount);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveInt(stream, (int)this.giftType);

        Serializer.SaveInt(stream, this.giftCount);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_AdvanceGiftBox.Load() - Invalid message identifier");
            }
        }

        // The int is cast back to the enum without a range check, so an unknown number yields an
        // enum value with no named member.
        this.giftType = (CommonRewardType)Serializer.LoadInt(stream);

        this.giftCount = Serializer.LoadInt(stream);

    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
