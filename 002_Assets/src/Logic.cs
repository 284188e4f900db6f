/*
 * Defines binary wire messages for ranking, friend, reward, item and shop data, each implementing
 * RENVIVIA.IMessage in the same pattern. GetLength sums the byte sizes reported by
 * RENVIVIA.Translator.Serializer, Save writes the fields in a fixed order, and Load reads them
 * back in that same order, so the three methods of a class must stay in step field by field.
 * Unless the sub-message flag is set, a message is framed by its nMsgID as a big-endian 4-byte
 * int, which Load checks before reading any field. Some messages nest others through
 * SaveMessage/LoadMessage or write counted lists of entries.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using RENVIVIA;

/// <summary>
/// Rank row carried on the wire as rank, number, name, icon and score, in that order; name uses the
/// Serializer string overload without an encoding argument, unlike the "utf-8" strings in most
/// other messages here.
/// </summary>
public sealed class RES_GetLevelScoreRankInfoListData : RENVIVIA.IMessage
{
	/// <summary>
	/// A new instance is a top-level message, so by default the ID header is counted, written and
	/// checked.
	/// </summary>
	public RES_GetLevelScoreRankInfoListData ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_GetLevelScoreRankInfoListData.nMsgID;
	}
	
	/// <summary>
	/// Must return exactly the number of bytes Save writes; each Get*Length call mirrors one Save*
	/// call below, so adding or moving a field means changing GetLength, Save and Load at the same
	/// position.
	/// </summary>
	public override int GetLength()
	{
		int num = 0;
		// A sub-message sits inside a parent and carries no ID of its own, so the header is left
		// out of the size.
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(RES_GetLevelScoreRankInfoListData.nMsgID);
		}
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.rank);
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.number);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.name);
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.icon);
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.score);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			// BinaryWriter writes little-endian, so the ID is first converted to network
			// (big-endian) byte order; Load undoes this with NetworkToHostOrder, and both sides
			// must agree or the ID check fails.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_GetLevelScoreRankInfoListData.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.rank);
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.number);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.icon);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.score);
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			// Reads the 4-byte header and compares it before any field is read, so on a mismatch
			// the exception is thrown while every field still holds its previous value.
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != RES_GetLevelScoreRankInfoListData.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RES_GetLevelScoreRankInfoListData.Load() - Invalid message identifier");
			}
		}
		// Order must match Save exactly: rank, number, name, icon, score; reading one field early
		// shifts every later field onto the wrong bytes.
		this.rank = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.number = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream);
		this.icon = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.score = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	/// <summary>
	/// Writer and reader must use the same flag value; otherwise Load either consumes the first
	/// field's bytes as an ID or treats the ID bytes as the first field.
	/// </summary>
	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	/// <summary>
	/// Written as the header by Save and compared against the stream in Load.
	/// </summary>
	public const int nMsgID = 10043;
	
	private bool bSubMessageFlag;
	public int rank;
	
	public long number;
	
	public string name;
	
	public int icon;
	
	public int score;
}

/// <summary>
/// Level-ranking entry whose own format covers number, mid, name and iconUrl only; friendIcon,
/// levelScore and friendRewards are not touched by its GetLength, Save or Load and travel only when
/// FRIENDS_PLAYINFO writes them per entry.
/// </summary>
public sealed class RES_GetLevelRankListData : RENVIVIA.IMessage
{
	public RES_GetLevelRankListData ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_GetLevelRankListData.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(RES_GetLevelRankListData.nMsgID);
		}
		// The first string, mid, uses the overload without an encoding while name and iconUrl pass
		// "utf-8"; Save and Load use the same overload per field so the computed size matches the
		// written bytes.
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.number);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.mid);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.iconUrl, "utf-8");
		return num;
	}

	public override void Save (BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_GetLevelRankListData.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.number);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.mid);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.iconUrl, "utf-8");
	}

	/// <summary>
	/// Fields are read back in Save's order: number, mid, name, iconUrl.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != RES_GetLevelRankListData.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RES_GetLevelRankListData.Load() - Invalid message identifier");
			}
		}
		this.number = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.mid = RENVIVIA.Translator.Serializer.LoadString(stream);
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.iconUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	public const int nMsgID = 10043;
	
	private bool bSubMessageFlag;
	
	public long number;
	
	public string mid;
	
	public string name;
	
	public string iconUrl;
	
	/// <summary>
	/// Filled and written only by FRIENDS_PLAYINFO, which sends it as a "utf-8" string.
	/// </summary>
	public string friendIcon;
	
	public int levelScore;
	
	/// <summary>
	/// Sent as a single byte by FRIENDS_PLAYINFO, so its range is 0 to 255.
	/// </summary>
	public byte friendRewards;
}


/// <summary>
/// Friend row sent as rank, number, mid, name, iconUrl, a 16-bit maxLevel, then the booleans
/// isReqHeart and isSendHeart.
/// </summary>
public sealed class RES_GetFriendListData : RENVIVIA.IMessage
{
	public RES_GetFriendListData ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_GetFriendListData.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(RES_GetFriendListData.nMsgID);
		}
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.rank);
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.number);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.mid);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.iconUrl, "utf-8");
		// maxLevel is a short, so only levels up to 32767 can be represented on the wire.
		num += RENVIVIA.Translator.Serializer.GetShortLength(this.maxLevel);
		num += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isReqHeart);
		num += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isSendHeart);
		return num;
	}

	public override void Save (BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_GetFriendListData.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.rank);
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.number);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.mid);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.iconUrl, "utf-8");
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.maxLevel);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isReqHeart);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isSendHeart);
	}

	/// <summary>
	/// Any change to the field order in Save has to be repeated here, since nothing in the stream
	/// marks where one field ends apart from the Serializer's own encoding.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != RES_GetFriendListData.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RES_GetFriendListData.Load() - Invalid message identifier");
			}
		}
		this.rank = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.number = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.mid = RENVIVIA.Translator.Serializer.LoadString(stream);
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.iconUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.maxLevel = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.isReqHeart = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.isSendHeart = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	
	public const int nMsgID = 10043;
	
	private bool bSubMessageFlag;
	
	public int rank;
	
	public long number;
	
	public string mid;
	
	public string name;
	
	public string iconUrl;
	
	public short maxLevel;
	
	public bool isReqHeart;
	
	public bool isSendHeart;
	
	/// <summary>
	/// Not part of GetLength, Save or Load, so it is never sent and Load leaves it unchanged.
	/// </summary>
	public bool isMark;
}

/// <summary>
/// Recommended-friend row sent as number, mid, name, iconUrl, a 16-bit maxLevel and the
/// isSendAddReq flag.
/// </summary>
public sealed class RES_RecommonedFriendData : RENVIVIA.IMessage
{
	public RES_RecommonedFriendData ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_RecommonedFriendData.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(RES_RecommonedFriendData.nMsgID);
		}
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.number);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.mid);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.iconUrl, "utf-8");
		// maxLevel and isSendAddReq close the message; their sizes must stay in the same position
		// as in Save.
		num += RENVIVIA.Translator.Serializer.GetShortLength(this.maxLevel);
		num += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isSendAddReq);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_RecommonedFriendData.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.number);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.mid);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.iconUrl, "utf-8");
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.maxLevel);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isSendAddReq);
	}

	/// <summary>
	/// Reads the same six fields Save writes, after the header check when the message is top-level.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != RES_RecommonedFriendData.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RES_RecommonedFriendData.Load() - Invalid message identifier");
			}
		}
		this.number = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.mid = RENVIVIA.Translator.Serializer.LoadString(stream);
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.iconUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.maxLevel = RENVIVIA.Translator.Serializer.LoadShort(stream);
		this.isSendAddReq = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	
	public const int nMsgID = 10202;
	
	private bool bSubMessageFlag;
	
	public long number;
	
	public string mid;
	
	public string name;
	
	public string iconUrl;
	
	public short maxLevel;
	
	public bool isSendAddReq;
}


/// <summary>
/// Friend-request row sent as number, mid, name, iconUrl and a 16-bit level.
/// </summary>
public sealed class RES_FriendReqListData : RENVIVIA.IMessage
{
	public RES_FriendReqListData ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RES_FriendReqListData.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(RES_FriendReqListData.nMsgID);
		}
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.number);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.mid);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.iconUrl, "utf-8");
		// The short level is the last field, matching the last SaveShort and LoadShort calls.
		num += RENVIVIA.Translator.Serializer.GetShortLength(this.level);
		
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RES_FriendReqListData.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.number);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.mid);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.iconUrl, "utf-8");
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.level);
	}

	/// <summary>
	/// Fields are read back as number, mid, name, iconUrl, level.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != RES_FriendReqListData.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("USER_ITEM.Load() - Invalid message identifier");
			}
		}
		this.number = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.mid = RENVIVIA.Translator.Serializer.LoadString(stream);
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.iconUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.level = RENVIVIA.Translator.Serializer.LoadShort(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	
	public const int nMsgID = 10092;
	
	private bool bSubMessageFlag;
	
	public long number;
	
	public string mid;
	
	public string name;
	
	public string iconUrl;
	
	public short level;
}


/// <summary>
/// Owned-item entry: a long item code, the item type as an unsigned 16-bit value, a one-byte
/// sequence number and an unsigned 32-bit remaining count.
/// </summary>
public sealed class USER_ITEM : RENVIVIA.IMessage
{
	public USER_ITEM ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return USER_ITEM.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(USER_ITEM.nMsgID);
		}
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.nItemCode);
		// The CommonRewardType enum is narrowed to ushort on the wire and Load casts it back, so
		// only values 0 to 65535 survive the round trip; a type with value 5 is written as the
		// two-byte value 5 and read back as (CommonRewardType)5.
		num += RENVIVIA.Translator.Serializer.GetUShortLength((ushort)this.nItemType);
		num += RENVIVIA.Translator.Serializer.GetByteLength(this.nItemSeq);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.nRemainCount);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(USER_ITEM.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.nItemCode);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, (ushort)this.nItemType);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.nItemSeq);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nRemainCount);
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != USER_ITEM.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("USER_ITEM.Load() - Invalid message identifier");
			}
		}
		this.nItemCode = RENVIVIA.Translator.Serializer.LoadLong(stream);
		// The unsigned 16-bit value is cast straight to the enum with no range check, so a value
		// with no named member still loads.
		this.nItemType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUShort(stream);
		this.nItemSeq = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.nRemainCount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	public const int nMsgID = 37625914;
	
	private bool bSubMessageFlag;
	
	public long nItemCode;
	
	public CommonRewardType nItemType;
	
	/// <summary>
	/// One byte on the wire, so the sequence number ranges from 0 to 255.
	/// </summary>
	public byte nItemSeq;
	
	public uint nRemainCount;
}


/// <summary>
/// Reward given as a type and an amount, both written as 32-bit ints.
/// </summary>
public sealed class RENVIVIAFixedReward : RENVIVIA.IMessage
{
	public RENVIVIAFixedReward ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RENVIVIAFixedReward.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(RENVIVIAFixedReward.nMsgID);
		}
		// type goes through an int cast here, not ushort as in USER_ITEM, so the two messages
		// encode CommonRewardType with different widths.
		num += RENVIVIA.Translator.Serializer.GetIntLength((int)this.type);
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.amount);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RENVIVIAFixedReward.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, (int)this.type);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.amount);
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != RENVIVIAFixedReward.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RENVIVIAFixedReward.Load() - Invalid message identifier");
			}
		}
		// The 32-bit value is cast back to the enum without validation.
		this.type = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.amount = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return this.bSubMessageFlag;
	}
	
	public const int nMsgID = 89190074;
	
	private bool bSubMessageFlag;
	
	public CommonRewardType type;
	
	public int amount;
}

/// <summary>
/// Daily stamp reward: a one-byte count, that many nested Reward messages, a day number and a
/// rewarded flag.
/// </summary>
public sealed class RENVIVIANewbieStampReward : RENVIVIA.IMessage
{
	public RENVIVIANewbieStampReward ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return RENVIVIANewbieStampReward.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(RENVIVIANewbieStampReward.nMsgID);
		}
		// The count written is lstCount, not packsDatalst.Count, so callers must keep lstCount
		// equal to the list size before GetLength and Save; since lstCount is a byte, at most 255
		// entries can be described.
		num += RENVIVIA.Translator.Serializer.GetByteLength(this.lstCount);
		for(int i = 0; i < this.packsDatalst.Count; i++)
		{
			// Each entry's size comes from GetMessageLength, which must agree with what
			// SaveMessage writes for that Reward.
			num += RENVIVIA.Translator.Serializer.GetMessageLength(this.packsDatalst[i]);
		}
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.day);
		num += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isRewarded);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(RENVIVIANewbieStampReward.nMsgID));
		}
		// The count goes first so the reader knows how many Reward entries follow before day and
		// isRewarded.
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.lstCount);
		using(List<Reward>.Enumerator enumerator = this.packsDatalst.GetEnumerator())
		{
			while(enumerator.MoveNext())
			{
				Reward reward = enumerator.Current;
				RENVIVIA.Translator.Serializer.SaveMessage(stream, reward);
			}
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.day);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isRewarded);
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != RENVIVIANewbieStampReward.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("RENVIVIANewbieStampReward.Load() - Invalid message identifier");
			}
		}
		// lstCount drives the loop, so a count of 0 reads no Reward and goes straight to day.
		this.lstCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		int i = 0;
		while (i < this.lstCount)
		{
			// A fresh Reward per entry, filled in place by LoadMessage and then added to the list.
			Reward reward = new Reward();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, reward);
			this.packsDatalst.Add(reward);
			i++;
		}
		this.day = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.isRewarded = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	public const int nMsgID = 112283210;
	
	private bool bSubMessageFlag;
	
	public byte lstCount;
	
	/// <summary>
	/// Created with the instance so GetLength, Save and Load can use it without a null check.
	/// </summary>
	public List<Reward> packsDatalst = new List<Reward>();
	
	public int day;
	
	public bool isRewarded;
}

/// <summary>
/// Friends' level play info: a 4-byte big-endian entry count, then for each entry the friendIcon,
/// levelScore, friendRewards, name, mid and number of a RES_GetLevelRankListData. The entry fields
/// are written directly rather than through RES_GetLevelRankListData.Save, so iconUrl is not sent
/// and the field set and order differ from that class's own format.
/// </summary>
public sealed class FRIENDS_PLAYINFO : RENVIVIA.IMessage
{
	public FRIENDS_PLAYINFO ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return FRIENDS_PLAYINFO.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(FRIENDS_PLAYINFO.nMsgID);
		}
		// Four bytes for the entry count, which Save writes with BinaryWriter.Write(int) rather
		// than through the Serializer.
		num += 4;
		// Each size call here mirrors one write in Save's loop in the same order; with two entries
		// the total is the header, 4, and the per-entry sum taken twice.
		foreach(RES_GetLevelRankListData RES_GetLevelRankListData in this.lstFriendMidList)
		{
			num += RENVIVIA.Translator.Serializer.GetStringLength(RES_GetLevelRankListData.friendIcon, "utf-8");
			num += RENVIVIA.Translator.Serializer.GetIntLength(RES_GetLevelRankListData.levelScore);
			num += RENVIVIA.Translator.Serializer.GetByteLength(RES_GetLevelRankListData.friendRewards);
			num += RENVIVIA.Translator.Serializer.GetStringLength(RES_GetLevelRankListData.name, "utf-8");
			// mid is measured with the "utf-8" overload here, matching Save and Load in this class
			// but not the overload RES_GetLevelRankListData uses for mid in its own format.
			num += RENVIVIA.Translator.Serializer.GetStringLength(RES_GetLevelRankListData.mid, "utf-8");
			num += RENVIVIA.Translator.Serializer.GetLongLength(RES_GetLevelRankListData.number);
		}
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(FRIENDS_PLAYINFO.nMsgID));
		}
		// The count is taken from the list itself, so it always matches the number of entries
		// written after it.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.lstFriendMidList.Count));
		foreach(RES_GetLevelRankListData RES_GetLevelRankListData in this.lstFriendMidList)
		{
			RENVIVIA.Translator.Serializer.SaveString(stream, RES_GetLevelRankListData.friendIcon, "utf-8");
			RENVIVIA.Translator.Serializer.SaveInt(stream, RES_GetLevelRankListData.levelScore);
			RENVIVIA.Translator.Serializer.SaveByte(stream, RES_GetLevelRankListData.friendRewards);
			RENVIVIA.Translator.Serializer.SaveString(stream, RES_GetLevelRankListData.name, "utf-8");
			RENVIVIA.Translator.Serializer.SaveString(stream, RES_GetLevelRankListData.mid, "utf-8");
			RENVIVIA.Translator.Serializer.SaveLong(stream, RES_GetLevelRankListData.number);
		}
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != FRIENDS_PLAYINFO.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("FRIENDS_LEVEL_PLAYINFO.Load() - Invalid message identifier");
			}
		}
		// Clearing first makes Load replace any earlier contents instead of appending to them.
		this.lstFriendMidList.Clear();
		// The count is stored in lstFriendMidList_ItemCount as well as driving the loop; a count
		// of 0 or less read from the stream skips the loop and leaves the list empty.
		this.lstFriendMidList_ItemCount = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		int num2 = 0;
		while (num2 < this.lstFriendMidList_ItemCount)
		{
			// Only the six fields Save writes are filled; other fields of the entry, such as
			// iconUrl, keep their defaults.
			RES_GetLevelRankListData RES_GetLevelRankListData = new RES_GetLevelRankListData();
			RES_GetLevelRankListData.friendIcon = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
			RES_GetLevelRankListData.levelScore = RENVIVIA.Translator.Serializer.LoadInt(stream);
			RES_GetLevelRankListData.friendRewards = RENVIVIA.Translator.Serializer.LoadByte(stream);
			RES_GetLevelRankListData.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
			RES_GetLevelRankListData.mid = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
			RES_GetLevelRankListData.number = RENVIVIA.Translator.Serializer.LoadLong(stream);
			this.lstFriendMidList.Add(RES_GetLevelRankListData);
			num2++;
		}
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	public const int nMsgID = 8747322;
	
	private bool bSubMessageFlag;
	
	/// <summary>
	/// Set only by Load; Save ignores it and writes lstFriendMidList.Count instead.
	/// </summary>
	public int lstFriendMidList_ItemCount;
	
	public List<RES_GetLevelRankListData> lstFriendMidList = new List<RES_GetLevelRankListData>();
}
/// <summary>
/// List of mid strings sent as a 4-byte big-endian count followed by each string in "utf-8".
/// </summary>
public sealed class FRIENDS_LEVEL_PLAYINFO : RENVIVIA.IMessage
{
	public FRIENDS_LEVEL_PLAYINFO ()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return FRIENDS_LEVEL_PLAYINFO.nMsgID;
	}

	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(FRIENDS_LEVEL_PLAYINFO.nMsgID);
		}
		// Four bytes for the count, written by BinaryWriter.Write(int) in Save and read by
		// ReadInt32 in Load.
		num += 4;
		foreach (string text in this.lstFriendMidList)
		{
			num += RENVIVIA.Translator.Serializer.GetStringLength(text, "utf-8");
		}
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(FRIENDS_LEVEL_PLAYINFO.nMsgID));
		}
		// Count comes from the list, so it always equals the number of strings that follow.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.lstFriendMidList.Count));
		foreach (string content in this.lstFriendMidList)
		{
			RENVIVIA.Translator.Serializer.SaveString(stream, content, "utf-8");
		}
	}

	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (num != FRIENDS_LEVEL_PLAYINFO.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("FRIENDS_LEVEL_PLAYINFO.Load() - Invalid message identifier");
			}
		}
		// Clearing first makes Load replace the list rather than add to it.
		this.lstFriendMidList.Clear();
		// A count of 0 or less skips the loop, leaving the list empty.
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			string item = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
			this.lstFriendMidList.Add(item);
		}
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}

	public const int nMsgID = 8747322;

	private bool bSubMessageFlag;

	public List<string> lstFriendMidList = new List<string>();
}
/// <summary>
/// Item record of a 32-bit unsigned code, a 16-bit unsigned type and a 32-bit unsigned count;
/// GAMEGOODS carries one as its nested oItemInfo.
/// </summary>
public sealed class GAMEITEM : RENVIVIA.IMessage
{
	public GAMEITEM ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return GAMEITEM.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(GAMEITEM.nMsgID);
		}
		// Unlike USER_ITEM, the code here is a uint and the type is a raw ushort, not an enum.
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.nItemCode);
		num += RENVIVIA.Translator.Serializer.GetUShortLength(this.nItemType);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.nItemCount);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(GAMEITEM.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nItemCode);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nItemType);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nItemCount);
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != GAMEITEM.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("GAMEITEM.Load() - Invalid message identifier");
			}
		}
		// Read back in Save's order: code, type, count.
		this.nItemCode = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.nItemType = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		this.nItemCount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	public const int nMsgID = 236149018;
	
	private bool bSubMessageFlag;
	
	public uint nItemCode;
	
	public ushort nItemType;
	
	public uint nItemCount;
}


/// <summary>
/// Shop goods entry sent as goods number, price, discount ratio, a "utf-8" name, a nested GAMEITEM
/// and the isPackage flag, in that order.
/// </summary>
public sealed class GAMEGOODS : RENVIVIA.IMessage
{
	public GAMEGOODS ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return GAMEGOODS.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(GAMEGOODS.nMsgID);
		}
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.nGoodsNo);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.nGoodsPrice);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.nGoodsDiscountRatio);
		num += RENVIVIA.Translator.Serializer.GetStringLength(this.strGoodsName, "utf-8");
		// The nested item's size comes from GetMessageLength, which must match what SaveMessage
		// writes for oItemInfo.
		num += RENVIVIA.Translator.Serializer.GetMessageLength(this.oItemInfo);
		num += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isPackage);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(GAMEGOODS.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nGoodsNo);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nGoodsPrice);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nGoodsDiscountRatio);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.strGoodsName, "utf-8");
		// The nested GAMEITEM is written between the name and isPackage, so Load must read it at
		// the same point.
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.oItemInfo);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isPackage);
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != GAMEGOODS.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("GAMEGOODS.Load() - Invalid message identifier");
			}
		}
		this.nGoodsNo = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.nGoodsPrice = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.nGoodsDiscountRatio = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.strGoodsName = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		// LoadMessage fills the existing oItemInfo in place rather than assigning a new object, so
		// oItemInfo must be non-null when Load runs; the field initializer provides that unless a
		// caller replaces it with null.
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.oItemInfo);
		this.isPackage = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	public const int nMsgID = 93254986;
	
	private bool bSubMessageFlag;
	
	public uint nGoodsNo;
	
	public uint nGoodsPrice;
	
	public uint nGoodsDiscountRatio;
	
	public string strGoodsName;
	
	public bool isPackage;
	
	/// <summary>
	/// Created with the instance so Save and Load always have an object to write from and read
	/// into.
	/// </summary>
	public GAMEITEM oItemInfo = new GAMEITEM();
}

/// <summary>
/// Goods entry made of five unsigned 32-bit values sent as no, price, discountedPrice, count and
/// bonus; unlike GAMEGOODS it has no name, nested item or package flag.
/// </summary>
public sealed class GAMEGOODS_V120 : RENVIVIA.IMessage
{
	public GAMEGOODS_V120 ()
	{
		this.bSubMessageFlag = false;
	}
	
	public override int GetID()
	{
		return GAMEGOODS_V120.nMsgID;
	}
	
	public override int GetLength()
	{
		int num = 0;
		if(!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(GAMEGOODS_V120.nMsgID);
		}
		// Five fixed-width uint fields, so the size depends only on whether the header is
		// included.
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.no);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.price);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.discountedPrice);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.count);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.bonus);
		return num;
	}

	public override void Save(BinaryWriter stream)
	{
		if(!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(GAMEGOODS_V120.nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.no);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.price);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.discountedPrice);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.count);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.bonus);
	}

	public override void Load(BinaryReader stream)
	{
		if(!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if(num != GAMEGOODS_V120.nMsgID)
			{
				throw new RENVIVIA.RENVIVIAException("GAMEGOODS_V120.Load() - Invalid message identifier");
			}
		}
		// Read back in Save's order: no, price, discountedPrice, count, bonus.
		this.no = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.price = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.discountedPrice = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.count = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.bonus = RENVIVIA.Translator.Serializer.LoadUInt(stream);
	}

	public override void SetSubMessageFlag (bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag ()
	{
		return bSubMessageFlag;
	}
	
	public const int nMsgID = 104362346;
	
	private bool bSubMessageFlag;
	
	public uint no;
	
	public uint price;
	
	public uint discountedPrice;
	
	public uint count;
	
	public uint bonus;
}
