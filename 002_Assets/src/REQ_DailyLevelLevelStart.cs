/*
 * Builds and parses a message carrying a list of CommonRewardType values, each sent as a short
 * after a one-byte count. GetLength, Save and Load walk the same field order: an optional
 * four-byte message ID header, then the count, then the entries. The private sub-message flag is
 * off by default. Setting it drops the header from all three methods, so both ends must set it the
 * same way before any of them is called.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;

using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;


public sealed class REQ_DailyLevelLevelStart : IMessage
{
    public const int nMsgID = 10908; 
    
    private bool bSubMessageFlag;            
    
    /// <summary>
    /// Load fills this from the stream. Save writes the list size cast to byte instead, so the list
    /// can hold at most 255 entries.
    /// </summary>
    public byte equippedItemIdListCount;
    public List<CommonRewardType> equippedItemIdList = new List<CommonRewardType>();

    public REQ_DailyLevelLevelStart()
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
        nLength += Serializer.GetByteLength(equippedItemIdListCount);
        for ( int i = 0 ; i < equippedItemIdList.Count ; ++i )
        {
            nLength += Serializer.GetShortLength((short)equippedItemIdList[i]);
        }


        return nLength;
    }

	public override void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); 
        }
        Serializer.SaveByte(stream, (byte)equippedItemIdList.Count);
        for ( int i = 0 ; i < equippedItemIdList.Count ; ++i )
        {
            // Each enum value is cast to short, so its numeric value must fit in 16 bits. With
            // three items, the stream gets the byte 3 and then three shorts.
            Serializer.SaveShort(stream, (short)equippedItemIdList[i]);
        }

    
    }

	public override void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nIdentifier = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMsgID != nIdentifier)
            {
                throw new RENVIVIAException("REQ_DailyLevelLevelStart.Load() - Invalid message identifier");
            }
        }
        // Clearing first makes a reload replace the entries rather than append to them. Values are
        // cast back to the enum without any range check.
        equippedItemIdList.Clear();
        equippedItemIdListCount = Serializer.LoadByte(stream);
        for ( int i = 0 ; i < equippedItemIdListCount ; ++i )
        {
            var value = (CommonRewardType)Serializer.LoadShort(stream);
            equippedItemIdList.Add(value);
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
