/*
 * Encodes a request with a user number, a level number and a one-byte rank type. The byte layout
 * is an optional message ID header followed by userNo, levelNo and rankType, and GetLength, Save
 * and Load each follow that order. Reordering one of them without the others breaks decoding on
 * the other end. The header is skipped whenever the sub-message flag is set.
 */
using System.IO;
using System.Net;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class REQ_GetLevelScoreRankInfo : IMessage
{
    public const int nMsgID = 10060;

    private bool bSubMessageFlag;
    public long userNo;
    public short levelNo;
    public byte rankType;

    public REQ_GetLevelScoreRankInfo() 
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID() 
    {
        return nMsgID;
    }

    /// <summary>
    /// The total is the header size, when present, plus the size of each field as Serializer
    /// reports it.
    /// </summary>
    public override int GetLength() 
    {
        int nTotalSize = 0;

        if (!this.bSubMessageFlag) 
        {   
            nTotalSize += Serializer.GetIntLength(nMsgID);
        }   

        nTotalSize += Serializer.GetLongLength(this.userNo);
        nTotalSize += Serializer.GetShortLength(this.levelNo);
        nTotalSize += Serializer.GetByteLength(this.rankType);

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)  
    {
        if (!this.bSubMessageFlag) 
        {   
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }   

        Serializer.SaveLong(stream, userNo);
        Serializer.SaveShort(stream, levelNo);
        Serializer.SaveByte(stream, rankType);
    }

    public override void Load(BinaryReader stream) 
    {
        // A mismatched ID throws before the three fields are read, so they keep their previous
        // values.
        if (!this.bSubMessageFlag) 
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID) 
            {   
                throw new RENVIVIAException("REQ_GetLevelScoreRankInfo.Load() - Invalid message identifier");
            }   
        }   

        this.userNo = Serializer.LoadLong(stream);
        this.levelNo = Serializer.LoadShort(stream);
        this.rankType = Serializer.LoadByte(stream);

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
