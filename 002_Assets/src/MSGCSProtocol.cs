/*
 * Defines binary messages, each a class that sizes, writes and reads its public fields in one
 * fixed order through the RENVIVIA.Translator.Serializer helpers. Unless a message's sub-message
 * flag is set, Save puts a 4-byte identifier in network byte order in front of the fields, and
 * Load reads that identifier back and throws RENVIVIAException if it differs from the class's
 * nMsgID. GetLength adds up the same fields, under the same flag condition, that Save writes, so
 * the two must change together. Messages that carry lists write a count field and then each entry
 * as a nested message. Load rebuilds each entry by creating a new object and filling it with
 * LoadMessage.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Response with a single UTF-8 string field. With the header, its stream is the identifier
/// followed by the serializer's encoding of userSpriteUrl.
/// </summary>
public sealed class RES_ModifyUserImage : RENVIVIA.IMessage
{
	/// <summary>
	/// Identifier written and checked by this class. 10161 is 0x27B1, so after the byte swap in
	/// Save a little-endian host puts the bytes 00 00 27 B1 on the stream.
	/// </summary>
	public const int nMsgID = 10161;
	/// <summary>
	/// When true, Save leaves out the identifier prefix, GetLength does not count it and Load does
	/// not expect it. The constructor starts it as false.
	/// </summary>
	private bool bSubMessageFlag;
	public string userSpriteUrl;
	#region IMessage Members
	public RES_ModifyUserImage()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		// The header is counted only when Save would write it. This keeps the total equal to the
		// bytes Save produces, whichever way the flag is set.
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.userSpriteUrl, "utf-8");
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// HostToNetworkOrder turns the value big-endian before BinaryWriter writes it
			// little-endian, so the most significant byte goes out first on any host.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveString(stream, this.userSpriteUrl, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// Reverses the swap done in Save. The local holds the message identifier, not a
			// length, and the check below compares it with this class's constant.
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// A different identifier means the stream is positioned at another message type, or at
			// the wrong offset. Throwing here stops the read before any field is decoded from the
			// wrong bytes.
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_ModifyUserImage.Load() - Invalid message identifier");
		}
		// Read in the same order and with the same encoding name that Save uses. Any change to one
		// side has to be mirrored in the other.
		this.userSpriteUrl = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	/// <summary>
	/// Save, Load and GetLength all read this flag. A message saved with one setting can therefore
	/// only be loaded with the same setting, so set it before any of those calls.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


/// <summary>
/// VIP大礼包信息
/// </summary>
public sealed class REQ_VipGiftInfo : RENVIVIA.IMessage
{
	/// <summary>
	/// Request identifier 10140. In this file the matching response class uses the next number,
	/// 10141.
	/// </summary>
	public const int nMsgID = 10140;
	private bool bSubMessageFlag;
	public Int64 userNo;
	#region IMessage Members
	public REQ_VipGiftInfo()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		// Only the user number follows the header, so the size is the identifier plus the
		// serializer's long length.
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.userNo);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The single body field; Load reads it back with LoadLong in the same position.
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_VipGiftInfo.Load() - Invalid message identifier");
		}
		this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


/// <summary>
/// Response layout after the optional header: hasPay, residueTime, hasReceive, a one-byte entry
/// count, that many nested Reward entries, then one more Reward held in everyRewardData.
/// </summary>
public sealed class RES_VipGiftInfo : RENVIVIA.IMessage
{
	public const int nMsgID = 10141;
	private bool bSubMessageFlag;
	public Boolean hasPay;
	public Int64 residueTime;
	public Boolean hasReceive;
	/// <summary>
	/// Count written ahead of the entries. As a byte it limits the list to 0..255 entries, and Load
	/// reads exactly this many, so it must equal packsDatalst.Count when saving.
	/// </summary>
	public byte lstCount;
	/// <summary>
	/// Created with the object so that Load can append to it and Save can iterate it without a null
	/// check.
	/// </summary>
	public List<Reward> packsDatalst = new List<Reward>();
	public Reward everyRewardData;
	#region IMessage Members
	public RES_VipGiftInfo()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(this.hasPay);
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.residueTime);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(this.hasReceive);

		// The count adds a byte-sized field. The loop below then sizes the entries that are
		// actually in the list, not lstCount of them, matching what Save writes.
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(this.lstCount);
		for (int i = 0; i < this.packsDatalst.Count; i++)
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(this.packsDatalst[i]);
		nLength += RENVIVIA.Translator.Serializer.GetMessageLength(this.everyRewardData);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.hasPay);
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.residueTime);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.hasReceive);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.lstCount);
		// Writes every element in the list. The number written depends on the list, while Load
		// depends on lstCount, which is why the two have to agree.
		foreach (RENVIVIA.IMessage packsData in this.packsDatalst)
			RENVIVIA.Translator.Serializer.SaveMessage(stream, packsData);
		// The extra entry follows the list. Load reads it only after consuming exactly lstCount
		// list entries.
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.everyRewardData);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_VipGiftInfo.Load() - Invalid message identifier");
		}
		this.hasPay = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.residueTime = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.hasReceive = RENVIVIA.Translator.Serializer.LoadBoolean(stream);

		this.lstCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		// The loop is driven by the count just read. For example, lstCount 3 reads three Reward
		// entries here, and the next nested message is then taken as everyRewardData.
		for (int i = 0; i < this.lstCount; i++)
		{
			Reward _data = new Reward();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, _data);
			// Entries are appended to whatever the list already holds. Loading into a reused
			// instance leaves earlier entries in front of the new ones.
			packsDatalst.Add(_data);
		}
		// A new object is built on every load, so it replaces any earlier everyRewardData instead
		// of overwriting the old one in place.
		Reward _dataIn = new Reward();
		RENVIVIA.Translator.Serializer.LoadMessage(stream, _dataIn);
		everyRewardData = _dataIn;
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


//VIP大礼包领奖
public sealed class REQ_GetEveryDayAward : RENVIVIA.IMessage
{
	/// <summary>
	/// Request identifier 10150. The matching response class below uses 10151.
	/// </summary>
	public const int nMsgID = 10150;
	private bool bSubMessageFlag;
	public Int64 userNo;
	#region IMessage Members
	public REQ_GetEveryDayAward()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		// Body is the user number only, sized with the serializer's long length.
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.userNo);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The single body field, read back by LoadLong in Load.
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_GetEveryDayAward.Load() - Invalid message identifier");
		}
		this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


public sealed class RES_GetEveryDayAward : RENVIVIA.IMessage
{
	/// <summary>
	/// Response identifier 10151, one above its request in this file.
	/// </summary>
	public const int nMsgID = 10151;
	private bool bSubMessageFlag;
	/// <summary>
	/// Result code written and read as an int. Load reads it unconditionally, and nothing follows
	/// it on the stream.
	/// </summary>
	public int error;
	#region IMessage Members
	public RES_GetEveryDayAward()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		// Header plus one int, mirroring the single SaveInt in Save.
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.error);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.error);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_GetEveryDayAward.Load() - Invalid message identifier");
		}
		// The only body field. There is no early return here because no other fields depend on it.
		this.error = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


//修改用户名
public sealed class REQ_ModifyUserName : RENVIVIA.IMessage
{
	/// <summary>
	/// Request identifier 10130. The matching response class uses 10131.
	/// </summary>
	public const int nMsgID = 10130;
	private bool bSubMessageFlag;
	public Int64 userNo;
	public string name;
	#region IMessage Members
	public REQ_ModifyUserName()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.userNo);
		// The string is sized with UTF-8, the same encoding Save and Load use, so the computed
		// length matches the bytes written.
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The user number comes before the name, and Load reads them in that same order.
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_ModifyUserName.Load() - Invalid message identifier");
		}
		this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		// Read after the long. Reversing this order would decode the number's bytes as part of the
		// string.
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


public sealed class RES_ModifyUserName : RENVIVIA.IMessage
{
	/// <summary>
	/// Response identifier 10131, one above its request.
	/// </summary>
	public const int nMsgID = 10131;
	private bool bSubMessageFlag;
	/// <summary>
	/// Result code. Only when it is zero does Load go on to read name.
	/// </summary>
	public int error;
	public string name;
	#region IMessage Members
	public RES_ModifyUserName()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.error);
		// Counts name unconditionally, just as Save always writes it, whatever the error value.
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.error);
		// Written even when error is nonzero, which differs from Load below.
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_ModifyUserName.Load() - Invalid message identifier");
		}
		this.error = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// A nonzero error ends the read after the code. name is left as it was before Load, and
		// any name bytes that were sent stay unread in the stream.
		if (this.error != 0)
			return;
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


public sealed class REQ_AchievementList : RENVIVIA.IMessage
{
	/// <summary>
	/// Request identifier 10320. The list response uses 10321, and its entries use 10322.
	/// </summary>
	public const int nMsgID = 10320;
	private bool bSubMessageFlag;
	public Int64 nUserNo;
	#region IMessage Members
	public REQ_AchievementList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		// Body is one long user number.
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.nUserNo);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The single body field, read back with LoadLong in the same position.
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.nUserNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_AchievementList.Load() - Invalid message identifier");
		}
		this.nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}

public sealed class RES_AchievementList : RENVIVIA.IMessage
{
	public const int nMsgID = 10321;
	private bool bSubMessageFlag;
	/// <summary>
	/// Entry count stored as a 16-bit value. Load reads this many entries, so it must equal
	/// packsDatalst.Count when saving.
	/// </summary>
	public Int16 listcount;
	/// <summary>
	/// Holds the entries. Load clears it first, so each load replaces the previous contents.
	/// </summary>
	public List<RES_AchievementListData> packsDatalst = new List<RES_AchievementListData>();
	#region IMessage Members
	public RES_AchievementList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetShortLength(this.listcount);
		// Sizes each entry through GetMessageLength. Together with the header and the short count,
		// this gives what Save writes.
		foreach (RENVIVIA.IMessage packsData in this.packsDatalst)
		{
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(packsData);
		}
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveShort(stream, this.listcount);
		// Every list element is written after the count, in list order.
		foreach (RENVIVIA.IMessage packsData in this.packsDatalst)
			RENVIVIA.Translator.Serializer.SaveMessage(stream, packsData);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			// The header check compares against this class's own identifier, 10321.
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_AchievementList.Load() - Invalid message identifier");
		}
		// Clearing before reading makes repeated loads into one instance produce only the entries
		// from the current stream.
		this.packsDatalst.Clear();
		this.listcount = RENVIVIA.Translator.Serializer.LoadShort(stream);
		// Drives the reads from the stored count. A negative count, possible with Int16, gives no
		// iterations and an empty list.
		for (int i = 0; i < this.listcount; i++)
		{
			// Each entry is a new RES_AchievementListData object, filled from the stream by
			// LoadMessage.
			RES_AchievementListData _data = new RES_AchievementListData();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, _data);
			packsDatalst.Add(_data);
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
	#endregion IMessage Members
}

/// <summary>
/// One achievement entry. It appears nested inside the list response and the reward response, and
/// it carries its own list of Reward entries.
/// </summary>
public sealed class RES_AchievementListData : RENVIVIA.IMessage
{
	/// <summary>
	/// Identifier 10322. Like every message here, it is checked only when the sub-message flag is
	/// false.
	/// </summary>
	public const int nMsgID = 10322;
	private bool bSubMessageFlag;
	public Int32 id;
	public string name;
	public string imageName;
	public string desc;
	public byte finishStarLv;
	public byte starLvTotal;
	public Int32 showCount;
	public Int32 showTotalCount;
	public Int32 progressCount;
	public Int32 progressTotalCount;
	public Boolean isFinish;
	public Boolean isCanAchieve;
	/// <summary>
	/// Count written ahead of the Reward entries. Load reads exactly this many, so it must match
	/// packsDatalst.Count.
	/// </summary>
	public byte lstCount;
	public byte type;
	/// <summary>
	/// Load appends to this list without clearing it first.
	/// </summary>
	public List<Reward> packsDatalst = new List<Reward>();
	#region IMessage Members
	public RES_AchievementListData()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		// Adds the sizes in the same order as Save: id, three UTF-8 strings, two bytes, four ints,
		// two booleans, the count byte, then each list entry.
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.id);
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.name, "utf-8");
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.imageName, "utf-8");
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.desc, "utf-8");
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(this.finishStarLv);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(this.starLvTotal);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.showCount);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.showTotalCount);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.progressCount);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.progressTotalCount);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isFinish);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(this.isCanAchieve);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(this.lstCount);
		for (int i = 0; i < this.packsDatalst.Count; i++)
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(this.packsDatalst[i]);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The field order here defines the layout. Load below reads it back step by step, so
		// inserting or moving a field needs the same change in GetLength and Load.
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.id);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.name, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.imageName, "utf-8");
		RENVIVIA.Translator.Serializer.SaveString(stream, this.desc, "utf-8");
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.finishStarLv);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.starLvTotal);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.showCount);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.showTotalCount);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.progressCount);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.progressTotalCount);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isFinish);
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.isCanAchieve);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.lstCount);
		foreach (RENVIVIA.IMessage packsData in this.packsDatalst)
			RENVIVIA.Translator.Serializer.SaveMessage(stream, packsData);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_AchievementListData.Load() - Invalid message identifier");
		}
		// Reads mirror Save exactly. The three strings are decoded as UTF-8, matching how they
		// were written.
		this.id = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.name = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.imageName = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.desc = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
		this.finishStarLv = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.starLvTotal = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.showCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.showTotalCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.progressCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.progressTotalCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.isFinish = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.isCanAchieve = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		this.lstCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		// Reads lstCount entries. For example, a count of 2 reads two Reward messages, and
		// whatever follows belongs to the enclosing message.
		for (int i = 0; i < this.lstCount; i++)
		{
			Reward _data = new Reward();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, _data);
			// Appended to any entries already present, so a reused instance accumulates entries.
			packsDatalst.Add(_data);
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
	#endregion IMessage Members
}


public sealed class REQ_GetAchievementReward : RENVIVIA.IMessage
{
	/// <summary>
	/// Request identifier 10330. The response class uses 10331.
	/// </summary>
	public const int nMsgID = 10330;
	private bool bSubMessageFlag;
	public Int64 nUserNo;
	public Int32 id;
	#region IMessage Members
	public REQ_GetAchievementReward()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.nUserNo);
		// A long followed by an int, the same two fields in the same order as Save.
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.id);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The user number goes first and the achievement id second. Load reads them back in this
		// order.
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.nUserNo);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.id);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_GetAchievementReward.Load() - Invalid message identifier");
		}
		this.nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.id = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}

public sealed class RES_GetAchievementReward : RENVIVIA.IMessage
{
	/// <summary>
	/// Response identifier 10331, one above its request.
	/// </summary>
	public const int nMsgID = 10331;
	private bool bSubMessageFlag;
	/// <summary>
	/// Result code. A nonzero value makes Load skip every field after it.
	/// </summary>
	public Int32 nErrorCode;
	public byte lstCount;
	public List<Reward> packsDatalst = new List<Reward>();
	/// <summary>
	/// Created with the object because Load fills this existing instance through LoadMessage rather
	/// than assigning a new one.
	/// </summary>
	public RES_AchievementListData data = new RES_AchievementListData();
	#region IMessage Members
	public RES_GetAchievementReward()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		// Sizes the code, the count byte, each list entry and the nested entry, in the order Save
		// writes them.
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrorCode);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(this.lstCount);
		foreach (RENVIVIA.IMessage packsData in this.packsDatalst)
		{
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(packsData);
		}
		nLength += RENVIVIA.Translator.Serializer.GetMessageLength(this.data);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// Save writes the full body whatever the error code is.
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.nErrorCode);
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.lstCount);
		foreach (RENVIVIA.IMessage packsData in this.packsDatalst)
			RENVIVIA.Translator.Serializer.SaveMessage(stream, packsData);
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.data);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_GetAchievementReward.Load() - Invalid message identifier");
		}
		this.nErrorCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// On a nonzero code the read stops here. lstCount, the list and data keep the values they
		// had before Load.
		if (this.nErrorCode != 0)
			return;
		this.lstCount = RENVIVIA.Translator.Serializer.LoadByte(stream);
		// Reads lstCount Reward entries, appending them to the existing list.
		for (int i = 0; i < this.lstCount; i++)
		{
			Reward _data = new Reward();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, _data);
			packsDatalst.Add(_data);
		}
		// Fills the preallocated entry in place, so the object reference in data stays the same
		// across loads.
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.data);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


//RES_Tips
public sealed class RES_Tips : RENVIVIA.IMessage
{
	/// <summary>
	/// Identifier 10341.
	/// </summary>
	public const int nMsgID = 10341;
	private bool bSubMessageFlag;
	/// <summary>
	/// One-byte category written before the text.
	/// </summary>
	public byte tipType;
	public string content;
	#region IMessage Members
	public RES_Tips()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(this.tipType);
		// A byte plus a UTF-8 string, matching the two writes in Save.
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.content, "utf-8");
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		RENVIVIA.Translator.Serializer.SaveByte(stream, this.tipType);
		// The text follows the type byte, and Load reads them in the same order.
		RENVIVIA.Translator.Serializer.SaveString(stream, this.content, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("RES_Tips.Load() - Invalid message identifier");
		}
		// The type byte is read first, then the content as UTF-8.
		this.tipType = RENVIVIA.Translator.Serializer.LoadByte(stream);
		this.content = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}


/// <summary>
/// 称号列表
/// </summary>
public sealed class REQ_AdvanceLevelList : RENVIVIA.IMessage
{
	/// <summary>
	/// Request identifier 10350.
	/// </summary>
	public const int nMsgID = 10350;
	private bool bSubMessageFlag;
	public Int64 userNo;
	#region IMessage Members
	public REQ_AdvanceLevelList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength = 0;
		if (!this.bSubMessageFlag)
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		// Body is one long user number, sized with the serializer's long length.
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.userNo);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The single body field.
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			int nLength = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nLength != nMsgID)
				throw new RENVIVIA.RENVIVIAException("REQ_AdvanceLevelList.Load() - Invalid message identifier");
		}
		// Read back with LoadLong in the same position it was written.
		this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
	}

	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}

	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
	#endregion IMessage Members
}
