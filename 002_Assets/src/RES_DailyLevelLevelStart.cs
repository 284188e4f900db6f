/*
 * Builds and parses message 10909, whose body is present only when nErrCode is 0. On success the
 * body carries a transaction ID, the level ID, the equipped item list (a byte count and short
 * entries), a byte for levelTimes, the showActivity int, and an int-counted list of
 * MapExtraItemLimit records that write and read themselves. GetLength, Save and Load branch on the
 * same nErrCode test. A nonzero code therefore yields a message of just the header and the error
 * code.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;

using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


public sealed class RES_DailyLevelLevelStart : IMessage
{
    public const int nMsgID = 10909; 
    /// <summary>
    /// Load fills this from the count byte. Load reads exactly equippedItemIdListCount shorts, so
    /// before saving that field must equal the number of entries this list holds.
    /// </summary>
    public List<CommonRewardType> equippedItemIdList = new List<CommonRewardType>();
    
    private bool bSubMessageFlag;            
    
    public int nErrCode;
    public long txId;
    public short levelId;
    public byte equippedItemIdListCount;
    public byte levelTimes;
    public int showActivity;
    public List<MapExtraItemLimit> itemLimit = new List<MapExtraItemLimit>();

    public RES_DailyLevelLevelStart()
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
        nLength += Serializer.GetIntLength(nErrCode);
        if (nErrCode == 0)
        {
            nLength += Serializer.GetLongLength(txId);
            nLength += Serializer.GetShortLength(levelId);
            nLength += Serializer.GetByteLength(equippedItemIdListCount);
            for (int i = 0; i < equippedItemIdList.Count; ++i)
            {
                var item = equippedItemIdList[i];
                nLength += Serializer.GetShortLength((short) item);
            }
            nLength += Serializer.GetByteLength(levelTimes);
            nLength++;
            nLength += Serializer.GetIntLength(showActivity);
            nLength += Serializer.GetIntLength(itemLimit.Count);
            // Each limit record reports its own length, so this total follows whatever
            // MapExtraItemLimit writes.
            for ( int i = 0 ; i < itemLimit.Count ; ++i )
            {
                nLength += itemLimit[i].GetLength();
            }
        }

        

        return nLength;
    }

	public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
        }
        Serializer.SaveInt(stream, nErrCode);
        // With nErrCode 0 the body follows. With a code of, say, 5, only the error code is written
        // after the header.
        if (nErrCode == 0)
        {
            Serializer.SaveLong(stream, txId);
            Serializer.SaveShort(stream, levelId);
            Serializer.SaveByte(stream, equippedItemIdListCount);
            for (int i = 0; i < equippedItemIdList.Count; ++i)
            {
                Serializer.SaveShort(stream, (short) equippedItemIdList[i]);
            }
            Serializer.SaveByte(stream, levelTimes);
            Serializer.SaveInt(stream, showActivity);
            // This list's count is a full int, unlike the one-byte count of the equipped item list
            // above.
            Serializer.SaveInt(stream, itemLimit.Count);
            for ( int i = 0 ; i < itemLimit.Count ; ++i )
            {
                itemLimit[i].Save(stream);
            }
        }

        
    
    }

	public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nIdentifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != nIdentifier)
            {
                throw new RENVIVIAException("RES_DailyLevelLevelStart.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(stream);
        // A nonzero code skips the body. The lists are cleared only inside this branch, so a
        // reused instance keeps the entries from an earlier successful load.
        if (nErrCode == 0)
        {
            txId = Serializer.LoadLong(stream);
            levelId = Serializer.LoadShort(stream);
            equippedItemIdList.Clear();
            equippedItemIdListCount = Serializer.LoadByte(stream);
            for (int i = 0; i < equippedItemIdListCount; ++i)
            {
                var value = (CommonRewardType) Serializer.LoadShort(stream);
                equippedItemIdList.Add(value);
            }
            levelTimes = Serializer.LoadByte(stream);
            showActivity = Serializer.LoadInt(stream);
            // A count of zero or below leaves itemLimit empty, because the loop then runs no
            // times.
            var returnType = Serializer.LoadInt(stream);
            itemLimit.Clear();
            for ( int  i = 0 ; i < returnType ; ++i)
            {
                MapExtraItemLimit value = new MapExtraItemLimit();
                value.Load(stream);
                itemLimit.Add(value);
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
