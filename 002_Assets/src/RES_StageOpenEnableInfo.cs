/*
 * A response carrying a list of STAGE_OPEN_PRICEINFO entries and a stage number. Unlike the
 * byte-counted lists elsewhere in this set, the count is an Int32 in network order taken from
 * lstStageOpenPriceInfo.Count when saving. Load reads that count, fills the list entry by entry,
 * then reads nUnlockStage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA.Translator;

public sealed class RES_StageOpenEnableInfo : RENVIVIA.IMessage
{
	public const int nMsgID = 238455434;
	bool bSubMessageFlag;
	public List<STAGE_OPEN_PRICEINFO> lstStageOpenPriceInfo = new List<STAGE_OPEN_PRICEINFO>();
	public ushort nUnlockStage;

    public RES_StageOpenEnableInfo()
    {
        this.bSubMessageFlag = false;
    }

    override public int GetID()
    {
        return RES_StageOpenEnableInfo.nMsgID;
    }

    override public int GetLength()
    {
        int nLen = 0;
        if (!bSubMessageFlag)
        {
            nLen += Serializer.GetIntLength(RES_StageOpenEnableInfo.nMsgID);
        }

        // This 4 covers the Int32 count that Save writes with stream.Write, which always emits
        // four bytes for an int. For example, with the flag set and two entries of n bytes each,
        // the length is 4 + 2n plus the ushort.
        nLen += 4;
        foreach (RENVIVIA.IMessage v in lstStageOpenPriceInfo)
        {
            nLen += Serializer.GetMessageLength(v);
        }
        nLen += Serializer.GetUShortLength(nUnlockStage);

        return nLen;
    }

    override public void Save(BinaryWriter stream)
    {
        if (!bSubMessageFlag)
        {
            stream.Write(IPAddress.HostToNetworkOrder(RES_StageOpenEnableInfo.nMsgID));
        }

        // The count comes straight from the list, so it cannot disagree with the entries that
        // follow. It is swapped to big-endian like the identifier.
        stream.Write(IPAddress.HostToNetworkOrder(lstStageOpenPriceInfo.Count));
        foreach (RENVIVIA.IMessage msg in lstStageOpenPriceInfo)
        {
            Serializer.SaveMessage(stream, msg);
        }
        Serializer.SaveUShort(stream, nUnlockStage);
    }

    override public void Load(BinaryReader stream)
    {
        if (!bSubMessageFlag)
        {
            int nID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nID != RES_StageOpenEnableInfo.nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_StageOpenEnableInfo.Load() - Invalid message identifier");
            }
        }
        lstStageOpenPriceInfo.Clear();
        // The count is swapped back from network order. A zero or negative value leaves the list
        // empty, because the loop never runs.
        int nLstStageOpenPriceInfoCount = IPAddress.NetworkToHostOrder(stream.ReadInt32());
        for (int i = 0; i < nLstStageOpenPriceInfoCount; i++)
        {
            STAGE_OPEN_PRICEINFO item = new STAGE_OPEN_PRICEINFO();
            Serializer.LoadMessage(stream, item);
            lstStageOpenPriceInfo.Add(item);
        }
        nUnlockStage = Serializer.LoadUShort(stream);
    }

    override public void SetSubMessageFlag(bool bSubMessageFlag)
    {
        this.bSubMessageFlag = bSubMessageFlag;
    }

    override public bool GetSubMessageFlag()
    {
        return bSubMessageFlag;
    }
}
