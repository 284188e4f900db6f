/*
 * Encodes one level entry: level number, reward type and amount, and an x/y position, preceded by
 * the message ID unless the sub-message flag is set. RES_AdvanceLevelList creates and fills one of
 * these per entry while loading, so this byte layout is part of that list's layout too. All three
 * serialization methods follow the order level, rewardType, rewardAmount, posx, posy.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_AdvanceLevelInfo : IMessage
{
    public const int nMsgID = 10353;

    private bool bSubMessageFlag;
    public short level;
    /// <summary>
    /// Sent as an int through a cast, as RES_AdvanceGiftBox does with its giftType.
    /// </summary>
    public CommonRewardType rewardType;
    public int rewardAmount;
    public int posx;
    public int posy;

    public RES_AdvanceLevelInfo()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    /// <summary>
    /// Only level is a short; the other four fields use int sizes.
    /// </summary>
    public override int GetLength()
    {
        int nTotalSize = 0;

        if (!this.bSubMessageFlag)
        {
            nTotalSize += Serializer.GetIntLength(nMsgID);
        }

        nTotalSize += Serializer.GetShortLength(this.level);

        nTotalSize += Serializer.GetIntLength((int)this.rewardType);

        nTotalSize += Serializer.GetIntLength(this.rewardAmount);

        nTotalSize += Serializer.GetIntLength(this.posx);

        nTotalSize += Serializer.GetIntLength(this.posy);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveShort(stream, this.level);

        Serializer.SaveInt(stream, (int)this.rewardType);

        Serializer.SaveInt(stream, this.rewardAmount);

        Serializer.SaveInt(stream, this.posx);

        Serializer.SaveInt(stream, this.posy);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_AdvanceLevelInfo.Load() - Invalid message identifier");
            }
        }

        this.level = Serializer.LoadShort(stream);

        // Any int becomes the enum unchecked.
        this.rewardType = (CommonRewardType)Serializer.LoadInt(stream);

        this.rewardAmount = Serializer.LoadInt(stream);
        
        this.posx = Serializer.LoadInt(stream);

        this.posy = Serializer.LoadInt(stream);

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
