/*
 * Converts a heart-and-item charge request to and from a binary stream. The request holds a short
 * level and a list of CommonRewardType values. After the optional network-order ID header, the
 * level is written as a short. A one-byte count follows, then each list entry as a short. Unlike
 * the level-start requests, the list length here is a single byte written through Serializer, not
 * a raw 4-byte int.
 */
using RENVIVIA;
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA.Translator;

//  1 : AUTO GENERATED(DO NOT MODIFY THIS FILE.)
public sealed class REQ_V1_PlayChargeHeartAndItem : IMessage
{
    public const  int nMsgID = 79691034;
    
    public short  nPlayLevel;
    public List<CommonRewardType>  buyGameItemCodeList = new List<CommonRewardType>();
    
    bool bSubMessageFlag = false;
    public REQ_V1_PlayChargeHeartAndItem()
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
        nLength += Serializer.GetShortLength(nPlayLevel);
        // The item count is written with SaveByte, so it adds 1 byte here instead of the 4 used
        // for int-prefixed lists. Each entry is then sized as a short.
        nLength ++;
        foreach (var element in buyGameItemCodeList)
        {
            nLength += Serializer.GetShortLength((short)element);
        }
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter stream)
    {
        if(false == bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }
        Serializer.SaveShort(stream, nPlayLevel);
        Serializer.SaveByte(stream, (byte)buyGameItemCodeList.Count);
        foreach (var element in buyGameItemCodeList)
        {
            // Each enum value is cast to short on Save and cast back from the loaded short in
            // Load, so only the numeric code goes on the wire.
            Serializer.SaveShort(stream, (short)element);
        }
    }

    public override void Load(System.IO.BinaryReader stream)
    {
        if(false == bSubMessageFlag)
        {
            int n = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (n != nMsgID)
            {
                throw new RENVIVIAException("REQ_V1_PlayChargeHeartAndItem.Load() - Invalid message identifier");
            }
        }
        nPlayLevel = Serializer.LoadShort(stream);
        buyGameItemCodeList.Clear();
        // LoadByte yields a count from 0 to 255, and the loop reads exactly that many shorts.
        int nbuyGameItemCodeCount = Serializer.LoadByte(stream);
        for (int pbuyGameItemCode = 0; pbuyGameItemCode < nbuyGameItemCodeCount; pbuyGameItemCode++)
        {
            CommonRewardType buyGameItemCode = (CommonRewardType)Serializer.LoadShort(stream);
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
