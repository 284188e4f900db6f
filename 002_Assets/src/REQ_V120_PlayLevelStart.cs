/*
 * Converts a level-start request to and from a binary stream. The request holds a user number, a
 * level and a variable-length list of ushort item codes. After the optional ID header, the fields
 * go in the order user, level, then the list. The list is a 4-byte int count in network byte order
 * followed by one Serializer ushort per code. GetLength mirrors Save term for term, and Load reads
 * the same sequence back into the same fields.
 */
using RENVIVIA;
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class REQ_V120_PlayLevelStart : IMessage
{
    public const  int nMsgID = 150985818;
    
    public long  nUserNo;
    public ushort  nPlayLevel;
    /// <summary>
    /// The list is created with the object. An untouched list therefore serializes as a zero count
    /// followed by no codes.
    /// </summary>
    public List<ushort>  buyGameItemCodeList = new List<ushort>();
    
    bool bSubMessageFlag = false;
    public REQ_V120_PlayLevelStart()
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
        nLength += Serializer.GetUShortLength(nPlayLevel);
        // The count prefix is always an int written directly to the stream, so it counts as a
        // fixed 4 bytes. For example, three codes add 4 plus three GetUShortLength values.
        nLength += 4;//uint32 len->intlen
        foreach (var element in buyGameItemCodeList)
        {
            nLength += Serializer.GetUShortLength(element);
        }
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveUShort(stream, nPlayLevel);
        stream.Write(IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));//uint32 len->intlen
        foreach (var element in buyGameItemCodeList)
        {
            Serializer.SaveUShort(stream, element);
        }
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("REQ_V120_PlayLevelStart.Load() - Invalid message identifier");
            }
        }
        nUserNo = Serializer.LoadLong(stream);
        nPlayLevel = Serializer.LoadUShort(stream);
        // Clearing first lets a reused instance be loaded again without keeping codes from an
        // earlier Load.
        buyGameItemCodeList.Clear();
        // The count is converted from network order the same way Save wrote it. A zero or negative
        // count leaves the list empty because the loop never runs.
        int nbuyGameItemCodeCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int pbuyGameItemCode = 0; pbuyGameItemCode < nbuyGameItemCodeCount; pbuyGameItemCode++)
        {
            ushort buyGameItemCode = Serializer.LoadUShort(stream);
            buyGameItemCodeList.Add(buyGameItemCode);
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
};
