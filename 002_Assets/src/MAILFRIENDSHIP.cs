/*
 * Defines request and response messages for presents, mail and friend invitations, each converting
 * its public fields to a binary stream and back. Every class follows one pattern: GetLength adds
 * up the byte sizes reported by Serializer, Save writes the fields, and Load reads them back in
 * the same order, so all three must change together whenever a field is added, removed or
 * reordered. Unless the sub-message flag is set, each message starts with its ID as four bytes in
 * network order, and Load throws RENVIVIAException when that ID differs from the class constant.
 * Lists are written as a four-byte network-order count followed by each UTF-8 string, and nested
 * USER_MONEYINFO objects go through Serializer.SaveMessage and LoadMessage.
 */
using System;
using System.Net;
using System.IO;
using System.Collections.Generic;
using RENVIVIA;
using RENVIVIA.Translator;

/// <summary>
/// Request carrying a user number and a mail type; after the optional ID header, its body is the
/// long followed by the signed byte.
/// </summary>
public sealed class REQ_GetSentPresentFriends : IMessage
{
	/// <summary>
	/// When true, the ID header is left out of GetLength, Save and Load so the object can sit
	/// inside another message's body; the constructor starts it false, so a standalone message
	/// carries its ID.
	/// </summary>
	private bool bSubMessageFlag;
	/// <summary>
	/// Load compares the first int it reads against this value, so a stream that begins with any
	/// other message ID is rejected before any field is read.
	/// </summary>
	public const int nMsgID = 76085018;
	public long nUserNo;
	public sbyte nMailType;

