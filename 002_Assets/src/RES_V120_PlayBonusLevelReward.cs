/*
 * Converts a bonus-level reward response to and from a binary stream. The response holds two uint
 * values, a reward type and an amount. After the optional network-order ID header, both are
 * written in declaration order through Serializer. Load reads them back in that order, and
 * GetLength counts the same terms.
 */
using RENVIVIA;
using System.IO;
using System.Net;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class RES_V120_PlayBonusLevelReward : IMessage
{
    public const  int nMsgID = 91527978;
    
    /// <summary>
    /// Type comes before amount in every method. Both are uint, so swapping their order would still
    /// load without error but with the values exchanged.
    /// </summary>
    public uint  nClearRewardType;
    public uint  nClearRewardAmount;
    
    bool bSubMessageFlag = false;
    public RES_V120_PlayBonusLevelReward()
    {
        bSubMessageFlag  = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        if (false == bSubMessageFlag)
        {
            nLength += Serializer.GetIntLength(nMsgID);
        }
        nLength += Serializer.GetUIntLength(nClearRewardType);
        nLength += Serializer.GetUIntLength(nClearRewardAmount);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveUInt(stream, nClearRewardType);
        Serializer.SaveUInt(stream, nClearRewardAmount);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            // The header is converted back from network order before it is compared with nMsgID.
            // On a mismatch, Load throws before it reads any field.
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("RES_V120_PlayBonusLevelReward.Load() - Invalid message identifier");
            }
        }
        nClearRewardType = Serializer.LoadUInt(stream);
        nClearRewardAmount = Serializer.LoadUInt(stream);
    }

    public override void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    public override bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
};
