/*
 * Encodes a server response describing a gift position, medal counts and three lists: gift boxes,
 * level entries and entered levels. Each list is preceded by its own one-byte count field, and
 * each item is an embedded message handled by Serializer's message helpers. This layout therefore
 * nests the layouts of RES_AdvanceGiftBox, RES_AdvanceLevelInfo and RES_AdvanceEnter. Load reads
 * each count and then that many items, so whoever fills an instance for Save must set every count
 * field to its list's size.
 */
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

public sealed class RES_AdvanceLevelList : IMessage
{
    public const int nMsgID = 10351;

    private bool bSubMessageFlag;
    public int giftX;
    public int giftY;
    public short currentMedalCount;
    public short maxMedalCount;
    public bool isGetGiftBox;
    /// <summary>
    /// Stored as a byte, so a list can carry at most 255 entries on the wire; the other two count
    /// fields have the same limit.
    /// </summary>
    public byte giftBoxCount;
    /// <summary>
    /// Loaded items are appended, so a reused instance accumulates entries.
    /// </summary>
    public List<RES_AdvanceGiftBox> lstGiftBox = new List<RES_AdvanceGiftBox>();
    public byte levelInfoCount;
    public List<RES_AdvanceLevelInfo> lstLevel = new List<RES_AdvanceLevelInfo> ();
    public byte enterLevelCount;
    public List<RES_AdvanceEnter> lstEnter = new List<RES_AdvanceEnter> ();

    public RES_AdvanceLevelList()
    {
        this.bSubMessageFlag = false;
    }

    public override int GetID()
    {
        return nMsgID;
    }

    public override int GetLength()
    {
        int nTotalSize = 0;

        if (!this.bSubMessageFlag)
        {   
            nTotalSize += Serializer.GetIntLength(nMsgID);
        }   

        nTotalSize += Serializer.GetIntLength(this.giftX);

        nTotalSize += Serializer.GetIntLength(this.giftY);

        nTotalSize += Serializer.GetShortLength(this.currentMedalCount);

        nTotalSize += Serializer.GetShortLength(this.maxMedalCount);

        nTotalSize += Serializer.GetBooleanLength(this.isGetGiftBox);

        nTotalSize += Serializer.GetByteLength(this.giftBoxCount);

        // The size loops walk the actual lists, not the count fields.
        for (int i = 0; i < this.lstGiftBox.Count; i++ )
        {
            nTotalSize += Serializer.GetMessageLength(this.lstGiftBox[i]);
        }

        nTotalSize += Serializer.GetByteLength(this.levelInfoCount);

        for (int i = 0; i < this.lstLevel.Count; i++)
        {
            nTotalSize += Serializer.GetMessageLength(this.lstLevel[i]);
        }

        nTotalSize += Serializer.GetByteLength(this.enterLevelCount);

        for (int i = 0; i < this.lstEnter.Count; i++)
        {
            nTotalSize += Serializer.GetMessageLength(this.lstEnter[i]);
        }

        return nTotalSize;
    }

    public override void Save(BinaryWriter stream)
    {
        if (!this.bSubMessageFlag)
        {   
            stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        }   

        Serializer.SaveInt(stream, this.giftX);

        Serializer.SaveInt(stream, this.giftY);

        Serializer.SaveShort(stream, this.currentMedalCount);

        Serializer.SaveShort(stream, this.maxMedalCount);

        Serializer.SaveBoolean(stream, this.isGetGiftBox);

        // Save writes this field and then every item of lstGiftBox. If the two differ, Load on the
        // other end reads the wrong number of entries and misreads all later fields.
        Serializer.SaveByte(stream, this.giftBoxCount);

        foreach (IMessage lstGiftBoxItem in this.lstGiftBox)
        {
            Serializer.SaveMessage(stream, lstGiftBoxItem);
        }

        Serializer.SaveByte(stream, this.levelInfoCount);

        foreach (IMessage lstLevelItem in this.lstLevel)
        {
            Serializer.SaveMessage(stream, lstLevelItem);
        }

        Serializer.SaveByte(stream, this.enterLevelCount);

        foreach (IMessage lstEnterItem in this.lstEnter)
        {
            Serializer.SaveMessage(stream, lstEnterItem);
        }

    }

    public override void Load(BinaryReader stream)
    {
        if (!this.bSubMessageFlag)
        {
            int messageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (messageID != nMsgID)
            {
                throw new RENVIVIAException("RES_AdvanceLevelList.Load() - Invalid message identifier");
            }
        }

        this.giftX = Serializer.LoadInt(stream);

        this.giftY = Serializer.LoadInt(stream);

        this.currentMedalCount = Serializer.LoadShort(stream);

        this.maxMedalCount = Serializer.LoadShort(stream);

        this.isGetGiftBox = Serializer.LoadBoolean(stream);

        this.giftBoxCount = Serializer.LoadByte(stream);

        // Example: a count byte of 2 makes Load create two RES_AdvanceGiftBox objects and read two
        // embedded messages before the levelInfoCount byte.
        for (int i = 0; i < giftBoxCount; i++)
        {
            // A fresh object per item lets LoadMessage fill it without sharing state between
            // entries.
            RES_AdvanceGiftBox lstGiftBoxItem = new RES_AdvanceGiftBox();
            Serializer.LoadMessage(stream, lstGiftBoxItem);
            this.lstGiftBox.Add(lstGiftBoxItem);
        }

        this.levelInfoCount = Serializer.LoadByte(stream);

        for (int i = 0; i < levelInfoCount; i++)
        {
            RES_AdvanceLevelInfo lstLevelItem = new RES_AdvanceLevelInfo();
            Serializer.LoadMessage(stream, lstLevelItem);
            this.lstLevel.Add(lstLevelItem);
        }

        // The three sections are read in the order Save wrote them: gift boxes, level entries,
        // entered levels.
        this.enterLevelCount = Serializer.LoadByte(stream);

        for (int i = 0; i < enterLevelCount; i++)
        {
            RES_AdvanceEnter lstEnterItem = new RES_AdvanceEnter();
            Serializer.LoadMessage(stream, lstEnterItem);
            this.lstEnter.Add(lstEnterItem);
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
