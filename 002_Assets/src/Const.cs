/// <summary>
/// Defines request and response messages that turn a fixed set of fields into bytes and back, each
/// identified by a constant ID that leads the bytes unless the instance is marked as a sub-message.
/// Within a class, GetLength predicts the byte count, Save writes the ID and then the fields in a
/// fixed order, and Load checks the ID before reading the fields back in that same order, so the
/// three methods must always change together. The only per-instance state besides the payload is
/// the sub-message flag, and it must be set the same way on the writing and reading side before
/// Save or Load runs. The later inventory messages write their ID through the same Serializer call
/// used for fields and carry one field only when the error code is zero.
/// </summary>
public sealed class RES_V130_BuyHeartGoods : RENVIVIA.IMessage
{
	/// <summary>
	/// Every standalone instance starts with this ID. Load throws if the first int it reads
	/// differs, so the value must match the one the peer uses for this message.
	/// </summary>
	public const int nMsgID	= 250479050;

	/// <summary>
	/// When true, GetLength, Save and Load all skip the ID. A writer that sets it and a reader that
	/// does not would see the first field read as the ID, or the reverse.
	/// </summary>
	private bool bSubMessageFlag;
	public int resultCode;
	public int purchasedHeartGoodsId;
	public int heartExpireTime;
	public int heartCount;
	public int currentRuby;

	public RES_V130_BuyHeartGoods()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	/// <summary>
	/// Sums the ID length, only when this is not a sub-message, plus one int length per field. If
	/// GetIntLength gives 4, the total is 6 × 4 = 24 bytes standalone, or 20 with the flag set. A
	/// field added to Save must be added here too.
	/// </summary>
	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.resultCode);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.purchasedHeartGoodsId);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.heartExpireTime);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.heartCount);
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.currentRuby);
		return nLength;
	}

	/// <summary>
	/// Writes the ID with HostToNetworkOrder so it is converted to big-endian, then the five fields
	/// in declaration order. Load reads them in that order, so moving a line on one side only
	/// shifts every later value.
	/// </summary>
	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.purchasedHeartGoodsId);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.heartExpireTime);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.heartCount);
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.currentRuby);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			// NetworkToHostOrder reverses the conversion Save applied, so an ID written by Save
			// comes back as nMsgID here.
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_V130_BuyHeartGoods.nMsgID)) {
				// A mismatch means the bytes belong to another message or the reader is
				// misaligned. The throw happens before any field is assigned.
				throw new RENVIVIA.RENVIVIAException("RES_V130_BuyHeartGoods.Load() - Invalid message identifier");
			}
		}
		// Fields are assigned one at a time, so an exception from a later read leaves the earlier
		// fields already overwritten.
		this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.purchasedHeartGoodsId = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.heartExpireTime = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.heartCount = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.currentRuby = RENVIVIA.Translator.Serializer.LoadInt(stream);
	}

	/// <summary>
	/// Must be called before GetLength, Save or Load, because all three test the flag.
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
/// Request carrying a long and a string. This is the one layout here whose length depends on the
/// string content.
/// </summary>
public sealed class REQ_V140_PurchaseResult : RENVIVIA.IMessage
{
	public const int nMsgID	= 230627690;

	private bool bSubMessageFlag;
	/// <summary>
	/// Written with SaveLong, so GetLength uses GetLongLength for it rather than the int length.
	/// </summary>
	public long userNo;
	public string purchasedProductId;

	public REQ_V140_PurchaseResult()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += RENVIVIA.Translator.Serializer.GetLongLength(this.userNo);
		// The same "utf-8" name is passed to GetStringLength, SaveString and LoadString. All three
		// must name the same encoding, or the computed length and the bytes read back would not
		// match what was written.
		nLength += RENVIVIA.Translator.Serializer.GetStringLength(this.purchasedProductId, "utf-8");
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.userNo);
		RENVIVIA.Translator.Serializer.SaveString(stream, this.purchasedProductId, "utf-8");
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (REQ_V140_PurchaseResult.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("REQ_V140_PurchaseResult.Load() - Invalid message identifier");
			}
		}
		this.userNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.purchasedProductId = RENVIVIA.Translator.Serializer.LoadString(stream, "utf-8");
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
/// Response whose two counts are unsigned and go through the UInt variants of the length, save and
/// load calls.
/// </summary>
public sealed class RES_V140_PurchaseResult : RENVIVIA.IMessage
{
	public const int nMsgID	= 37801034;

