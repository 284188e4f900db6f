/*
 * Builds and parses a page of daily level ranking entries in the same layout as the king ranking
 * message: curPage and maxPage as shorts, a one-byte count, then each DailyLevelRank in turn. Each
 * entry writes, reads and sizes itself. This class only adds the header, the two page numbers and
 * the count around them.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;

using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


public sealed class RES_GetDailyLevelRankList : IMessage
{
    public const int nMsgID = 10903; 
    
    private bool bSubMessageFlag;            
    
    public short curPage;
    public short maxPage;
    /// <summary>
    /// Load records here the count it read. Save instead writes (byte)rankList.Count, which limits
    /// a page to 255 entries.
    /// </summary>
    public byte rankListCount;
    public List<DailyLevelRank> rankList = new List<DailyLevelRank>();

    public RES_GetDailyLevelRankList()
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
            nLength += Serializer.GetIntLength(nMsgID); 
        }    
        nLength += Serializer.GetShortLength(curPage);
        nLength += Serializer.GetShortLength(maxPage);
        nLength += Serializer.GetByteLength(rankListCount);
        for (int i = 0 ; i < rankList.Count ; ++i)
        {
            nLength += rankList[i].GetLength();
        }    

        return nLength;
    }

	public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
        }
        Serializer.SaveShort(stream, curPage);
        Serializer.SaveShort(stream, maxPage);
        // Save and GetLength iterate over rankList, so entries are written in list order and Load
        // rebuilds them in that same order.
        Serializer.SaveByte(stream, (byte)rankList.Count);
        for ( int i = 0 ; i < rankList.Count ; ++i )
        {
            rankList[i].Save(stream);
        }
    
    }

	public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nIdentifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != nIdentifier)
            {
                throw new RENVIVIAException("RES_GetDailyLevelRankList.Load() - Invalid message identifier");
            }
        }
        curPage = Serializer.LoadShort(stream);
        maxPage = Serializer.LoadShort(stream);
        rankList.Clear();
        rankListCount = Serializer.LoadByte(stream);
        for ( int i = 0 ; i < rankListCount ; ++i )
        {
            // A new DailyLevelRank is made for every entry because each Load fills the object it
            // is called on. With a count of 0, the list stays empty.
            DailyLevelRank value = new DailyLevelRank();
            value.Load(stream);
            rankList.Add(value);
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
