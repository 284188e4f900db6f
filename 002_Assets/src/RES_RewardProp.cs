/*
 * Encodes one reward as two ints, a type and a count, behind the optional message ID header.
 * RES_GetAdvanceReward reads and writes a list of these through Serializer's message helpers.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_RewardProp : IMessage
{
    public const int nMsgID = 10382;

    private bool bSubMessageFlag;
    /// <summary>
    /// Kept as a plain int, while other messages here cast CommonRewardType to int, so no enum
    /// conversion happens on load.
    /// </summary>
    public int rewardType;
    public int rewardCount;

    public RES_RewardProp()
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

        nTotalSize += Serializer.GetIntLength(this.rewardType);

        nTotalSize += Serializer.GetIntLength(this.rewardCount);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }

        Serializer.SaveInt(stream, this.rewardType);

        Serializer.SaveInt(stream, this.rewardCount);

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_RewardProp.Load() - Invalid message identifier");
            }
        }

        // Fields are read in the order Save writes them. Since both are ints, swapping them would
        // exchange type and count with no error.
        this.rewardType = Serializer.LoadInt(stream);

        this.rewardCount = Serializer.LoadInt(stream);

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