	private bool bSubMessageFlag;
	public int nErrCode;
	/// <summary>
	/// For each field, the length, save and load calls must use the same variant. Mixing an Int
	/// call on one side with a UInt call on the other changes how the four bytes are interpreted.
	/// </summary>
	public uint purchasedCount;
	public uint currentRuby;

	public RES_V140_PurchaseResult()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrCode);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(this.purchasedCount);
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(this.currentRuby);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.nErrCode);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.purchasedCount);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.currentRuby);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_V140_PurchaseResult.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("RES_V140_PurchaseResult.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.purchasedCount = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.currentRuby = RENVIVIA.Translator.Serializer.LoadUInt(stream);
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
/// Request with no payload. Only its ID says what is being asked.
/// </summary>
public sealed class REQ_V210_BossSuggestion : RENVIVIA.IMessage
{
	public const int nMsgID	= 101717450;

	private bool bSubMessageFlag;

	public REQ_V210_BossSuggestion()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	/// <summary>
	/// With no fields, the length is just the ID, and zero as a sub-message. In that case Save
	/// writes nothing and Load reads nothing.
	/// </summary>
	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	/// <summary>
	/// Only validates the ID, so a standalone instance consumes exactly the four ID bytes.
	/// </summary>
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (REQ_V210_BossSuggestion.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("REQ_V210_BossSuggestion.Load() - Invalid message identifier");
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
}
/// <summary>
/// Response with an int result followed by one nested RUBYGOODS.
/// </summary>
public sealed class RES_V210_BossSuggestion : RENVIVIA.IMessage
{
	public const int nMsgID	= 150470346;

	private bool bSubMessageFlag;
	public int resultCode;
	/// <summary>
	/// Created up front because Load fills this existing object through LoadMessage instead of
	/// assigning a new one, so the object must already exist when Load runs.
	/// </summary>
	public RUBYGOODS rubyGoods	= new RUBYGOODS();

	public RES_V210_BossSuggestion()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.resultCode);
		// The nested goods contributes its own serialized length, so a change to the RUBYGOODS
		// fields also changes this total.
		nLength += RENVIVIA.Translator.Serializer.GetMessageLength(this.rubyGoods);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.rubyGoods);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_V210_BossSuggestion.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("RES_V210_BossSuggestion.Load() - Invalid message identifier");
			}
		}
		this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		// Reads into the existing object in place. A caller holding this reference sees the new
		// values after Load.
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.rubyGoods);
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
/// Request with no payload, shaped like REQ_V210_BossSuggestion. Only the ID differs.
/// </summary>
public sealed class REQ_V210_LuckyChainMail : RENVIVIA.IMessage
{
	public const int nMsgID	= 105821850;

	private bool bSubMessageFlag;

	public REQ_V210_LuckyChainMail()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	/// <summary>
	/// Zero when sent as a sub-message, otherwise only the ID length.
	/// </summary>
	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (REQ_V210_LuckyChainMail.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("REQ_V210_LuckyChainMail.Load() - Invalid message identifier");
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
}
/// <summary>
/// Same wire layout as RES_V210_BossSuggestion, an int result then one RUBYGOODS. Only the ID check
/// in Load tells the two apart.
/// </summary>
public sealed class RES_V210_LuckyChainMail : RENVIVIA.IMessage
{
	public const int nMsgID	= 203732730;

	private bool bSubMessageFlag;
	public int resultCode;
	public RUBYGOODS rubyGoods	= new RUBYGOODS();

