/*
 * Defines request and response messages for a binary protocol, each filling the same IMessage
 * contract: report its ID, compute its encoded size, write its public fields to a BinaryWriter and
 * read them back from a BinaryReader. Unless the sub-message flag is set, each encoding starts
 * with the class's 32-bit ID in network byte order, and Load rejects a stream whose leading ID
 * differs. The fields follow in one fixed order that GetLength, Save and Load must share, so
 * adding or moving a field means changing all three together. Reward lists travel as a one-byte
 * count followed by that many Reward entries.
 */
using RENVIVIA;
using System;
/// <summary>
/// Request carrying only the user number. Its wire form is the 4-byte ID header, left out for a
/// sub-message, then userNo through SaveLong.
/// </summary>
public sealed class REQ_GetFirstPaymentReward: RENVIVIA.IMessage 
{
	/// <summary>
	/// Written first on the wire and compared in Load. It must differ from every other message's
	/// ID, or Load could accept bytes meant for another type.
	/// </summary>
	public const int nMsgID = 10030;

	/// <summary>
	/// When true, the ID header is left out of GetLength, Save and Load alike, so only the body is
	/// handled. Writer and reader must set it the same way, or the reader takes the first four body
	/// bytes as an ID.
	/// </summary>
	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_GetFirstPaymentReward ()
	{
		// A new message therefore includes the ID header until SetSubMessageFlag(true) is called.
		bSubMessageFlag = false;
	}

	/// <summary>
	/// Returns the same constant that Save writes as the header, so a caller can route on it
	/// without encoding the message.
	/// </summary>
	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		// Sizes are added in the order Save writes the parts, so the total tracks the bytes one
		// Save call produces.
		int nLength = 0;

		if (!bSubMessageFlag)
		{
			// The header is counted with the helper used for an int, matching the single Int32
			// that Save writes for the ID.
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			// HostToNetworkOrder swaps the bytes on a little-endian host, and BinaryWriter writes
			// little-endian, so the ID leaves most-significant byte first.
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			// This local shadows the constant, which is why the comparison below names the
			// constant through the class.
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_GetFirstPaymentReward.nMsgID)
			{
				// The four ID bytes have already been consumed when this throws, but no field has
				// been assigned, so the instance keeps its earlier values.
				throw new RENVIVIAException("REQ_GetFirstPaymentReward.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
	}

	/// <summary>
	/// Call this before GetLength, Save or Load, since the flag is read only inside those three
	/// methods.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	
	public override bool GetSubMessageFlag()
	{
		return bSubMessageFlag;
	}

};

/// <summary>
/// Response with two flags and a reward list. The body is isGet, canGet, a one-byte count, then
/// each Reward encoded as a nested message.
/// </summary>
public sealed class RES_FirstPaymentRewardInfo: RENVIVIA.IMessage 
{
	public const int nMsgID = 10021;

	private bool bSubMessageFlag;
	public Boolean isGet;
	public Boolean canGet;
	/// <summary>
	/// Sent as the list count but stored apart from rewardInfo. The caller must set it to
	/// rewardInfo.Count before Save, because Save writes every list entry while the reader takes
	/// exactly rewardCount entries. As a byte it holds at most 255.
	/// </summary>
	public byte rewardCount;
	/// <summary>
	/// Created with the object, so Load can append without a null check. Saving an empty list
	/// writes only the count.
	/// </summary>
	public System.Collections.Generic.List<Reward> rewardInfo = new System.Collections.Generic.List<Reward>();

	// Constructor
	public RES_FirstPaymentRewardInfo ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isGet);
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(canGet);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(rewardCount);
		// Sums the entries actually in the list, not rewardCount, matching what Save writes. With
		// the header included, the total is one int length, two boolean lengths, one byte length
		// and each Reward's message length.
		for (int i0 = 0; i0 < rewardInfo.Count; i0++)
		{
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(rewardInfo[i0]);
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveBoolean ( stream, isGet);
		RENVIVIA.Translator.Serializer.SaveBoolean ( stream, canGet);
		RENVIVIA.Translator.Serializer.SaveByte ( stream, rewardCount);
		// Each Reward is handed over as an IMessage so SaveMessage does its encoding. List order
		// is wire order.
		foreach(IMessage item0 in rewardInfo)
		{
			RENVIVIA.Translator.Serializer.SaveMessage ( stream, item0);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_FirstPaymentRewardInfo.nMsgID)
			{
				throw new RENVIVIAException("RES_FirstPaymentRewardInfo.Load() - Invalid message identifier");
			}
		}

