/*
 * Builds and parses a ranking-page request that carries a user number as a long, followed by the
 * page number as a short, after the message ID header. GetLength, Save and Load must list the
 * fields in that same order, because the stream carries no field tags and the reader simply takes
 * the next bytes.
 */
using System.Net;
using System.IO;

using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


public sealed class REQ_GetDailyLevelRankList : IMessage
{
    public const int nMsgID = 10902; 
    
    private bool bSubMessageFlag;            
    
    public long userNo;
    public short curPage;

    public REQ_GetDailyLevelRankList()
    {
        bSubMessageFlag = false;   
    }    
    
    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nLength = 0;
        
        if (!bSubMessageFlag)
        {
            // The header is counted only when the sub-message flag is off, which matches what Save
            // writes and what Load expects.
            nLength += Serializer.GetIntLength(nMsgID); 
        }    
        nLength += Serializer.GetLongLength(userNo);
        nLength += Serializer.GetShortLength(curPage);


        return nLength;
    }

	public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
        }
        // userNo goes first. If these two writes were swapped, Load would read the page bytes into
        // userNo.
        Serializer.SaveLong(stream, userNo);
        Serializer.SaveShort(stream, curPage);

    
    }

	public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nIdentifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != nIdentifier)
            {
                throw new RENVIVIAException("REQ_GetDailyLevelRankList.Load() - Invalid message identifier");
            }
        }
        userNo = Serializer.LoadLong(stream);
        curPage = Serializer.LoadShort(stream);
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