	public REQ_GetSentPresentFriends()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		// The total must equal the number of bytes Save writes, because the ID header is counted
		// only under the same condition that Save uses to write it.
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetLongLength(nUserNo);
		result += Serializer.GetSByteLength(nMailType);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// BinaryWriter.Write(int) emits four bytes, and HostToNetworkOrder makes them
			// big-endian whatever the byte order of the running machine.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The order of these calls is the wire order; Load must read the same fields in the same
		// sequence or every later value is misread.
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveSByte(stream, nMailType);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// This local hides the constant of the same name, which is why the comparison below
			// qualifies the constant with the class name.
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_GetSentPresentFriends.nMsgID)
			{
				// Thrown before any field is read, so the object's fields keep the values they had
				// before the call.
				throw new RENVIVIAException("REQ_GetSentPresentFriends.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
		nMailType = Serializer.LoadSByte(stream);
	}

	/// <summary>
	/// Sender and receiver must agree on this setting: if a message saved with the header is loaded
	/// with the flag set, the four ID bytes are read as the start of nUserNo and every later field
	/// shifts.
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
/// 내가 선물을 보낸 친구 목록 응답
/// </summary>
public sealed class RES_GetSentPresentFriends : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 177022570;
	/// <summary>
	/// Created at construction, so GetLength and Save can enumerate it without a null check; Load
	/// clears this same instance instead of replacing it.
	/// </summary>
	public List<string> lstFriendMidList = new List<string>();
	public sbyte nMailType;

	public RES_GetSentPresentFriends()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		// Four bytes for the element count that Save writes with BinaryWriter.Write(int); for two
		// names the body is 4 plus both string lengths plus the mail type byte.
		result += 4;
		foreach(string value in lstFriendMidList)
		{
			result += Serializer.GetStringLength(value, "utf-8");
		}
		result += Serializer.GetSByteLength(nMailType);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The count goes first so Load knows how many strings to read before it reaches the mail
		// type.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstFriendMidList.Count));
		foreach (string element in lstFriendMidList)
		{
			Serializer.SaveString(stream, element, "utf-8");
		}
		Serializer.SaveSByte(stream, nMailType);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_GetSentPresentFriends.nMsgID)
			{
				throw new RENVIVIAException("RES_GetSentPresentFriends.Load() - Invalid message identifier");
			}
		}
		// Clearing first stops a reused object from keeping entries from an earlier load.
		lstFriendMidList.Clear();
		// A count of zero or below leaves the list empty, because the loop body never runs.
		int nLengthOflstFriendMidList = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthOflstFriendMidList; ++i)
		{
			string element = Serializer.LoadString(stream, "utf-8");
			lstFriendMidList.Add(element);
		}
		// The mail type sits after all the strings, so it can be read only once every element has
		// been consumed.
		nMailType = Serializer.LoadSByte(stream);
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
/// 선물 메일 보내기
/// </summary>
public sealed class REQ_SendPresentMail : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 97349914;
	public long nUserNo;
	public int nFriendIndex;
	public string strFriendMid;
	public sbyte nMailType;
	/// <summary>
	/// Free-text body, sized and written as UTF-8 like the other strings, so its byte length
	/// depends on the characters and not only on the string's Length.
	/// </summary>
	public string strContents;
    public sbyte nExceedMoneyLimitType;

	public REQ_SendPresentMail()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetLongLength(nUserNo);
		result += Serializer.GetIntLength(nFriendIndex);
		result += Serializer.GetStringLength(strFriendMid, "utf-8");
		result += Serializer.GetSByteLength(nMailType);
		result += Serializer.GetStringLength(strContents, "utf-8");
        // String sizes vary with content, so the total has to be recomputed after any field
        // changes rather than reused from an earlier call.
        result += Serializer.GetSByteLength(nExceedMoneyLimitType);
        return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveInt(stream, nFriendIndex);
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		Serializer.SaveSByte(stream, nMailType);
		Serializer.SaveString(stream, strContents, "utf-8");
        // This trailing byte is the last field; Load reads it last as well, so both sides must
        // include it or the stream ends early on one side.
        Serializer.SaveSByte(stream, nExceedMoneyLimitType);
    }

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_SendPresentMail.nMsgID)
			{
				throw new RENVIVIAException("REQ_SendPresentMail.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
		nFriendIndex = Serializer.LoadInt(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		nMailType = Serializer.LoadSByte(stream);
		strContents = Serializer.LoadString(stream, "utf-8");
        nExceedMoneyLimitType = Serializer.LoadSByte(stream);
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
/// 선물 메일 보내기 결과
/// </summary>
public sealed class RES_SendPresentMail : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 254525066;
	public int nErrCode;			// ErrCode_SendPresentMail 
	/// <summary>
	/// Written and read as an unsigned int through the UInt helpers, so its GetLength, Save and
	/// Load calls must all use the UInt variants.
	/// </summary>
	public uint nFriendIndex;
	public string strFriendMid;
	public sbyte nMailType;
	public uint nRewardFriendsCoin;
	/// <summary>
	/// 선물보낸 이의 현재 코인
	/// </summary>
	public uint nFriendsCoin;
    public sbyte nExceedMoneyLimitType;

	public RES_SendPresentMail()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetIntLength(nErrCode);
		result += Serializer.GetUIntLength(nFriendIndex);
		result += Serializer.GetStringLength(strFriendMid, "utf-8");
		result += Serializer.GetSByteLength(nMailType);
		result += Serializer.GetUIntLength(nRewardFriendsCoin);
		result += Serializer.GetUIntLength(nFriendsCoin);
        result += Serializer.GetSByteLength(nExceedMoneyLimitType);
        return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// The error code goes first on the wire, ahead of every payload field.
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveUInt(stream, nFriendIndex);
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		Serializer.SaveSByte(stream, nMailType);
		// The reward amount comes before the sender's current coin total; the two are the same
		// type, so swapping them here without swapping them in Load would go unnoticed.
		Serializer.SaveUInt(stream, nRewardFriendsCoin);
		Serializer.SaveUInt(stream, nFriendsCoin);
        Serializer.SaveSByte(stream, nExceedMoneyLimitType);
    }

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_SendPresentMail.nMsgID)
			{
				throw new RENVIVIAException("RES_SendPresentMail.Load() - Invalid message identifier");
			}
		}
		nErrCode = Serializer.LoadInt(stream);
		nFriendIndex = Serializer.LoadUInt(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		nMailType = Serializer.LoadSByte(stream);
		nRewardFriendsCoin = Serializer.LoadUInt(stream);
		nFriendsCoin = Serializer.LoadUInt(stream);
        nExceedMoneyLimitType = Serializer.LoadSByte(stream);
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
/// 선물 메일 받기
/// </summary>
public sealed class REQ_V1_ReceivePresentInMailBox : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 249408634;
	public long nUserNo;
	/// <summary>
	/// The request sends both a mail index and a mail ID, read back in that same order: unsigned
	/// int, then long.
	/// </summary>
	public uint nMailIndex;
	public long nMailID;

	public REQ_V1_ReceivePresentInMailBox()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetLongLength(nUserNo);
		result += Serializer.GetUIntLength(nMailIndex);
		result += Serializer.GetLongLength(nMailID);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
		// Save sends the user number, index and ID in the same order that Load reads them back.
		Serializer.SaveUInt(stream, nMailIndex);
		Serializer.SaveLong(stream, nMailID);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V1_ReceivePresentInMailBox.nMsgID)
			{
				throw new RENVIVIAException("REQ_V1_ReceivePresentInMailBox.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
		nMailIndex = Serializer.LoadUInt(stream);
		nMailID = Serializer.LoadLong(stream);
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
/// 선물 받기 결과
/// </summary>
public sealed class RES_V1_ReceivePresentInMailBox : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 210040410;
	public int nErrCode;
	public long nMailID;
	public uint nMailIndex;
	public uint nNewMailCount;
	/// <summary>
	/// Created at construction and filled in place by Load; although it is declared early, it is
	/// serialized last, because wire order follows the Save and Load calls and not field
	/// declaration order.
	/// </summary>
	public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();
	public string strFriendMid;
	public int nMailType;
	public int nEventType;
	public int nEventSubType;
	/// <summary>
	/// Enum field carried on the wire as its int value.
	/// </summary>
	public CommonRewardType nRewardType;
	public int nRewardAmount;
    public sbyte nExceedMoneyLimitType;

	public RES_V1_ReceivePresentInMailBox()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetIntLength(nErrCode);
		result += Serializer.GetLongLength(nMailID);
		result += Serializer.GetUIntLength(nMailIndex);
		result += Serializer.GetUIntLength(nNewMailCount);
		result += Serializer.GetStringLength(strFriendMid, "utf-8");
		result += Serializer.GetIntLength(nMailType);
		result += Serializer.GetIntLength(nEventType);
		result += Serializer.GetIntLength(nEventSubType);
		// The enum is cast to int so it is sized the same way as the int fields around it.
		result += Serializer.GetIntLength((int)nRewardType);
		result += Serializer.GetIntLength(nRewardAmount);
        result += Serializer.GetSByteLength(nExceedMoneyLimitType);
		// The nested message's size comes from Serializer.GetMessageLength and must match what
		// SaveMessage writes for it.
		result += Serializer.GetMessageLength(oUserMoneyInfo);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveLong(stream, nMailID);
		Serializer.SaveUInt(stream, nMailIndex);
		Serializer.SaveUInt(stream, nNewMailCount);
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		Serializer.SaveInt(stream, nMailType);
		Serializer.SaveInt(stream, nEventType);
		Serializer.SaveInt(stream, nEventSubType);
		Serializer.SaveInt(stream, (int)nRewardType);
		Serializer.SaveInt(stream, nRewardAmount);
        Serializer.SaveSByte(stream, nExceedMoneyLimitType);
        // The nested money info follows the trailing signed byte; moving either call means moving
        // the matching lines in GetLength and Load.
        Serializer.SaveMessage(stream, oUserMoneyInfo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_V1_ReceivePresentInMailBox.nMsgID)
			{
				throw new RENVIVIAException("RES_V1_ReceivePresentInMailBox.Load() - Invalid message identifier");
			}
		}
		nErrCode = Serializer.LoadInt(stream);
		nMailID = Serializer.LoadLong(stream);
		nMailIndex = Serializer.LoadUInt(stream);
		nNewMailCount = Serializer.LoadUInt(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		nMailType = Serializer.LoadInt(stream);
		nEventType = Serializer.LoadInt(stream);
		nEventSubType = Serializer.LoadInt(stream);
		// Casting an int to an enum does not check that the value is a defined member, so an
		// unknown reward type loads without error.
		nRewardType = (CommonRewardType)Serializer.LoadInt(stream);
		nRewardAmount = Serializer.LoadInt(stream);
        nExceedMoneyLimitType = Serializer.LoadSByte(stream);
        // Fills the existing instance passed in rather than assigning a new object to the field.
        Serializer.LoadMessage(stream, oUserMoneyInfo);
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
/// Request carrying only a user number; its body is a single long after the optional ID header.
/// </summary>
public sealed class REQ_GetInvitedFriends : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 104259098;
	public long nUserNo;

	public REQ_GetInvitedFriends()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		// With the header included, the total is the ID length plus the long's length.
		result += Serializer.GetLongLength(nUserNo);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_GetInvitedFriends.nMsgID)
			{
				throw new RENVIVIAException("REQ_GetInvitedFriends.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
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

public sealed class RES_GetInvitedFriends : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 4244330;
	/// <summary>
	/// Created at construction, so an empty list is saved as a count of zero followed by no
	/// strings.
	/// </summary>
	public List<string> lstFriendMidList = new List<string>();
	/// <summary>
	/// CommonRewardType
	/// </summary>
	public uint nCommonRewardType;
	/// <summary>
	/// Written after the list and the reward type, as an unsigned int.
	/// </summary>
	public uint nRewardAmount;

	public RES_GetInvitedFriends()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		// Four bytes for the list count, added even when the list is empty.
		result += 4;
		foreach(string value in lstFriendMidList)
		{
			result += Serializer.GetStringLength(value, "utf-8");
		}
		// The reward type is kept as a raw uint here rather than as the CommonRewardType enum, so
		// it is sized with the UInt helper.
		result += Serializer.GetUIntLength(nCommonRewardType);
		result += Serializer.GetUIntLength(nRewardAmount);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(lstFriendMidList.Count));
		foreach (string element in lstFriendMidList)
		{
			Serializer.SaveString(stream, element, "utf-8");
		}
		Serializer.SaveUInt(stream, nCommonRewardType);
		Serializer.SaveUInt(stream, nRewardAmount);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_GetInvitedFriends.nMsgID)
			{
				throw new RENVIVIAException("RES_GetInvitedFriends.Load() - Invalid message identifier");
			}
		}
		lstFriendMidList.Clear();
		// A non-positive count leaves the list empty, and the two reward fields that follow are
		// then read right after the count.
		int nLengthOflstFriendMidList = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nLengthOflstFriendMidList; ++i)
		{
			string element = Serializer.LoadString(stream, "utf-8");
			lstFriendMidList.Add(element);
		}
		nCommonRewardType = Serializer.LoadUInt(stream);
		nRewardAmount = Serializer.LoadUInt(stream);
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
/// 친구초대 요청
/// </summary>
public sealed class REQ_InviteFriend : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 234377562;
	public long nUserNo;
	public string strFriendMid;
	/// <summary>
	/// Serialized after the string, so its position on the wire depends on the string's encoded
	/// length.
	/// </summary>
	public uint nFriendIndex;

	public REQ_InviteFriend()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetLongLength(nUserNo);
		result += Serializer.GetStringLength(strFriendMid, "utf-8");
		result += Serializer.GetUIntLength(nFriendIndex);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// Order is user number, friend string, then index; Load follows the same sequence.
		Serializer.SaveLong(stream, nUserNo);
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		Serializer.SaveUInt(stream, nFriendIndex);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_InviteFriend.nMsgID)
			{
				throw new RENVIVIAException("REQ_InviteFriend.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		nFriendIndex = Serializer.LoadUInt(stream);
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
/// 친구초대 요청 결과
/// </summary>
public sealed class RES_InviteFriend : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 36934154;
	public int nErrCode;
	public uint nFriendIndex;
	public string strFriendMid;
	public uint nRewardFriendsCoin;
	/// <summary>
	/// 메일에 포함된 스태미너
	/// </summary>
	public ushort nHeart;
	/// <summary>
	/// 초대한 이의 코인
	/// </summary>
	public uint nFriendsCoin;
    public sbyte nExceedMoneyLimitType;
    /// <summary>
    /// Created at construction and filled in place on Load; it is the last field on the wire.
    /// </summary>
    public USER_MONEYINFO oUserMoneyInfo = new USER_MONEYINFO();

	public RES_InviteFriend()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetIntLength(nErrCode);
		result += Serializer.GetUIntLength(nFriendIndex);
		result += Serializer.GetStringLength(strFriendMid, "utf-8");
		result += Serializer.GetUIntLength(nRewardFriendsCoin);
		// Sized with the UShort helper to match the SaveUShort call in Save.
		result += Serializer.GetUShortLength(nHeart);
		result += Serializer.GetUIntLength(nFriendsCoin);
        result += Serializer.GetSByteLength(nExceedMoneyLimitType);
        result += Serializer.GetMessageLength(oUserMoneyInfo);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveInt(stream, nErrCode);
		Serializer.SaveUInt(stream, nFriendIndex);
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		Serializer.SaveUInt(stream, nRewardFriendsCoin);
		Serializer.SaveUShort(stream, nHeart);
		Serializer.SaveUInt(stream, nFriendsCoin);
        Serializer.SaveSByte(stream, nExceedMoneyLimitType);
        // The nested money info is written after every scalar field, matching its position in
        // GetLength and Load.
        Serializer.SaveMessage(stream, oUserMoneyInfo);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_InviteFriend.nMsgID)
			{
				throw new RENVIVIAException("RES_InviteFriend.Load() - Invalid message identifier");
			}
		}
		nErrCode = Serializer.LoadInt(stream);
		nFriendIndex = Serializer.LoadUInt(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		nRewardFriendsCoin = Serializer.LoadUInt(stream);
		nHeart = Serializer.LoadUShort(stream);
		nFriendsCoin = Serializer.LoadUInt(stream);
        nExceedMoneyLimitType = Serializer.LoadSByte(stream);
        // Read last, into the existing instance, after all the scalar fields have been consumed.
        Serializer.LoadMessage(stream, oUserMoneyInfo);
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
/// Mail record with reward and text fields; it has its own ID and sub-message flag, so it can be
/// saved standalone with its header or inside another message without it.
/// </summary>
public sealed class MAILINFO : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 166059690;
	public long nMailID;
	/// <summary>
	/// The type and both event fields are signed ints, while the three reward fields that follow
	/// are unsigned.
	/// </summary>
	public int nMailType;
	public int nEventType;
	public int nEventSubType;
	public uint nRewardCoin;
	public uint nRewardType;
	public uint nRewardAmount;
	public string strFriendMid;
	public string strContents;

	public MAILINFO()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		// Summed in the same order as Save: long, three ints, three unsigned ints, then two
		// strings.
		result += Serializer.GetLongLength(nMailID);
		result += Serializer.GetIntLength(nMailType);
		result += Serializer.GetIntLength(nEventType);
		result += Serializer.GetIntLength(nEventSubType);
		result += Serializer.GetUIntLength(nRewardCoin);
		result += Serializer.GetUIntLength(nRewardType);
		result += Serializer.GetUIntLength(nRewardAmount);
		result += Serializer.GetStringLength(strFriendMid, "utf-8");
		// The two strings come last, so only these trailing sizes change with content; the
		// fixed-size fields before them always take the same space.
		result += Serializer.GetStringLength(strContents, "utf-8");
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nMailID);
		Serializer.SaveInt(stream, nMailType);
		Serializer.SaveInt(stream, nEventType);
		Serializer.SaveInt(stream, nEventSubType);
		Serializer.SaveUInt(stream, nRewardCoin);
		Serializer.SaveUInt(stream, nRewardType);
		Serializer.SaveUInt(stream, nRewardAmount);
		Serializer.SaveString(stream, strFriendMid, "utf-8");
		// The contents string is the final field, and Load reads it last.
		Serializer.SaveString(stream, strContents, "utf-8");
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != MAILINFO.nMsgID)
			{
				throw new RENVIVIAException("MAILINFO.Load() - Invalid message identifier");
			}
		}
		nMailID = Serializer.LoadLong(stream);
		nMailType = Serializer.LoadInt(stream);
		nEventType = Serializer.LoadInt(stream);
		nEventSubType = Serializer.LoadInt(stream);
		nRewardCoin = Serializer.LoadUInt(stream);
		nRewardType = Serializer.LoadUInt(stream);
		nRewardAmount = Serializer.LoadUInt(stream);
		strFriendMid = Serializer.LoadString(stream, "utf-8");
		// Read last, after the friend string, in the same order Save writes them.
		strContents = Serializer.LoadString(stream, "utf-8");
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
/// V130 우편리스트 요청
/// </summary>
public sealed class REQ_V130_MailList : IMessage
{
	private bool bSubMessageFlag;
	public const int nMsgID = 119457802;
	public long nUserNo;
	/// <summary>
	/// ePresentMailBoxType
	/// </summary>
	public byte nMailBoxType;

	public REQ_V130_MailList()
	{
		bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int result = 0;
		if (!bSubMessageFlag)
		{
			result += Serializer.GetIntLength(nMsgID);
		}
		result += Serializer.GetLongLength(nUserNo);
		// Counted with the Byte helper to match the SaveByte call in Save.
		result += Serializer.GetByteLength(nMailBoxType);
		return result;
	}

	public override void Save(BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		Serializer.SaveLong(stream, nUserNo);
		// Written after the user number; Load reads the two fields back in that order.
		Serializer.SaveByte(stream, nMailBoxType);
	}

	public override void Load(BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_V130_MailList.nMsgID)
			{
				throw new RENVIVIAException("REQ_V130_MailList.Load() - Invalid message identifier");
			}
		}
		nUserNo = Serializer.LoadLong(stream);
		// The last byte of the body; nothing follows it on the wire.
		nMailBoxType = Serializer.LoadByte(stream);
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