	public RES_V210_LuckyChainMail()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.resultCode);
		// Adds the nested goods' own length on top of the result code.
		nLength += RENVIVIA.Translator.Serializer.GetMessageLength(this.rubyGoods);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.rubyGoods);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_V210_LuckyChainMail.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("RES_V210_LuckyChainMail.Load() - Invalid message identifier");
			}
		}
		this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.rubyGoods);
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
/// Request with no payload. It asks for the list returned by RES_V210_RubyGoodsList, told apart
/// only by its ID.
/// </summary>
public sealed class REQ_V210_RubyGoodsList : RENVIVIA.IMessage
{
	public const int nMsgID	= 167636426;

	private bool bSubMessageFlag;

	public REQ_V210_RubyGoodsList()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (REQ_V210_RubyGoodsList.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("REQ_V210_RubyGoodsList.Load() - Invalid message identifier");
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
}
/// <summary>
/// Response holding a count-prefixed list of goods, a boolean, and one more goods object that is
/// always present on the wire.
/// </summary>
public sealed class RES_V210_RubyGoodsList : RENVIVIA.IMessage
{
	public const int nMsgID	= 164811178;

	private bool bSubMessageFlag;
	/// <summary>
	/// Starts as an empty list, which serializes as only the four-byte count 0.
	/// </summary>
	public System.Collections.Generic.List<RUBYGOODS> rubyGoods	= new System.Collections.Generic.List<RUBYGOODS>();
	/// <summary>
	/// Written and read on every call regardless of its value. It does not control whether
	/// oneTimeChanceGoods is on the wire.
	/// </summary>
	public bool hasOneTimeChanceGoods;
	/// <summary>
	/// Always serialized, even when hasOneTimeChanceGoods is false, so the reader always consumes
	/// its bytes. Like rubyGoods in the other responses, it is filled in place by Load.
	/// </summary>
	public RUBYGOODS oneTimeChanceGoods	= new RUBYGOODS();

	public RES_V210_RubyGoodsList()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		// The count is written with stream.Write as a raw int, hence sizeof(int) = 4 rather than a
		// Serializer length call. For example, an empty list standalone adds 4 here, and three
		// goods add 4 plus each one's GetMessageLength.
		nLength += sizeof(int);	// for list size
		foreach (RUBYGOODS msg in (System.Collections.Generic.List<RUBYGOODS>)this.rubyGoods) {
			nLength += RENVIVIA.Translator.Serializer.GetMessageLength(msg);
		}
		nLength += RENVIVIA.Translator.Serializer.GetBooleanLength(this.hasOneTimeChanceGoods);
		// Counted unconditionally to match Save, which writes oneTimeChanceGoods whatever the
		// boolean says.
		nLength += RENVIVIA.Translator.Serializer.GetMessageLength(this.oneTimeChanceGoods);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.rubyGoods.Count));
		// Entries are written back to back with no separator. Load knows where the list ends only
		// from the count written just before them.
		foreach (RUBYGOODS msg in (System.Collections.Generic.List<RUBYGOODS>)this.rubyGoods) {
			RENVIVIA.Translator.Serializer.SaveMessage(stream, msg);
		}
		// The boolean comes after the list, so Load can reach it only after reading exactly Count
		// entries.
		RENVIVIA.Translator.Serializer.SaveBoolean(stream, this.hasOneTimeChanceGoods);
		RENVIVIA.Translator.Serializer.SaveMessage(stream, this.oneTimeChanceGoods);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_V210_RubyGoodsList.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("RES_V210_RubyGoodsList.Load() - Invalid message identifier");
			}
		}
		// Cleared first so that Load on a reused instance replaces the old entries instead of
		// appending to them.
		this.rubyGoods.Clear();
		// The count is read big-endian, mirroring Save. If it is zero or negative the loop does
		// not run, the list stays empty, and the next bytes are read as the boolean.
		int nSizeOfData	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < nSizeOfData; ++ i) {
			// A new RUBYGOODS is made for each entry, so no two list items share one object.
			RUBYGOODS msg	= new RUBYGOODS();
			RENVIVIA.Translator.Serializer.LoadMessage(stream, msg);
			this.rubyGoods.Add(msg);
		}
		this.hasOneTimeChanceGoods = RENVIVIA.Translator.Serializer.LoadBoolean(stream);
		// Read in place into the existing object, like the nested goods in the other responses.
		RENVIVIA.Translator.Serializer.LoadMessage(stream, this.oneTimeChanceGoods);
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
/// Response with no fields. Its meaning rests on the ID alone, and as a sub-message it takes zero
/// bytes.
/// </summary>
public sealed class RES_LuckyChainMailReceived : RENVIVIA.IMessage
{
	public const int nMsgID	= 237192010;