		isGet = RENVIVIA.Translator.Serializer.LoadBoolean ( stream);
		canGet = RENVIVIA.Translator.Serializer.LoadBoolean ( stream);
		// The count read here drives the loop. A count of 0 reads no entries and leaves the list
		// as it was.
		rewardCount = RENVIVIA.Translator.Serializer.LoadByte ( stream);
		for(int i0 = 0; i0 < rewardCount; i0++)
		{
			Reward item0 = new Reward();
			RENVIVIA.Translator.Serializer.LoadMessage ( stream, item0);
			// Entries are appended, not replaced, so loading twice into one instance keeps the
			// rewards from both reads. Use a fresh instance for each Load.
			rewardInfo.Add(item0);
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

/// <summary>
/// Request with only userNo and the same layout as REQ_GetFirstPaymentReward. Its different ID
/// makes each Load accept only its own type.
/// </summary>
public sealed class REQ_FirstPaymentRewardInfo: RENVIVIA.IMessage 
{
	public const int nMsgID = 10020;

	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_FirstPaymentRewardInfo ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_FirstPaymentRewardInfo.nMsgID)
			{
				throw new RENVIVIAException("REQ_FirstPaymentRewardInfo.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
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

/// <summary>
/// Request with only userNo and ID 11310, next to RES_OneYuanBuyInfo's 11311.
/// </summary>
public sealed class REQ_OneYuanBuyInfo: RENVIVIA.IMessage 
{
	public const int nMsgID = 11310;

	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_OneYuanBuyInfo ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_OneYuanBuyInfo.nMsgID)
			{
				throw new RENVIVIAException("REQ_OneYuanBuyInfo.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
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

/// <summary>
/// Response with a receive flag and a reward list. Save encodes each Reward through SaveMessage,
/// while Load decodes each one inline as two ints.
/// </summary>
public sealed class RES_OneYuanBuyInfo: RENVIVIA.IMessage 
{
	public const int nMsgID = 11311;

	private bool bSubMessageFlag;
	public Boolean isReceive;
	/// <summary>
	/// The count rules of RES_FirstPaymentRewardInfo.rewardCount apply here as well, at most 255
	/// and to be kept equal to rewardInfo.Count before Save.
	/// </summary>
	public byte rewardCount;
	public System.Collections.Generic.List<Reward> rewardInfo = new System.Collections.Generic.List<Reward>();

	// Constructor
	public RES_OneYuanBuyInfo ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isReceive);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(rewardCount);
		for (int i0 = 0; i0 < rewardInfo.Count; i0++)
		{
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(rewardInfo[i0]);
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveBoolean ( stream, isReceive);
		RENVIVIA.Translator.Serializer.SaveByte ( stream, rewardCount);
		foreach(IMessage item0 in rewardInfo)
		{
			RENVIVIA.Translator.Serializer.SaveMessage ( stream, item0);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_OneYuanBuyInfo.nMsgID)
			{
				throw new RENVIVIAException("RES_OneYuanBuyInfo.Load() - Invalid message identifier");
			}
		}

		isReceive = RENVIVIA.Translator.Serializer.LoadBoolean ( stream);
		rewardCount = RENVIVIA.Translator.Serializer.LoadByte ( stream);
		// Each entry is read as two ints in this order: the reward type, then the amount. The
		// amount is cast from int to uint, so in an unchecked context a value read as -1 becomes
		// 4294967295.
		for(int i0 = 0; i0 < rewardCount; i0++)
		{
			Reward item0 = new Reward();
			// Any int is accepted for the enum, including values that name no CommonRewardType
			// member.
			item0.rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadInt ( stream);
			item0.rewardAmount = (uint)RENVIVIA.Translator.Serializer.LoadInt ( stream);
			rewardInfo.Add(item0);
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

/// <summary>
/// Response whose reward section is read from the stream only when error is 0.
/// </summary>
public sealed class RES_GetNoviceReward: RENVIVIA.IMessage 
{
	public const int nMsgID = 10011;

	private bool bSubMessageFlag;
	/// <summary>
	/// Read first by Load, and its value decides whether the count and rewards follow.
	/// </summary>
	public Int32 error;
	public byte rewardCount;
	public System.Collections.Generic.List<Reward> rewardInfo = new System.Collections.Generic.List<Reward>();

	// Constructor
	public RES_GetNoviceReward ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		// The error field and the reward section are both counted whatever error holds, in step
		// with Save.
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(error);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(rewardCount);
		for (int i0 = 0; i0 < rewardInfo.Count; i0++)
		{
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(rewardInfo[i0]);
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveInt ( stream, error);
		RENVIVIA.Translator.Serializer.SaveByte ( stream, rewardCount);
		foreach(IMessage item0 in rewardInfo)
		{
			RENVIVIA.Translator.Serializer.SaveMessage ( stream, item0);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_GetNoviceReward.nMsgID)
			{
				throw new RENVIVIAException("RES_GetNoviceReward.Load() - Invalid message identifier");
			}
		}

		error = RENVIVIA.Translator.Serializer.LoadInt ( stream);
		// With a nonzero error Load stops after the error field, so rewardCount and rewardInfo
		// keep whatever they held before the call. Save and GetLength always include the count and
		// the list.
		if ( (error == 0) )
		{
			rewardCount = RENVIVIA.Translator.Serializer.LoadByte ( stream);
			for(int i0 = 0; i0 < rewardCount; i0++)
			{
				Reward item0 = new Reward();
				RENVIVIA.Translator.Serializer.LoadMessage ( stream, item0);
				rewardInfo.Add(item0);
			}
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

/// <summary>
/// Request with only userNo and ID 10010.
/// </summary>
public sealed class REQ_GetNoviceReward: RENVIVIA.IMessage 
{
	public const int nMsgID = 10010;

	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_GetNoviceReward ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_GetNoviceReward.nMsgID)
			{
				throw new RENVIVIAException("REQ_GetNoviceReward.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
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

/// <summary>
/// Response with one flag and a reward list, encoded as isGet, the count, then each Reward as a
/// nested message. The count rules of RES_FirstPaymentRewardInfo apply here too.
/// </summary>
public sealed class RES_NoviceRewardInfo: RENVIVIA.IMessage 
{
	public const int nMsgID = 10001;

	private bool bSubMessageFlag;
	public Boolean isGet;
	public byte rewardCount;
	public System.Collections.Generic.List<Reward> rewardInfo = new System.Collections.Generic.List<Reward>();

	// Constructor
	public RES_NoviceRewardInfo ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isGet);
		nLength += RENVIVIA.Translator.Serializer.GetByteLength(rewardCount);
		for (int i0 = 0; i0 < rewardInfo.Count; i0++)
		{
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(rewardInfo[i0]);
		}

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveBoolean ( stream, isGet);
		RENVIVIA.Translator.Serializer.SaveByte ( stream, rewardCount);
		foreach(IMessage item0 in rewardInfo)
		{
			RENVIVIA.Translator.Serializer.SaveMessage ( stream, item0);
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_NoviceRewardInfo.nMsgID)
			{
				throw new RENVIVIAException("RES_NoviceRewardInfo.Load() - Invalid message identifier");
			}
		}

		isGet = RENVIVIA.Translator.Serializer.LoadBoolean ( stream);
		rewardCount = RENVIVIA.Translator.Serializer.LoadByte ( stream);
		for(int i0 = 0; i0 < rewardCount; i0++)
		{
			Reward item0 = new Reward();
			RENVIVIA.Translator.Serializer.LoadMessage ( stream, item0);
			// The same appending applies, so a reused instance accumulates rewards across Load
			// calls.
			rewardInfo.Add(item0);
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

/// <summary>
/// Request with only userNo and ID 10000.
/// </summary>
public sealed class REQ_NoviceRewardInfo: RENVIVIA.IMessage 
{
	public const int nMsgID = 10000;

	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_NoviceRewardInfo ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_NoviceRewardInfo.nMsgID)
			{
				throw new RENVIVIAException("REQ_NoviceRewardInfo.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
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

/// <summary>
/// Response carrying a review event ID and a reward given as two signed ints.
/// </summary>
public sealed class RES_RequestStoreReview: RENVIVIA.IMessage 
{
	public const int nMsgID = 167425306;

	private bool bSubMessageFlag;
	public String reviewEventId;
	public Int32 rewardType;
	public Int32 amount;

	// Constructor
	public RES_RequestStoreReview ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		// The string's size depends on its encoding, so the same "utf-8" name must be passed here,
		// in Save and in Load. A non-ASCII character takes more bytes than characters, so "é" is
		// one char but two UTF-8 bytes.
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(reviewEventId, "utf-8");
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(rewardType);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(amount);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveString ( stream, reviewEventId, "utf-8");
		RENVIVIA.Translator.Serializer.SaveInt ( stream, rewardType);
		RENVIVIA.Translator.Serializer.SaveInt ( stream, amount);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_RequestStoreReview.nMsgID)
			{
				throw new RENVIVIAException("RES_RequestStoreReview.Load() - Invalid message identifier");
			}
		}

		// Read in the order written: the string first, then rewardType, then amount.
		reviewEventId = RENVIVIA.Translator.Serializer.LoadString ( stream, "utf-8");
		rewardType = RENVIVIA.Translator.Serializer.LoadInt ( stream);
		amount = RENVIVIA.Translator.Serializer.LoadInt ( stream);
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

/// <summary>
/// Request that sends the user number, the review event ID and whether the review was declined.
/// </summary>
public sealed class REQ_StoreReviewFinishReward: RENVIVIA.IMessage 
{
	public const int nMsgID = 108826346;

	private bool bSubMessageFlag;
	public long userNo;
	public String reviewEventId;
	public Boolean isReviewDecline;

	// Constructor
	public REQ_StoreReviewFinishReward ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);
		// Counted between the long and the boolean, matching the position Save gives the string.
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(reviewEventId, "utf-8");
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(isReviewDecline);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
		RENVIVIA.Translator.Serializer.SaveString ( stream, reviewEventId, "utf-8");
		// Written last, after the string, so its offset in the stream shifts with the string's
		// encoded length.
		RENVIVIA.Translator.Serializer.SaveBoolean ( stream, isReviewDecline);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_StoreReviewFinishReward.nMsgID)
			{
				throw new RENVIVIAException("REQ_StoreReviewFinishReward.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
		reviewEventId = RENVIVIA.Translator.Serializer.LoadString ( stream, "utf-8");
		isReviewDecline = RENVIVIA.Translator.Serializer.LoadBoolean ( stream);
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

/// <summary>
/// Response whose three fields are all unsigned 32-bit values, sized, written and read through the
/// UInt helpers.
/// </summary>
public sealed class RES_StoreReviewFinishReward: RENVIVIA.IMessage 
{
	public const int nMsgID = 210965354;

	private bool bSubMessageFlag;
	public UInt32 resultCode;
	public UInt32 rewardType;
	public UInt32 amount;

	// Constructor
	public RES_StoreReviewFinishReward ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(resultCode);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(rewardType);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(amount);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveUInt ( stream, resultCode);
		RENVIVIA.Translator.Serializer.SaveUInt ( stream, rewardType);
		RENVIVIA.Translator.Serializer.SaveUInt ( stream, amount);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_StoreReviewFinishReward.nMsgID)
			{
				throw new RENVIVIAException("RES_StoreReviewFinishReward.Load() - Invalid message identifier");
			}
		}

		// Read in the order Save writes them: resultCode, rewardType, amount.
		resultCode = RENVIVIA.Translator.Serializer.LoadUInt ( stream);
		rewardType = RENVIVIA.Translator.Serializer.LoadUInt ( stream);
		amount = RENVIVIA.Translator.Serializer.LoadUInt ( stream);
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

/// <summary>
/// Request with only userNo.
/// </summary>
public sealed class REQ_HeartConsumeAchievement: RENVIVIA.IMessage 
{
	public const int nMsgID = 146490730;

	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_HeartConsumeAchievement ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_HeartConsumeAchievement.nMsgID)
			{
				throw new RENVIVIAException("REQ_HeartConsumeAchievement.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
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

/// <summary>
/// Response with only a signed result code.
/// </summary>
public sealed class RES_HeartconsumeAchievement: RENVIVIA.IMessage 
{
	public const int nMsgID = 143077018;

	private bool bSubMessageFlag;
	public Int32 resultCode;

	// Constructor
	public RES_HeartconsumeAchievement ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetIntLength(resultCode);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveInt ( stream, resultCode);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_HeartconsumeAchievement.nMsgID)
			{
				throw new RENVIVIAException("RES_HeartconsumeAchievement.Load() - Invalid message identifier");
			}
		}

		// The single body field is read with LoadInt, matching the SaveInt in Save.
		resultCode = RENVIVIA.Translator.Serializer.LoadInt ( stream);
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

/// <summary>
/// Request with only userNo.
/// </summary>
public sealed class REQ_GameDataSync: RENVIVIA.IMessage 
{
	public const int nMsgID = 224382026;

	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_GameDataSync ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_GameDataSync.nMsgID)
			{
				throw new RENVIVIAException("REQ_GameDataSync.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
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

/// <summary>
/// Request with only userNo.
/// </summary>
public sealed class REQ_LineFriendsRelationReward: RENVIVIA.IMessage 
{
	public const int nMsgID = 253187402;

	private bool bSubMessageFlag;
	public long userNo;

	// Constructor
	public REQ_LineFriendsRelationReward ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetLongLength(userNo);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveLong ( stream, userNo);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != REQ_LineFriendsRelationReward.nMsgID)
			{
				throw new RENVIVIAException("REQ_LineFriendsRelationReward.Load() - Invalid message identifier");
			}
		}

		userNo = RENVIVIA.Translator.Serializer.LoadLong ( stream);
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

/// <summary>
/// Response with an unsigned error code, a reward type held as CommonRewardType, and an unsigned
/// amount.
/// </summary>
public sealed class RES_LineFriendsRelationReward: RENVIVIA.IMessage 
{
	public const int nMsgID = 229312522;

	private bool bSubMessageFlag;
	public UInt32 nErrCode;
	public CommonRewardType rewardType;
	public UInt32 amount;

	// Constructor
	public RES_LineFriendsRelationReward ()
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
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}

		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(nErrCode);
		// The enum is cast to UInt32 so its size is counted with the same helper that Save uses
		// for it, keeping the two in step.
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength((UInt32)rewardType);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(amount);

		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag)
		{
			stream.Write ( System.Net.IPAddress.HostToNetworkOrder(nMsgID) );
		}

		RENVIVIA.Translator.Serializer.SaveUInt ( stream, nErrCode);
		// The cast keeps the enum's numeric value, so the wire carries a plain unsigned int
		// whatever member is set.
		RENVIVIA.Translator.Serializer.SaveUInt ( stream, (UInt32)rewardType);
		RENVIVIA.Translator.Serializer.SaveUInt ( stream, amount);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag)
		{
			int nMsgID = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nMsgID != RES_LineFriendsRelationReward.nMsgID)
			{
				throw new RENVIVIAException("RES_LineFriendsRelationReward.Load() - Invalid message identifier");
			}
		}

		nErrCode = RENVIVIA.Translator.Serializer.LoadUInt ( stream);
		// The unsigned value is cast straight to CommonRewardType, so a value that names no member
		// is kept as it is, not rejected.
		rewardType = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadUInt ( stream);
		amount = RENVIVIA.Translator.Serializer.LoadUInt ( stream);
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
