/*
 * Seven request and response message classes convert their fields to and from a binary stream for
 * bonus-level main, start and result exchanges, plus a V130 level-result request. Each class
 * follows the same pattern. GetLength sums the byte size of every field, Save writes the fields in
 * a fixed order, and Load reads them back in that same order. Unless the sub-message flag is set,
 * each message starts with its constant ID in big-endian order, and Load checks that ID.
 * Collections carry a count prefix and then their entries, and Load clears each collection before
 * refilling it, so a reused instance is replaced rather than appended to.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

#region MESSAGE_CODE_GEN

/// <summary>
/// Smallest message in the group: an optional ID header followed by a single 16-bit level number.
/// </summary>
public sealed class REQ_V120_PlayBonusLevelMain : IMessage
{
	/// <summary>
	/// Save writes this value first, and Load compares the first four bytes against it, so each
	/// class can only load a stream that was written with its own ID.
	/// </summary>
	public const int nMsgID = 91313034;

	/// <summary>
	/// The constructor sets this to false, so a newly created message counts, writes and checks its
	/// ID header.
	/// </summary>
	private bool bSubMessageFlag;

	public Int16 nPlayBonusLevel;
	public REQ_V120_PlayBonusLevelMain()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	/// <summary>
	/// The sizes are added in the same order and under the same condition as Save writes them. A
	/// field added to Save but left out here would make the reported length disagree with the bytes
	/// actually written.
	/// </summary>
	public override int GetLength()
	{
		int nLength = 0;

		if (!bSubMessageFlag)
		{
			nLength += Serializer.GetIntLength(nMsgID);
		}
		nLength += Serializer.GetShortLength(nPlayBonusLevel);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// HostToNetworkOrder reverses the bytes on a little-endian host, and BinaryWriter
			// writes little-endian, so the ID goes out most-significant byte first; Load reverses
			// this with NetworkToHostOrder.
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveShort(stream, nPlayBonusLevel);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// This local variable hides the constant of the same name, which is why the comparison
			// on the next line names the constant through the class.
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// By the time of the throw, four bytes have already been consumed and no field of this
			// instance has been assigned yet.
			if (nMsgID != REQ_V120_PlayBonusLevelMain.nMsgID) throw new RENVIVIAException("REQ_V120_PlayBonusLevelMain.Load() - Invalid message identifier");
		}
		nPlayBonusLevel = Serializer.LoadShort(stream);
	}

	/// <summary>
	/// When true, GetLength, Save and Load all skip the ID. Writer and reader must use the same
	/// setting, because a mismatch shifts every later field by four bytes.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}
}

/// <summary>
/// Reply carrying the level, heart count, remaining seconds and two ranking lists of the same entry
/// type, each list preceded by a 16-bit count.
/// </summary>
public sealed class RES_V120_PlayBonusLevelMain : IMessage
{
	public const int nMsgID = 193333834;

	private bool bSubMessageFlag;

	public Int16 nPlayBonusLevel;

	public Int16 nHeart;

	public Int16 nRemainSec;


	/// <summary>
	/// Both lists are created with the instance, so Save and GetLength can iterate them without a
	/// null check; Load clears and refills them instead of replacing them.
	/// </summary>
	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstFriendLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();


	public List<FRIEND_LEVEL_SCORE_RANKINGINFO> lstServerLevelScoreRanking = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
	public RES_V120_PlayBonusLevelMain()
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
		nLength += Serializer.GetShortLength(nPlayBonusLevel);
		nLength += Serializer.GetShortLength(nHeart);
		nLength += Serializer.GetShortLength(nRemainSec);
		// This 2 is the size of the Int16 count that Save writes before the friend list. For
		// example, with 3 friend entries and 0 server entries, the two counts add 2 + 2 = 4 bytes,
		// plus the GetMessageLength of the three friend entries.
		nLength += 2;
		foreach (IMessage msg in lstFriendLevelScoreRanking)
		{
			nLength += Serializer.GetMessageLength(msg);
		}
		nLength += 2;
		foreach (IMessage msg in lstServerLevelScoreRanking)
		{
			nLength += Serializer.GetMessageLength(msg);
		}

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveShort(stream, nPlayBonusLevel);
        Serializer.SaveShort(stream, nHeart);
        Serializer.SaveShort(stream, nRemainSec);

		// Each list must hold at most 32767 entries. The Int16 cast keeps only the low 16 bits, so
		// a count of 32768 would be read back as -32768, and Load's loop would then add nothing.
		stream.Write((Int16)IPAddress.HostToNetworkOrder((Int16)lstFriendLevelScoreRanking.Count));
        foreach ( IMessage msg in lstFriendLevelScoreRanking )
		{
			Serializer.SaveMessage(stream, msg);
            Logger.Log("RENVIVIA.Translator " + stream);
		}
		stream.Write((Int16)IPAddress.HostToNetworkOrder((Int16)lstServerLevelScoreRanking.Count));
        foreach ( IMessage msg in lstServerLevelScoreRanking )
		{
			Serializer.SaveMessage(stream, msg);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_V120_PlayBonusLevelMain.nMsgID) throw new RENVIVIAException("RES_V120_PlayBonusLevelMain.Load() - Invalid message identifier");
		}
		nPlayBonusLevel = Serializer.LoadShort(stream);
		nHeart = Serializer.LoadShort(stream);
		nRemainSec = Serializer.LoadShort(stream);
		// Clearing first ensures that loading into an instance that was loaded before does not
		// keep the old rankings.
		lstFriendLevelScoreRanking.Clear();
        // The count is read as Int16 to match Save. The other messages in this group use Int32
        // counts, so changing either side alone breaks the layout.
        Int16 nCnt2 = IPAddress.NetworkToHostOrder(stream.ReadInt16());
        for (int i = 0; i < nCnt2; i++)
		{
			FRIEND_LEVEL_SCORE_RANKINGINFO msg = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Serializer.LoadMessage(stream, msg);
			lstFriendLevelScoreRanking.Add(msg);
            Logger.Log("RENVIVIA.FRIEND_LEVEL_SCORE_RANKINGINFO " + msg.nScore + " : " + msg.strFriendMid);
        }
		lstServerLevelScoreRanking.Clear();
        Int16 nCnt3 = IPAddress.NetworkToHostOrder(stream.ReadInt16());
        for (int i = 0; i < nCnt3; i++)
		{
			// A fresh entry object is made on each pass, so every list element holds its own
			// loaded data.
			FRIEND_LEVEL_SCORE_RANKINGINFO msg = new FRIEND_LEVEL_SCORE_RANKINGINFO();
			Serializer.LoadMessage(stream, msg);
			lstServerLevelScoreRanking.Add(msg);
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

/// <summary>
/// Start request: user number, bonus level and a list of item codes to buy, with the list count
/// written as Int32.
/// </summary>
public sealed class REQ_V120_PlayBonusLevelStart : IMessage
{
	public const int nMsgID = 210920346;

	private bool bSubMessageFlag;

	public Int64 nUserNo;

	public UInt16 nPlayBonusLevel;
	/// <summary>
	/// Created empty with the instance. Save writes a count of 0 and no codes when nothing was
	/// added.
	/// </summary>
	public List<UInt16> buyGameItemCodeList = new List<UInt16>();
	public REQ_V120_PlayBonusLevelStart()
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
		nLength += Serializer.GetLongLength(nUserNo);
		nLength += Serializer.GetUShortLength(nPlayBonusLevel);
		// The 4 covers the Int32 count that Save writes before the codes. With two codes, this
		// section adds 4 plus twice GetUShortLength.
		nLength += 4;
		foreach (UInt16 item in buyGameItemCodeList)
		{
			nLength += Serializer.GetUShortLength(item);
		}

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
        Serializer.SaveUShort(stream, nPlayBonusLevel);
		// The count goes out big-endian through HostToNetworkOrder, while each code is written by
		// Serializer.SaveUShort.
		stream.Write((Int32)IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
		foreach (UInt16 item in buyGameItemCodeList)
		{
			Serializer.SaveUShort(stream, item);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V120_PlayBonusLevelStart.nMsgID) throw new RENVIVIAException("REQ_V120_PlayBonusLevelStart.Load() - Invalid message identifier");
		}
		nUserNo = Serializer.LoadLong(stream);
		nPlayBonusLevel = Serializer.LoadUShort(stream);
		buyGameItemCodeList.Clear();
		// A negative count read here makes the loop run zero times, which leaves the list empty.
		Int32 nCnt4 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nCnt4; i++)
		{
			UInt16 one = Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(one);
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

/// <summary>
/// Start reply: error code, a 64-bit id, level, a 32-bit amount, the item-code list, a dictionary
/// of USER_ITEM entries keyed by a 16-bit code, and two trailing 32-bit values.
/// </summary>
public sealed class RES_V120_PlayBonusLevelStart : IMessage
{
	public const int nMsgID = 56925562;

	private bool bSubMessageFlag;

	public Int32 nErrCode;

	public Int64 nTxId;

	public UInt16 nPlayBonusLevel;

	public UInt32 nRuby;  

	public List<UInt16> buyGameItemCodeList = new List<UInt16>();

	/// <summary>
	/// Save writes each entry as its UInt16 key followed by the USER_ITEM message, in the
	/// dictionary's enumeration order.
	/// </summary>
	public Dictionary<UInt16, USER_ITEM> lstUserItem = new Dictionary<UInt16, USER_ITEM>();

	public UInt32 nTurn;
	public UInt32 nMaxCategory;
	public RES_V120_PlayBonusLevelStart()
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
		nLength += Serializer.GetLongLength(nTxId);
		nLength += Serializer.GetUShortLength(nPlayBonusLevel);
        nLength += Serializer.GetUIntLength(nRuby);

		// Here the code list comes before the dictionary, while both result requests below write
		// the dictionary first. Each Load mirrors its own Save, so the order cannot be shared
		// between classes.
		nLength += 4;
		foreach (UInt16  item in buyGameItemCodeList)
		{
			nLength += Serializer.GetUShortLength(item);
		}
		nLength += 4;
		foreach(KeyValuePair<UInt16, USER_ITEM> one in lstUserItem)
		{
			nLength += Serializer.GetUShortLength(one.Key);
			nLength += Serializer.GetMessageLength(one.Value);
		}
        // nTurn and nMaxCategory follow both collections, so their offset depends on the
        // collection sizes; a reader has to consume both collections in full before reaching them.
        nLength += Serializer.GetUIntLength(nTurn);
        nLength += Serializer.GetUIntLength(nMaxCategory);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, nErrCode);
        Serializer.SaveLong(stream, nTxId);
        Serializer.SaveUShort(stream, nPlayBonusLevel);
        Serializer.SaveUInt(stream, nRuby);

		stream.Write((Int32)IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
		foreach (UInt16 item in buyGameItemCodeList)
		{
			Serializer.SaveUShort(stream, item);
		}
		stream.Write((Int32)IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach(KeyValuePair<UInt16, USER_ITEM> one in lstUserItem)
		{
			Serializer.SaveUShort(stream, one.Key);
			Serializer.SaveMessage(stream, one.Value);
		}
        Serializer.SaveUInt(stream, nTurn);
        Serializer.SaveUInt(stream, nMaxCategory);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_V120_PlayBonusLevelStart.nMsgID) throw new RENVIVIAException("RES_V120_PlayBonusLevelStart.Load() - Invalid message identifier");
		}
		nErrCode = Serializer.LoadInt(stream);
		nTxId = Serializer.LoadLong(stream);
		nPlayBonusLevel = Serializer.LoadUShort(stream);
        nRuby = Serializer.LoadUInt(stream);
    
		buyGameItemCodeList.Clear();
		Int32 nCnt7 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nCnt7; i++)
		{
			UInt16 one = Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(one);
		}
		// The list is refilled before the dictionary, matching the order in which Save wrote them.
		lstUserItem.Clear();
		Int32 nCnt8 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < nCnt8; ++i)
		{
			UInt16 nPk = Serializer.LoadUShort(stream);
			USER_ITEM msg = new USER_ITEM();
			Serializer.LoadMessage(stream, msg);
			// Dictionary.Add throws ArgumentException on a duplicate key. A stream that repeats a
			// key therefore stops Load partway, with the code list already filled and the
			// dictionary only partly filled.
			lstUserItem.Add(nPk, msg);
		}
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
}

/// <summary>
/// Bonus-level result request: ids, stage and level, completion flag, score, medal byte, the
/// user-item dictionary, the bought item codes and a final boolean.
/// </summary>
public sealed class REQ_V120_PlayBonusLevelResult : IMessage
{
	public const int nMsgID = 233871130;

	private bool bSubMessageFlag;

	public Int64 nUserNo;

	public Int64 nTxId;

	public UInt16 nPlayStage;

	public UInt16 nPlayBonusLevel;

	public Boolean isComplete;

	public UInt32 nScore;

	public byte nMedal;
	/// <summary>
	/// Created with the instance and serialized as an Int32 count followed by key/USER_ITEM pairs;
	/// entries are written in enumeration order.
	/// </summary>
	public Dictionary<UInt16, USER_ITEM>lstUserItem = new Dictionary<UInt16, USER_ITEM>();
	public List<UInt16> buyGameItemCodeList = new List<UInt16>();
	public Boolean isChargeHeartAndItem;
	public REQ_V120_PlayBonusLevelResult()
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
		nLength += Serializer.GetLongLength(nUserNo);
		nLength += Serializer.GetLongLength(nTxId);
		nLength += Serializer.GetUShortLength(nPlayStage);
		nLength += Serializer.GetUShortLength(nPlayBonusLevel);
		nLength += Serializer.GetBooleanLength(isComplete);
		nLength += Serializer.GetUIntLength(nScore);
		nLength += Serializer.GetByteLength(nMedal);
		// This 4 is the dictionary count. The second 4 below is the count for the code list,
		// matching the two Int32 counts that Save writes.
		nLength += 4;
		foreach(KeyValuePair<UInt16, USER_ITEM> one in lstUserItem)
		{
			nLength += Serializer.GetUShortLength(one.Key);
			nLength += Serializer.GetMessageLength(one.Value);
		}
		nLength += 4;
		foreach (UInt16 item in buyGameItemCodeList)
		{
			nLength += Serializer.GetUShortLength(item);
		}
		// The trailing boolean comes after both collections, so its position shifts with their
		// sizes.
		nLength += Serializer.GetBooleanLength(isChargeHeartAndItem);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveLong(stream, nTxId);
		Serializer.SaveUShort(stream, nPlayStage);
		Serializer.SaveUShort(stream, nPlayBonusLevel);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveUInt(stream, nScore);
		Serializer.SaveByte(stream, nMedal);
		// The dictionary is written before the code list, the reverse of
		// RES_V120_PlayBonusLevelStart, and Load below reads in this same order.
		stream.Write((Int32)IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach(KeyValuePair<UInt16, USER_ITEM> one in lstUserItem)
		{
			Serializer.SaveUShort(stream, one.Key);
			Serializer.SaveMessage(stream, one.Value);
		}

		stream.Write((Int32)IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
		foreach (UInt16 item in buyGameItemCodeList)
		{
			Serializer.SaveUShort(stream, item);
		}
		Serializer.SaveBoolean(stream, isChargeHeartAndItem);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V120_PlayBonusLevelResult.nMsgID) throw new RENVIVIAException("REQ_V120_PlayBonusLevelResult.Load() - Invalid message identifier");
		}
		nUserNo = Serializer.LoadLong(stream);
		nTxId = Serializer.LoadLong(stream);
		nPlayStage = Serializer.LoadUShort(stream);
		nPlayBonusLevel = Serializer.LoadUShort(stream);
		isComplete = Serializer.LoadBoolean(stream);
		nScore = Serializer.LoadUInt(stream);
		nMedal = Serializer.LoadByte(stream);
		lstUserItem.Clear();
		// The count is byte-swapped back from big-endian, and a negative value adds no entries.
		Int32 nCnt10 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < nCnt10; i++)
		{
			UInt16 nPk = Serializer.LoadUShort(stream);
			USER_ITEM msg = new USER_ITEM();
			Serializer.LoadMessage(stream, msg);
			// A repeated key throws here, before the code list and the final boolean are read.
			lstUserItem.Add(nPk, msg);
		}

		buyGameItemCodeList.Clear();
		Int32 nCnt11 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nCnt11; i++)
		{
			UInt16 one = Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(one);
		}
		isChargeHeartAndItem = Serializer.LoadBoolean(stream);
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

/// <summary>
/// Bonus-level result reply made only of scalar fields. For a given flag setting, GetLength
/// therefore returns the same value whatever the contents.
/// </summary>
public sealed class RES_V120_PlayBonusLevelResult : IMessage
{
	public const int nMsgID = 234691402;

	private bool bSubMessageFlag;

	public Int32 nErrCode;

	public UInt16 nPlayStage;

	public UInt16 nPlayBonusLevel;

	public UInt32 nScore;

	/// <summary>
	/// nPrevMedal is written directly before nMedal, so swapping their order in Save alone would
	/// exchange the two values on the reading side.
	/// </summary>
	public byte nPrevMedal;

	public byte nMedal;

	public Boolean isComplete;

	public Boolean doRestart;

	public UInt16 nHeart;

	public UInt16 nRemainSec;

	public Boolean isChargeHeartAndItem;
    
    /// <summary>
    /// These three UInt32 fields come last, after isChargeHeartAndItem. GetLength, Save and Load
    /// all list them in the same order, and any new field has to be added to all three.
    /// </summary>
    public UInt32 nClearRewardType;

    public UInt32 nClearRewardAmount;

    public UInt32 nFriendsCoin;

	public RES_V120_PlayBonusLevelResult()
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
		nLength += Serializer.GetUShortLength(nPlayStage);
		nLength += Serializer.GetUShortLength(nPlayBonusLevel);
		nLength += Serializer.GetUIntLength(nScore);
		nLength += Serializer.GetByteLength(nPrevMedal);
		nLength += Serializer.GetByteLength(nMedal);
		nLength += Serializer.GetBooleanLength(isComplete);
		nLength += Serializer.GetBooleanLength(doRestart);
		nLength += Serializer.GetUShortLength(nHeart);
		nLength += Serializer.GetUShortLength(nRemainSec);
		nLength += Serializer.GetBooleanLength(isChargeHeartAndItem);

        nLength += Serializer.GetUIntLength(nClearRewardType);
        nLength += Serializer.GetUIntLength(nClearRewardAmount);
        nLength += Serializer.GetUIntLength(nFriendsCoin);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveUShort(stream, nPlayStage);
		Serializer.SaveUShort(stream, nPlayBonusLevel);
		Serializer.SaveUInt(stream, nScore);
		Serializer.SaveByte(stream, nPrevMedal);
		Serializer.SaveByte(stream, nMedal);
		Serializer.SaveBoolean(stream, isComplete);
		Serializer.SaveBoolean(stream, doRestart);
		Serializer.SaveUShort(stream, nHeart);
		Serializer.SaveUShort(stream, nRemainSec);
		Serializer.SaveBoolean(stream, isChargeHeartAndItem);

        Serializer.SaveUInt(stream, nClearRewardType);
        Serializer.SaveUInt(stream, nClearRewardAmount);
        Serializer.SaveUInt(stream, nFriendsCoin);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_V120_PlayBonusLevelResult.nMsgID) throw new RENVIVIAException("RES_V120_PlayBonusLevelResult.Load() - Invalid message identifier");
		}
		// Every field is read in exactly the order Save wrote it. There are no counts, so the
		// number of bytes read depends only on the sub-message flag.
		nErrCode = Serializer.LoadInt(stream);
		nPlayStage = Serializer.LoadUShort(stream);
		nPlayBonusLevel = Serializer.LoadUShort(stream);
		nScore = Serializer.LoadUInt(stream);
		nPrevMedal = Serializer.LoadByte(stream);
		nMedal = Serializer.LoadByte(stream);
		isComplete = Serializer.LoadBoolean(stream);
		doRestart = Serializer.LoadBoolean(stream);
		nHeart = Serializer.LoadUShort(stream);
		nRemainSec = Serializer.LoadUShort(stream);
		isChargeHeartAndItem = Serializer.LoadBoolean(stream);

        nClearRewardType = Serializer.LoadUInt(stream);
        nClearRewardAmount = Serializer.LoadUInt(stream);
        nFriendsCoin = Serializer.LoadUInt(stream);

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

/// <summary>
/// V130 result request with the same layout as REQ_V120_PlayBonusLevelResult, except for an added
/// isLastLevel boolean after isComplete. Because the two classes have different IDs, each class's
/// Load rejects the other's stream.
/// </summary>
public sealed class REQ_V130_PlayLevelResult : IMessage
{
	public const int nMsgID = 205680730;

	private bool bSubMessageFlag;

	public Int64 nUserNo;

	public Int64 nTxId;

	public UInt16 nPlayStage;

	public UInt16 nPlayLevel;

	public Boolean isComplete;

	public Boolean isLastLevel;

	public UInt32 nScore;

	public byte nMedal;
	/// <summary>
	/// Serialized as an Int32 count followed by key/USER_ITEM pairs, before the code list, just as
	/// in the V120 result request.
	/// </summary>
	public Dictionary<UInt16, USER_ITEM> lstUserItem = new Dictionary<UInt16, USER_ITEM>();
	public List<UInt16> buyGameItemCodeList = new List<UInt16>();
	public Boolean isChargeHeartAndItem;
	public REQ_V130_PlayLevelResult()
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
		nLength += Serializer.GetLongLength(nUserNo);
		nLength += Serializer.GetLongLength(nTxId);
		nLength += Serializer.GetUShortLength(nPlayStage);
		nLength += Serializer.GetUShortLength(nPlayLevel);
		nLength += Serializer.GetBooleanLength(isComplete);
		// This extra boolean is the only layout difference from the V120 request. Omitting it here
		// while Save still writes it would throw off every later length calculation.
		nLength += Serializer.GetBooleanLength(isLastLevel);
		nLength += Serializer.GetUIntLength(nScore);
		nLength += Serializer.GetByteLength(nMedal);
		nLength += 4;
		foreach(KeyValuePair<UInt16, USER_ITEM> one in lstUserItem)
		{
			nLength += Serializer.GetUShortLength(one.Key);
			nLength += Serializer.GetMessageLength(one.Value);
		}
		nLength += 4;
		foreach (UInt16 item in buyGameItemCodeList)
		{
			nLength += Serializer.GetUShortLength(item);
		}
		nLength += Serializer.GetBooleanLength(isChargeHeartAndItem);

		return nLength;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveLong(stream, nTxId);
		Serializer.SaveUShort(stream, nPlayStage);
		Serializer.SaveUShort(stream, nPlayLevel);
		Serializer.SaveBoolean(stream, isComplete);
		// Written immediately after isComplete, so the score and everything after it sit one
		// boolean further along than in the V120 request.
		Serializer.SaveBoolean(stream, isLastLevel);
		Serializer.SaveUInt(stream, nScore);
		Serializer.SaveByte(stream, nMedal);
		stream.Write((Int32)IPAddress.HostToNetworkOrder(lstUserItem.Count));
		foreach(KeyValuePair<UInt16, USER_ITEM> one in lstUserItem)
		{
			Serializer.SaveUShort(stream, one.Key);
			Serializer.SaveMessage(stream, one.Value);
		}

		stream.Write((Int32)IPAddress.HostToNetworkOrder(buyGameItemCodeList.Count));
		foreach (UInt16 item in buyGameItemCodeList)
		{
			Serializer.SaveUShort(stream, item);
		}
		Serializer.SaveBoolean(stream, isChargeHeartAndItem);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V130_PlayLevelResult.nMsgID) throw new RENVIVIAException("REQ_V130_PlayLevelResult.Load() - Invalid message identifier");
		}
		nUserNo = Serializer.LoadLong(stream);
		nTxId = Serializer.LoadLong(stream);
		nPlayStage = Serializer.LoadUShort(stream);
		nPlayLevel = Serializer.LoadUShort(stream);
		isComplete = Serializer.LoadBoolean(stream);
		isLastLevel = Serializer.LoadBoolean(stream);
		nScore = Serializer.LoadUInt(stream);
		nMedal = Serializer.LoadByte(stream);
		lstUserItem.Clear();
		// The dictionary count is read big-endian, and Add throws on a duplicate key, exactly as
		// in the V120 request.
		Int32 nCnt10 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for(int i = 0; i < nCnt10; i++)
		{
			UInt16 nPk = Serializer.LoadUShort(stream);
			USER_ITEM msg = new USER_ITEM();
			Serializer.LoadMessage(stream, msg);
			lstUserItem.Add(nPk, msg);
		}
		buyGameItemCodeList.Clear();
		Int32 nCnt11 = IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nCnt11; i++)
		{
			UInt16 one = Serializer.LoadUShort(stream);
			buyGameItemCodeList.Add(one);
		}
		// The final boolean is read only after both collections have been fully consumed.
		isChargeHeartAndItem = Serializer.LoadBoolean(stream);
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


#endregion
