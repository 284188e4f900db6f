/*
 * Converts the V120 level-start response to and from a binary stream. The layout is the optional
 * ID header, then error code, transaction ID, level and ruby. Next comes a 4-byte-counted list of
 * ushort codes, then a 4-byte-counted map of ushort keys to USER_ITEM messages. Last come nTurn
 * and nMaxCategory. These two trailing uints are the only difference from the V1 response layout.
 * GetLength, Save and Load walk this sequence identically.
 */
using RENVIVIA;
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class RES_V120_PlayLevelStart : IMessage
{
    public const  int nMsgID = 90063642;
    
    public int  nErrCode;
    public long  nTxId;
    public ushort  nPlayLevel;
    public uint  nRuby;
    public uint  nTurn;
    /// <summary>
    /// nTurn and nMaxCategory are declared among the scalars but are serialized after the map. Any
    /// new field has to go into the same position in all three methods.
    /// </summary>
    public uint  nMaxCategory;
    public List<ushort>  buyGameItemCodeList = new List<ushort>();
    public Dictionary<ushort, USER_ITEM>  lstUserItem = new Dictionary<ushort, USER_ITEM>();
    
    bool bSubMessageFlag = false;
    public RES_V120_PlayLevelStart()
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
        nLength += Serializer.GetIntLength(nErrCode);
        nLength += Serializer.GetLongLength(nTxId);
        nLength += Serializer.GetUShortLength(nPlayLevel);
        nLength += Serializer.GetUIntLength(nRuby);
        // Despite its name, this variable holds the fixed 4-byte size of the count prefix, not the
        // number of codes.
        int nbuyGameItemCodeCount = 4; //uint32 len -> int len;
        nLength += nbuyGameItemCodeCount;
        foreach (var element in buyGameItemCodeList)
        {
            nLength += Serializer.GetUShortLength(element);
        }
        // The map is also prefixed by a raw 4-byte entry count.
        int nlstUserItemCount = 4; //map -> int len;
        nLength += nlstUserItemCount;
        // Each entry contributes its ushort key plus the nested USER_ITEM length. For example, two
        // entries add 4 + 2×GetUShortLength + both GetMessageLength values.
        foreach (var element in lstUserItem)
        {
            nLength += Serializer.GetUShortLength(element.Key);
            nLength += Serializer.GetMessageLength(element.Value);
        }
        nLength += Serializer.GetUIntLength(nTurn);
        nLength += Serializer.GetUIntLength(nMaxCategory);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveLong(stream, nTxId);
        Serializer.SaveUShort(stream, nPlayLevel);
        Serializer.SaveUInt(stream, nRuby);
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));//uint32 len->intlen
        foreach (var element in buyGameItemCodeList)
        {
            Serializer.SaveUShort(stream, element);
        }
        // Entries are written in the dictionary's enumeration order. Load rebuilds the map by key,
        // so the order does not affect the result.
        stream.Write(IPAddress.HostToNetworkOrder(lstUserItem.Count));//map len->intlen
        foreach (var element in lstUserItem)
        {
            Serializer.SaveUShort(stream, element.Key);
            Serializer.SaveMessage(stream, element.Value);
        }
        Serializer.SaveUInt(stream, nTurn);
        Serializer.SaveUInt(stream, nMaxCategory);
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("RES_V120_PlayLevelStart.Load() - Invalid message identifier");
            }
        }
        nErrCode = Serializer.LoadInt(stream);
        nTxId = Serializer.LoadLong(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        nRuby = Serializer.LoadUInt(stream);
        buyGameItemCodeList.Clear();
        int nbuyGameItemCodeCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int pbuyGameItemCode = 0; pbuyGameItemCode < nbuyGameItemCodeCount; pbuyGameItemCode++)
        {
            ushort buyGameItemCode = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(buyGameItemCode);
        }
        lstUserItem.Clear();
        int nlstUserItemCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int plstUserItem = 0; plstUserItem < nlstUserItemCount; plstUserItem++)
        {
            ushort lstUserItemKey = Serializer.LoadUShort(stream);
            // A new USER_ITEM is built for each entry so that every key owns its own value object.
            USER_ITEM lstUserItemValue = new USER_ITEM();
            Serializer.LoadMessage(stream, lstUserItemValue);
            // Dictionary.Add throws ArgumentException if the stream contains the same key twice.
            lstUserItem.Add(lstUserItemKey, lstUserItemValue);
        }
        // The two trailing uints are read only after the whole map has been consumed.
        nTurn = Serializer.LoadUInt(stream);
        nMaxCategory = Serializer.LoadUInt(stream);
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