	private bool bSubMessageFlag;

	public RES_LuckyChainMailReceived()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
	}

	/// <summary>
	/// Consumes only the ID, and nothing at all when the flag is set.
	/// </summary>
	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_LuckyChainMailReceived.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("RES_LuckyChainMailReceived.Load() - Invalid message identifier");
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
}
/// <summary>
/// Request carrying one unsigned goods id.
/// </summary>
public sealed class REQ_V250_BuyGoods : RENVIVIA.IMessage
{
	public const int nMsgID	= 226822010;

	private bool bSubMessageFlag;
	public uint goodsId;

	public REQ_V250_BuyGoods()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		// Standalone, this is the ID length plus the uint length. With four bytes each, that is 8.
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(this.goodsId);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.goodsId);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (REQ_V250_BuyGoods.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("REQ_V250_BuyGoods.Load() - Invalid message identifier");
			}
		}
		// Read with LoadUInt to match SaveUInt in Save.
		this.goodsId = RENVIVIA.Translator.Serializer.LoadUInt(stream);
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
/// Response carrying only an int result code after the ID.
/// </summary>
public sealed class RES_V250_BuyGoods : RENVIVIA.IMessage
{
	public const int nMsgID	= 48528618;

	private bool bSubMessageFlag;
	public int resultCode;

	public RES_V250_BuyGoods()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		// The only payload is the result code, so a sub-message instance is just that int.
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.resultCode);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_V250_BuyGoods.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("RES_V250_BuyGoods.Load() - Invalid message identifier");
			}
		}
		this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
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
/// Same layout as REQ_V250_BuyGoods, a single uint goodsId. Only the ID differs.
/// </summary>
public sealed class REQ_V250_BuyChristmasPackage : RENVIVIA.IMessage
{
	public const int nMsgID	= 92038298;

	private bool bSubMessageFlag;
	public uint goodsId;

	public REQ_V250_BuyChristmasPackage()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += RENVIVIA.Translator.Serializer.GetUIntLength(this.goodsId);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.goodsId);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (REQ_V250_BuyChristmasPackage.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("REQ_V250_BuyChristmasPackage.Load() - Invalid message identifier");
			}
		}
		// Must stay a UInt read to match the SaveUInt in Save.
		this.goodsId = RENVIVIA.Translator.Serializer.LoadUInt(stream);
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
/// Same layout as RES_V250_BuyGoods, a single int result code. Only the ID differs.
/// </summary>
public sealed class RES_V250_BuyChristmasPackage : RENVIVIA.IMessage
{
	public const int nMsgID	= 155808826;

	private bool bSubMessageFlag;
	public int resultCode;

	public RES_V250_BuyChristmasPackage()
	{
		bSubMessageFlag	= false;
	}

	public override int GetID()
	{
		return nMsgID;
	}

