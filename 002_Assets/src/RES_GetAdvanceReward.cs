/*
 * Encodes the server's answer to a reward claim: an error code, then, only when that code is zero,
 * a one-byte reward count and that many RES_RewardProp messages. GetLength, Save and Load branch
 * on errorCode in the same way. A non-zero code therefore produces a message that ends right after
 * the code.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_GetAdvanceReward : IMessage
{
    public const int nMsgID = 10381;

    private bool bSubMessageFlag;
    public int errorCode;
    public byte rewardCount;
    public List<RES_RewardProp> lstReward = new List<RES_RewardProp>();

    public RES_GetAdvanceReward()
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

        nTotalSize += Serializer.GetIntLength(this.errorCode);

        // Example: with errorCode 7 the size is just the header plus the error code; with 0 and
        // two rewards it also adds the count byte and both embedded rewards.
        if (this.errorCode == 0)
        {
            nTotalSize += Serializer.GetByteLength(this.rewardCount);
            for (int i = 0; i < this.lstReward.Count; i++)
            {
                nTotalSize += Serializer.GetMessageLength(this.lstReward[i]);
            }
        }

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {   
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }   

        Serializer.SaveInt(stream, this.errorCode);

        if (this.errorCode == 0)
        {
            // The count is written from rewardCount and Load reads exactly that many rewards, so
            // it must equal lstReward.Count.
            Serializer.SaveByte(stream, this.rewardCount);
            foreach (RES_RewardProp item in lstReward)
            {
                Serializer.SaveMessage(stream, item);
            }
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_GetAdvanceReward.Load() - Invalid message identifier");
            }
        }

        this.errorCode = Serializer.LoadInt(stream);

        // On a non-zero code, rewardCount and lstReward keep whatever they held before Load.
        if (this.errorCode == 0)
        {
            this.rewardCount = Serializer.LoadByte(stream);

            for (int i = 0; i < rewardCount; i++)
            {
                RES_RewardProp item = new RES_RewardProp();
                Serializer.LoadMessage(stream, item);
                // Rewards are appended to the existing list.
                lstReward.Add(item);
            }
        }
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
