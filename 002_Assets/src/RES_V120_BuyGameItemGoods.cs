/*
 * Serializes a purchase result of five fields: an int error code, a uint ruby count, a ushort item
 * type and two uint counts. Save and Load move them in that order after the optional identifier,
 * and GetLength sums the Serializer size of each. None of the fields has a variable length, so the
 * total changes only with the sub-message flag. No field is checked on Load beyond the identifier;
 * values are taken exactly as read.
 */
using System.IO;
using System.Net;

using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_V120_BuyGameItemGoods : IMessage
{
    public const int nMsgID = 0x161909A;

    bool bSubMessageFlag;

    public int nErrCode;
    public uint nRuby;
    /// <summary>
    /// Stored as a plain ushort here, whereas the V130 response keeps the same slot typed as
    /// CommonRewardType.
    /// </summary>
    public ushort nItemType;
    public uint nItemCount;
    public uint nBuyItemCount;

    public RES_V120_BuyGameItemGoods()
	{
        bSubMessageFlag = false;
	}

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int length = 0;

        if (!bSubMessageFlag)
        {
            length += Serializer.GetIntLength(nMsgID);
        }

        length += Serializer.GetIntLength(nErrCode);
        length += Serializer.GetUIntLength(nRuby);
        length += Serializer.GetUShortLength(nItemType);
        length += Serializer.GetUIntLength(nItemCount);
        length += Serializer.GetUIntLength(nBuyItemCount);
        return length;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder((int)nMsgID));
        }

        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveUInt(stream, nRuby);
        Serializer.SaveUShort(stream, nItemType);
        Serializer.SaveUInt(stream, nItemCount);
        Serializer.SaveUInt(stream, nBuyItemCount);
    }

    public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            // The comparison uses the value after NetworkToHostOrder, matching the
            // HostToNetworkOrder call in Save. A mismatch throws RENVIVIAException.
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_V120_BuyGameItemGoods.Load() - Invalid message identifier");
            }
        }

        this.nErrCode = Serializer.LoadInt(stream);
        this.nRuby = Serializer.LoadUInt(stream);
        this.nItemType = Serializer.LoadUShort(stream);
        this.nItemCount = Serializer.LoadUInt(stream);
        this.nBuyItemCount = Serializer.LoadUInt(stream);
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