	public override int GetLength()
	{
		int nLength	= 0;
		if (!bSubMessageFlag) {
			nLength += RENVIVIA.Translator.Serializer.GetIntLength(nMsgID);
		}
		nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.resultCode);
		return nLength;
	}

	public override void Save(System.IO.BinaryWriter stream)
	{
		if (!bSubMessageFlag) {
			//	message ID
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(nMsgID));
		}
		// save data members
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.resultCode);
	}

	public override void Load(System.IO.BinaryReader stream)
	{
		if (!bSubMessageFlag) {
			int nRecvMsgID	= System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (nRecvMsgID != (RES_V250_BuyChristmasPackage.nMsgID)) {
				throw new RENVIVIA.RENVIVIAException("RES_V250_BuyChristmasPackage.Load() - Invalid message identifier");
			}
		}
		// The result code is the only field read after the ID check.
		this.resultCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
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
/// Unlike the classes above, this one writes and reads its ID through Serializer.SaveInt and
/// LoadInt rather than IPAddress byte-order conversion. Save and Load here stay consistent with
/// each other.
/// </summary>
public class REQ_UseInven : RENVIVIA.IMessage
{
    public const int nMsgID = 8009946;

    private bool bSubMessageFlag;
    /// <summary>
    /// Travels as a short. GetLength and Save cast it to short, and Load casts the short back to
    /// CommonRewardType.
    /// </summary>
    public CommonRewardType rewardID;
    public int num;

    public REQ_UseInven()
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
        // If a short counts 2 and an int 4, a standalone instance totals 4 + 2 + 4 = 10 bytes, or
        // 6 as a sub-message.
        nLength += RENVIVIA.Translator.Serializer.GetShortLength((short)this.rewardID);

        nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.num);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter SaveStream)
    {
        if (!bSubMessageFlag)
        {
            // The ID goes through the same Serializer call as the int fields, and Load reads it
            // back with LoadInt.
            RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nMsgID);
        }
        RENVIVIA.Translator.Serializer.SaveShort(SaveStream, (short)this.rewardID);

        RENVIVIA.Translator.Serializer.SaveInt(SaveStream, this.num);
    }

    public override void Load(System.IO.BinaryReader LoadStream)
    {
        if (!bSubMessageFlag)
        {
            // Read with LoadInt to mirror the SaveInt used for the ID in Save. Any value other
            // than nMsgID throws before the fields are touched.
            int nRecvMsgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
            if (nRecvMsgID != REQ_UseInven.nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("REQ_UseInven.Load() - Invalid message identifier");
            }
        }
        // A C# enum cast does not validate, so any short read here becomes a CommonRewardType,
        // even one that names no member.
        this.rewardID = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadShort(LoadStream);

        this.num = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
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
/// Response whose second field exists on the wire only when the error code is zero.
/// </summary>
public class RES_UseInven : RENVIVIA.IMessage
{
    public const int nMsgID = 230501018;

    private bool bSubMessageFlag;
    public int nErrCode;
    /// <summary>
    /// A plain short here, while RES_UseGameInven holds the same kind of value as CommonRewardType.
    /// Both are written as a short.
    /// </summary>
    public short usedRewardId;

    public RES_UseInven()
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
        nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrCode);
        // usedRewardId counts only when nErrCode is 0. If an int is 4 and a short 2, success
        // totals 4 + 4 + 2 = 10 bytes and any error totals 8.
        if (this.nErrCode == 0)
            nLength += RENVIVIA.Translator.Serializer.GetShortLength(this.usedRewardId);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter SaveStream)
    {
        if (!bSubMessageFlag)
        {
            RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nMsgID);
        }
        RENVIVIA.Translator.Serializer.SaveInt(SaveStream, this.nErrCode);
        // Uses the same condition as GetLength and Load. If any of the three stops testing it, the
        // length and the read position no longer match the bytes.
        if (this.nErrCode == 0)
            RENVIVIA.Translator.Serializer.SaveShort(SaveStream, this.usedRewardId);
    }

    public override void Load(System.IO.BinaryReader LoadStream)
    {
        if (!bSubMessageFlag)
        {
            int nRecvMsgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
            if (nRecvMsgID != RES_UseInven.nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_UseInven.Load() - Invalid message identifier");
            }
        }
        this.nErrCode = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
        // On a nonzero error code, nothing more is read and usedRewardId keeps whatever value it
        // held before Load.
        if (this.nErrCode == 0)
            this.usedRewardId = RENVIVIA.Translator.Serializer.LoadShort(LoadStream);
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
/// Same fields as REQ_UseInven with a short levelId appended last.
/// </summary>
public class REQ_UseGameInven : RENVIVIA.IMessage
{
    public const int nMsgID = 257464138;

    private bool bSubMessageFlag;
    public CommonRewardType rewardID;
    public int num;


    /// <summary>
    /// Written and read after num in all three methods. The order rewardID, num, levelId must be
    /// the same on both ends.
    /// </summary>
    public short   levelId;
    public REQ_UseGameInven()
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
        nLength += RENVIVIA.Translator.Serializer.GetShortLength((short)this.rewardID);

        nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.num);
        // With a 2-byte short and a 4-byte int, a standalone instance totals 4 + 2 + 4 + 2 = 12
        // bytes.
        nLength += RENVIVIA.Translator.Serializer.GetShortLength(this.levelId);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter SaveStream)
    {
        if (!bSubMessageFlag)
        {
            RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nMsgID);
        }
        RENVIVIA.Translator.Serializer.SaveShort(SaveStream, (short)this.rewardID);

        RENVIVIA.Translator.Serializer.SaveInt(SaveStream, this.num);
        RENVIVIA.Translator.Serializer.SaveShort(SaveStream, this.levelId);
    }

    public override void Load(System.IO.BinaryReader LoadStream)
    {
        if (!bSubMessageFlag)
        {
            int nRecvMsgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
            if (nRecvMsgID != REQ_UseGameInven.nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("REQ_UseGameInven.Load() - Invalid message identifier");
            }
        }
        this.rewardID = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadShort(LoadStream);

        this.num = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
        // Read last, after num, matching the order in Save.
        this.levelId = RENVIVIA.Translator.Serializer.LoadShort(LoadStream);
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
/// Same conditional layout as RES_UseInven, but the reward is held as CommonRewardType and cast
/// through short.
/// </summary>
public class RES_UseGameInven : RENVIVIA.IMessage
{
    public const int nMsgID = 79983066;

    private bool bSubMessageFlag;
    public int nErrCode;
    public CommonRewardType usedRewardId;

    public RES_UseGameInven()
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
        nLength += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrCode);
        // The reward counts only on success, where nErrCode is 0. This mirrors Save and Load,
        // which test the same value.
        if (this.nErrCode == 0)
            nLength += RENVIVIA.Translator.Serializer.GetShortLength((short)this.usedRewardId);
        return nLength;
    }

    public override void Save(System.IO.BinaryWriter SaveStream)
    {
        if (!bSubMessageFlag)
        {
            RENVIVIA.Translator.Serializer.SaveInt(SaveStream, nMsgID);
        }
        RENVIVIA.Translator.Serializer.SaveInt(SaveStream, this.nErrCode);
        // Cast to short for the wire. Load casts it back with the same condition.
        if (this.nErrCode == 0)
            RENVIVIA.Translator.Serializer.SaveShort(SaveStream, (short)this.usedRewardId);
    }

    public override void Load(System.IO.BinaryReader LoadStream)
    {
        if (!bSubMessageFlag)
        {
            int nRecvMsgID = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
            if (nRecvMsgID != RES_UseGameInven.nMsgID)
            {
                throw new RENVIVIA.RENVIVIAException("RES_UseGameInven.Load() - Invalid message identifier");
            }
        }
        this.nErrCode = RENVIVIA.Translator.Serializer.LoadInt(LoadStream);
        // When nErrCode is nonzero, usedRewardId is not assigned and keeps its previous value. On
        // success, the cast accepts any short without checking it against the enum's members.
        if (this.nErrCode == 0)
            this.usedRewardId = (CommonRewardType)RENVIVIA.Translator.Serializer.LoadShort(LoadStream);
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
