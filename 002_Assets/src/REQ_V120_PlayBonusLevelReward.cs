/*
 * Converts a bonus-level reward request to and from a binary stream. The layout is an optional
 * 4-byte ID header in network byte order, then nUserNo, then nPlayBonusLevel, both through
 * Serializer. GetLength counts the same pieces, so a caller can size a buffer before Save. Setting
 * the sub-message flag drops the header in all three methods at once.
 */
using RENVIVIA;
using System.IO;
using System.Net;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class REQ_V120_PlayBonusLevelReward : IMessage
{
    public const  int nMsgID = 16117130;
    
    /// <summary>
    /// The user number comes before the level in GetLength, Save and Load. Reordering the fields in
    /// one method but not the others shifts every later byte on the wire.
    /// </summary>
    public long  nUserNo;
    public ushort  nPlayBonusLevel;
    
    bool bSubMessageFlag = false;
    public REQ_V120_PlayBonusLevelReward()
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
        nLength += Serializer.GetLongLength(nUserNo);
        nLength += Serializer.GetUShortLength(nPlayBonusLevel);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveUShort(stream, nPlayBonusLevel);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            // ReadInt32 returns the header in host order. NetworkToHostOrder turns it back into
            // the value Save wrote with HostToNetworkOrder before the comparison.
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("REQ_V120_PlayBonusLevelReward.Load() - Invalid message identifier");
            }
        }
        nUserNo = Serializer.LoadLong(stream);
        nPlayBonusLevel = Serializer.LoadUShort(stream);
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
