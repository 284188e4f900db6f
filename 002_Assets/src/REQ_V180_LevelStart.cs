// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: REQ_V180_LevelStart.renvivia
// 		- REQ_V180_LevelStart
//
// Namespace:	(none)
// ======================================
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA.Translator;
using RENVIVIA;

/// <summary>
/// Level-start request: a short level id followed by a list of equipped item types. The list has a
/// one-byte count and then each entry as a short.
/// </summary>
public sealed class REQ_V180_LevelStart : IMessage
{
    public const int nMsgID = 254644618;
    private bool bSubMessageFlag;
    public REQ_V180_LevelStart() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetShortLength(levelId);
        // One byte for the list count that Save writes with SaveByte, then one short-sized entry
        // per list item.
        nLength += sizeof(byte);
        foreach (CommonRewardType val in equippedItemIdList)
        {
            // Each CommonRewardType is sized as a short, matching the short cast in Save and the
            // short read in Load.
            nLength += Serializer.GetShortLength((short)val);
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveShort(stream, levelId);
        // The count goes out as a single byte, so the list must hold 0 to 255 entries for Load to
        // read back the same number. For example, three entries write count byte 3 followed by
        // three shorts.
        Serializer.SaveByte(stream, (byte)equippedItemIdList.Count);
        foreach (CommonRewardType val in equippedItemIdList)
        {
            Serializer.SaveShort(stream, (short)val);
        }
    }

    public override void Load(BinaryReader stream)
    {
        if (bSubMessageFlag == false)
        {
            int nMessageID;
            nMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
            if (nMessageID != nMsgID)
            {
                throw new RENVIVIAException("REQ_V180_LevelStart.Load() - Invalid message identifier");
            }
        }
        levelId = Serializer.LoadShort(stream);
        // Clearing first makes Load replace the list's contents instead of appending to them. The
        // byte count read next then decides exactly how many shorts are read.
        equippedItemIdList.Clear();
        int nEquippedItemIdListCount = Serializer.LoadByte(stream);
        for (int i = 0; i < nEquippedItemIdListCount; i++)
        {
            CommonRewardType valItem;
            valItem = (CommonRewardType)Serializer.LoadShort(stream);
            equippedItemIdList.Add(valItem);
        }
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [f108c] - Level Start
    public short levelId;
    /// <summary>
    /// Created here because GetLength, Save and Load all enumerate the list directly.
    /// </summary>
    public List<CommonRewardType> equippedItemIdList = new List<CommonRewardType>();
    //--- Message-Specific Public Properities (END) ---
};
