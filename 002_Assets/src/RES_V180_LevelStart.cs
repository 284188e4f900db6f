// ======================================
// Script to RENVIVIA Language Generator v3.0.0
//
// Source File: RES_V180_LevelStart.renvivia
// 		- RES_V180_LevelStart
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
/// Level-start response. GetLength, Save and Load share one field order: ID header unless flagged
/// as a sub-message, resultCode, txId, levelId, turnCount, failCount, goldenTimeBonus, itemTypeId,
/// a byte-counted list of item types, showActivity, then an int-counted list of item limits. Any
/// field change must be made in all three methods at the same position.
/// </summary>
public sealed class RES_V180_LevelStart : IMessage
{
    public const int nMsgID = 46954074;
    private bool bSubMessageFlag;
    public RES_V180_LevelStart() { bSubMessageFlag = false; }

    //--- ISerializer Generic Methods (BEGIN) ---
    public override int GetID() { return nMsgID; }

    public override int GetLength()
    {
        int nLength = 0;
        if (bSubMessageFlag == false) nLength += Serializer.GetIntLength(nMsgID);
        nLength += Serializer.GetIntLength(resultCode);
        nLength += Serializer.GetLongLength(txId);
        nLength += Serializer.GetShortLength(levelId);
        nLength += Serializer.GetUIntLength(turnCount);
        nLength += Serializer.GetUIntLength(failCount);
        nLength += Serializer.GetFloatLength(goldenTimeBonus);
        // itemTypeId is an enum carried as a short, so it is cast to short here and in Save, and
        // cast back from short in Load.
        nLength += Serializer.GetShortLength((short)itemTypeId);
        // One byte for the equipped list's count, matching the SaveByte call in Save.
        nLength += sizeof(byte);
        foreach (CommonRewardType val in equippedItemIdList)
        {
            nLength += Serializer.GetShortLength((short)val);
        }
        nLength += Serializer.GetIntLength(showActivity);
        // This count goes through Serializer's int helpers, while the equipped list above uses a
        // one-byte count. The two lists therefore use different count widths on the wire.
        nLength += Serializer.GetIntLength(itemLimit.Count);
        for (int i = 0; i < itemLimit.Count; i++)
        {
            // Entries are sized, written and read through their own GetLength, Save and Load
            // instead of Serializer's message helpers. Those three methods on MapExtraItemLimit
            // must agree with each other.
            nLength += itemLimit[i].GetLength();
        }
        return nLength;
    }

    public override void Save(BinaryWriter stream)
    {
        if (bSubMessageFlag == false) stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
        Serializer.SaveInt(stream, resultCode);
        Serializer.SaveLong(stream, txId);
        Serializer.SaveShort(stream, levelId);
        Serializer.SaveUInt(stream, turnCount);
        Serializer.SaveUInt(stream, failCount);
        Serializer.SaveFloat(stream, goldenTimeBonus);
        Serializer.SaveShort(stream, (short)itemTypeId);
        // The count is a single byte, so the list must stay within 0 to 255 entries to round-trip.
        // For example, two entries write count 2 followed by two shorts.
        Serializer.SaveByte(stream, (byte)equippedItemIdList.Count);
        foreach (CommonRewardType val in equippedItemIdList)
        {
            Serializer.SaveShort(stream, (short)val);
        }
        Serializer.SaveInt(stream, showActivity);
        // The item-limit count is written before the entries, so Load can read it and then loop
        // that many times.
        Serializer.SaveInt(stream, itemLimit.Count);
        for (int i = 0; i < itemLimit.Count; i++)
        {
            itemLimit[i].Save(stream);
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
                throw new RENVIVIAException("RES_V180_LevelStart.Load() - Invalid message identifier");
            }
        }
        resultCode = Serializer.LoadInt(stream);
        txId = Serializer.LoadLong(stream);
        levelId = Serializer.LoadShort(stream);
        turnCount = Serializer.LoadUInt(stream);
        failCount = Serializer.LoadUInt(stream);
        goldenTimeBonus = Serializer.LoadFloat(stream);
        // Any short read here is cast to CommonRewardType without checking that it names a defined
        // member.
        itemTypeId = (CommonRewardType)Serializer.LoadShort(stream);
        equippedItemIdList.Clear();
        int nEquippedItemIdListCount = Serializer.LoadByte(stream);
        for (int i = 0; i < nEquippedItemIdListCount; i++)
        {
            CommonRewardType valItem;
            valItem = (CommonRewardType)Serializer.LoadShort(stream);
            equippedItemIdList.Add(valItem);
        }
        showActivity = Serializer.LoadInt(stream);
        // Here the count is read before the list is cleared. A zero or negative count adds
        // nothing, and the list ends empty.
        int nItemLimitCount = Serializer.LoadInt(stream);
        itemLimit.Clear();
        for (int i = 0; i < nItemLimitCount; i++)
        {
            // A new MapExtraItemLimit is created for each entry and filled by its own Load.
            MapExtraItemLimit info = new MapExtraItemLimit();
            info.Load(stream);
            itemLimit.Add(info);
        }
    }
    //--- ISerializer Generic Methods (END) ---

    //--- Message-Specific Methods (BEGIN) ---
    public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
    public override bool GetSubMessageFlag() { return bSubMessageFlag; }
    //--- Message-Specific Methods (END) ---

    //--- Message-Specific Public Properities (BEGIN) ---
    // [f108c] - Level Start Result
    public int resultCode;
    public long txId;
    // unique level id
    public short levelId;
    // try count
    public uint turnCount;
    // failed count
    public uint failCount;
    // golden time bonus
    public float goldenTimeBonus;
    // equip slot id (-1: not equip)
    public CommonRewardType itemTypeId;
    // activitied items
    public List<CommonRewardType> equippedItemIdList = new List<CommonRewardType>();
    // show activity items
    public int showActivity;
    // Extra Items Limit
    public List<MapExtraItemLimit> itemLimit = new List<MapExtraItemLimit>();
    //--- Message-Specific Public Properities (END) ---
};
