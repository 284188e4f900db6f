/*
 * Defines fixed-layout binary messages for purchase reservation, purchase results, coin balance,
 * heart goods lists and buying heart goods. Each is a sealed IMessage subclass with its own
 * numeric identifier. Every class keeps one contract: GetLength sums the byte sizes of its fields,
 * Save writes those fields to a BinaryWriter, and Load reads them back from a BinaryReader in the
 * same order, so all three must be edited together. Unless SetSubMessageFlag(true) has been
 * called, Save writes a 4-byte big-endian identifier before the fields and Load checks it.
 * Messages holding lists write a big-endian element count and then each element through
 * Serializer, and Load rebuilds the list from that count.
 */
using System;
using System.IO;
using RENVIVIA;
using RENVIVIA.Translator;


/// <summary>
/// Request laid out as the optional identifier, then userNo as a long, then seven UTF-8 strings in
/// declaration order from productId to remoteip. Inserting or reordering a field shifts every later
/// byte, so whatever decodes this identifier on the other side must change with it.
/// </summary>
public sealed class REQ_PurchaseReserve : IMessage
{
	public const int nMsgID = 129747322;
	/// <summary>
	/// When true, GetLength, Save and Load all leave out the identifier and only the fields remain.
	/// Both ends must agree on the flag, or Load reads the first field's bytes as the identifier
	/// and throws.
	/// </summary>
	private bool bSubMessageFlag;
	public long userNo;
	public string productId;
	public string location;
	public string currency;
	public string price;
	public string redirectUrl;
	public string returnParam;
	public string remoteip;
	/// <summary>
	/// Setting the flag to false here matches the bool default, so a new message carries its
	/// identifier unless SetSubMessageFlag(true) is called before GetLength, Save or Load.
	/// </summary>
	public REQ_PurchaseReserve()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 129747322;
	}
	/// <summary>
	/// Must total exactly the bytes Save writes: the identifier only when the flag is false, plus
	/// one Serializer length per field in the same order. A field added to Save but not here makes
	/// the reported length too small.
	/// </summary>
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(129747322); // nMsgID = 129747322;
		}
		num += Serializer.GetLongLength(this.userNo);
		num += Serializer.GetStringLength(this.productId, "utf-8");
		num += Serializer.GetStringLength(this.location, "utf-8");
		num += Serializer.GetStringLength(this.currency, "utf-8");
		num += Serializer.GetStringLength(this.price, "utf-8");
		num += Serializer.GetStringLength(this.redirectUrl, "utf-8");
		num += Serializer.GetStringLength(this.returnParam, "utf-8");
		return num + Serializer.GetStringLength(this.remoteip, "utf-8");
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			// HostToNetworkOrder puts the identifier into big-endian order before BinaryWriter
			// writes its 4 bytes, so on a little-endian host the most significant byte of
			// 129747322 goes out first.
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(129747322)); // nMsgID = 129747322;
		}
		Serializer.SaveLong(stream, this.userNo);
		Serializer.SaveString(stream, this.productId, "utf-8");
		Serializer.SaveString(stream, this.location, "utf-8");
		Serializer.SaveString(stream, this.currency, "utf-8");
		Serializer.SaveString(stream, this.price, "utf-8");
		Serializer.SaveString(stream, this.redirectUrl, "utf-8");
		Serializer.SaveString(stream, this.returnParam, "utf-8");
		Serializer.SaveString(stream, this.remoteip, "utf-8");
	}
	public override void Load(BinaryReader stream)
	{
		if (!this.bSubMessageFlag)
		{
			// The identifier is read and converted back from network order before any field is
			// touched, so a mismatch throws while every field still holds its previous value.
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
			if (129747322 != num) // nMsgID = 129747322;
			{
				throw new RENVIVIAException("REQ_PurchaseReserve.Load() - Invalid message identifier");
			}
		}
		// Fields are read in the order Save wrote them. Serializer handles each string's framing
		// and UTF-8 decoding, so the encoding name passed here must match the one used in Save.
		this.userNo = Serializer.LoadLong(stream);
		this.productId = Serializer.LoadString(stream, "utf-8");
		this.location = Serializer.LoadString(stream, "utf-8");
		this.currency = Serializer.LoadString(stream, "utf-8");
		this.price = Serializer.LoadString(stream, "utf-8");
		this.redirectUrl = Serializer.LoadString(stream, "utf-8");
		this.returnParam = Serializer.LoadString(stream, "utf-8");
		this.remoteip = Serializer.LoadString(stream, "utf-8");
	}
	/// <summary>
	/// Set this the same way before GetLength and Save. Changing it between the two calls makes the
	/// computed length disagree with the bytes written by 4 bytes of identifier.
	/// </summary>
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Response laid out as the optional identifier, nErrCode as an int, then six UTF-8 strings from
/// cpId to orderId. productId, location, currency and price appear in the same relative order as in
/// REQ_PurchaseReserve, but the identifier differs, so neither class's Load accepts the other's
/// bytes while the flag is false.
/// </summary>
public sealed class RES_PurchaseReserve : IMessage
{
	public const int nMsgID = 45093946;
	private bool bSubMessageFlag;
	public int nErrCode;
	public string cpId;
	public string productId;
	public string location;
	public string currency;
	public string price;
	public string orderId;
	public RES_PurchaseReserve()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 45093946;
	}
	/// <summary>
	/// Counts one int for nErrCode followed by six string lengths. The last string's length is
	/// added in the return expression instead of into num, and the total still covers all seven
	/// fields.
	/// </summary>
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(45093946); // nMsgID = 45093946;
		}
		num += Serializer.GetIntLength(this.nErrCode);
		num += Serializer.GetStringLength(this.cpId, "utf-8");
		num += Serializer.GetStringLength(this.productId, "utf-8");
		num += Serializer.GetStringLength(this.location, "utf-8");
		num += Serializer.GetStringLength(this.currency, "utf-8");
		num += Serializer.GetStringLength(this.price, "utf-8");
		return num + Serializer.GetStringLength(this.orderId, "utf-8");
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(45093946)); // nMsgID = 45093946;
		}
		Serializer.SaveInt(stream, this.nErrCode);
		Serializer.SaveString(stream, this.cpId, "utf-8");
		Serializer.SaveString(stream, this.productId, "utf-8");
		Serializer.SaveString(stream, this.location, "utf-8");
		Serializer.SaveString(stream, this.currency, "utf-8");
		Serializer.SaveString(stream, this.price, "utf-8");
		Serializer.SaveString(stream, this.orderId, "utf-8");
	}
	/// <summary>
	/// Compares the leading 4 bytes with 45093946 and throws before nErrCode is read, so a
	/// different message on the stream fails here instead of being assigned field by field.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (45093946 != num) // nMsgID = 45093946;
			{
				throw new RENVIVIAException("RES_PurchaseReserve.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = Serializer.LoadInt(stream);
		this.cpId = Serializer.LoadString(stream, "utf-8");
		this.productId = Serializer.LoadString(stream, "utf-8");
		this.location = Serializer.LoadString(stream, "utf-8");
		this.currency = Serializer.LoadString(stream, "utf-8");
		this.price = Serializer.LoadString(stream, "utf-8");
		this.orderId = Serializer.LoadString(stream, "utf-8");
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// The body is a single long, userNo, after the optional identifier. REQ_GetCoinBalance,
/// REQ_V180_HeartGoodsList, REQ_V190_HeartGoodsList and REQ_GetHeartGoodsList have this exact body
/// too, so on the wire only the identifier tells them apart, and with the flag true not even that.
/// </summary>
public sealed class REQ_PurchaseResult : IMessage
{
	public const int nMsgID = 93374298;
	private bool bSubMessageFlag;
	public long userNo;
	public REQ_PurchaseResult()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 93374298;
	}
	/// <summary>
	/// With the flag false the result is GetIntLength for the identifier plus GetLongLength for
	/// userNo. With the flag true it is GetLongLength(userNo) alone.
	/// </summary>
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(93374298); // nMsgID = 93374298;
		}
		num += Serializer.GetLongLength(this.userNo);
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(93374298)); // nMsgID = 93374298;
		}
		Serializer.SaveLong(stream, this.userNo);
	}
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (93374298 != num) // nMsgID = 93374298;
			{
				throw new RENVIVIAException("REQ_PurchaseResult.Load() - Invalid message identifier");
			}
		}
		this.userNo = Serializer.LoadLong(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// The body is nErrCode as a signed int followed by nRuby and nFriendsCoin as unsigned ints. Each
/// field's Get...Length, Save... and Load... calls must stay matched by type.
/// </summary>
public sealed class RES_PurchaseResult : IMessage
{
	public const int nMsgID = 180030858;
	private bool bSubMessageFlag;
	public int nErrCode;
	public uint nRuby;
	public uint nFriendsCoin;
	public RES_PurchaseResult()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 180030858;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(180030858); // nMsgID = 180030858;
		}
		num += Serializer.GetIntLength(this.nErrCode);
		num += Serializer.GetUIntLength(this.nRuby);
		// The last field's length is added in the return expression, so a field appended after
		// nFriendsCoin must be summed here and also written and read after it.
		return num + Serializer.GetUIntLength(this.nFriendsCoin);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(180030858)); // nMsgID = 180030858;
		}
		Serializer.SaveInt(stream, this.nErrCode);
		Serializer.SaveUInt(stream, this.nRuby);
		Serializer.SaveUInt(stream, this.nFriendsCoin);
	}
	/// <summary>
	/// Reads nErrCode with LoadInt and the two counts with LoadUInt, mirroring the SaveInt and
	/// SaveUInt calls in Save one for one.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (180030858 != num) // nMsgID = 180030858;
			{
				throw new RENVIVIAException("RES_PurchaseResult.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = Serializer.LoadInt(stream);
		this.nRuby = Serializer.LoadUInt(stream);
		this.nFriendsCoin = Serializer.LoadUInt(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// The userNo-only body matches REQ_PurchaseResult. Only the identifier 34309722 distinguishes it
/// when framed.
/// </summary>
public sealed class REQ_GetCoinBalance : IMessage
{
	public const int nMsgID = 34309722;
	private bool bSubMessageFlag;
	public long userNo;

	public REQ_GetCoinBalance()
	{
		this.bSubMessageFlag = false;
	}

	public override int GetID()
	{
		return 34309722;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(34309722); // nMsgID = 34309722;
		}
		num += Serializer.GetLongLength(this.userNo);
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(34309722)); // nMsgID = 34309722;
		}
		Serializer.SaveLong(stream, this.userNo);
	}
	/// <summary>
	/// After the identifier check the only value read is userNo, so the whole body is one
	/// Serializer.LoadLong call.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (34309722 != num) // nMsgID = 34309722;
			{
				throw new RENVIVIAException("REQ_GetCoinBalance.Load() - Invalid message identifier");
			}
		}
		this.userNo = Serializer.LoadLong(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// The body mixes widths: two uints, nPaidRuby then nFreeRuby, followed by two ushorts, nPaidHeart
/// then nFreeHeart. Changing one field's type means changing its length, save and load calls
/// together, or every later field is read at the wrong offset.
/// </summary>
public sealed class RES_GetCoinBalance : IMessage
{
	public const int nMsgID = 5851674;
	private bool bSubMessageFlag;
	public uint nPaidRuby;
	public uint nFreeRuby;
    /// <summary>
    /// As ushort values, each heart count is limited to 0 through 65535 in this message.
    /// </summary>
    public ushort nPaidHeart; 
    public ushort nFreeHeart;  
    
	public RES_GetCoinBalance()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 5851674;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
            num += Serializer.GetIntLength(5851674); // nMsgID = 5851674;
		}
        num += Serializer.GetUIntLength(this.nPaidRuby);
        num += Serializer.GetUIntLength(this.nFreeRuby);
        num += Serializer.GetUShortLength(this.nPaidHeart);
        // The ushort lengths come from GetUShortLength, not GetUIntLength. Using the wrong one
        // would break the match with the SaveUShort calls in Save.
        return num + Serializer.GetUShortLength(this.nFreeHeart);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
            stream.Write(System.Net.IPAddress.HostToNetworkOrder(5851674)); // nMsgID = 5851674;
		}
		Serializer.SaveUInt(stream, this.nPaidRuby);
		Serializer.SaveUInt(stream, this.nFreeRuby);
		Serializer.SaveUShort(stream, this.nPaidHeart);
		Serializer.SaveUShort(stream, this.nFreeHeart);
	}
	/// <summary>
	/// Loads the two uints before the two ushorts, in the same order Save wrote them.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (5851674 != num) // nMsgID = 5851674;
			{
				throw new RENVIVIAException("RES_GetCoinBalance.Load() - Invalid message identifier");
			}
		}
		this.nPaidRuby = Serializer.LoadUInt(stream);
		this.nFreeRuby = Serializer.LoadUInt(stream);
		this.nPaidHeart = Serializer.LoadUShort(stream);
		this.nFreeHeart = Serializer.LoadUShort(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Same userNo-only body as the other requests in this file, identified by 189728138.
/// </summary>
public sealed class REQ_V180_HeartGoodsList : IMessage
{
	public const int nMsgID = 189728138;
	private bool bSubMessageFlag;
	public long userNo;
	public REQ_V180_HeartGoodsList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 189728138;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(189728138); // nMsgID = 189728138;
		}
		num += Serializer.GetLongLength(this.userNo);
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(189728138)); // nMsgID = 189728138;
		}
		Serializer.SaveLong(stream, this.userNo);
	}
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (189728138 != num) // nMsgID = 189728138;
			{
				throw new RENVIVIAException("REQ_V180_HeartGoodsList.Load() - Invalid message identifier");
			}
		}
		this.userNo = Serializer.LoadLong(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// The body is heartSubscriptionRemainDays as an int, isExchangedToday as a bool, two UTF-8 event
/// id strings, then a counted list of HeartGoods_V130 elements. Unlike RES_V190_HeartGoodsList it
/// has no isInfiniteHeartTime, so a V190 body read with this layout would be misread from that
/// field onward.
/// </summary>
public sealed class RES_V180_HeartGoodsList : IMessage
{
	public const int nMsgID = 142290986;
	private bool bSubMessageFlag;
	public int heartSubscriptionRemainDays;
	public bool isExchangedToday;
	public string timebaseHeartEventId;
	public string heartSaleEventId;
	/// <summary>
	/// Created at construction, so GetLength and Save can enumerate it without a null check. Load
	/// clears and refills this same list object instead of replacing it.
	/// </summary>
	public System.Collections.Generic.List<HeartGoods_V130> heartGoodsList = new System.Collections.Generic.List<HeartGoods_V130>();
	public RES_V180_HeartGoodsList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 142290986;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(142290986); // nMsgID = 142290986;
		}
		num += Serializer.GetIntLength(this.heartSubscriptionRemainDays);
		num += Serializer.GetBooleanLength(this.isExchangedToday);
		num += Serializer.GetStringLength(this.timebaseHeartEventId, "utf-8");
		num += Serializer.GetStringLength(this.heartSaleEventId, "utf-8");
		// The literal 4 counts the element count that Save writes with BinaryWriter.Write(int),
		// which is 4 bytes. Each element then adds its own GetMessageLength; three goods give the
		// header, the scalar fields, 4, and the three element lengths.
		num += 4;
		var enumerator = this.heartGoodsList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			IMessage message = enumerator.Current;
			num += Serializer.GetMessageLength(message);
		}
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(142290986)); // nMsgID = 142290986;
		}
		Serializer.SaveInt(stream, this.heartSubscriptionRemainDays);
		Serializer.SaveBoolean(stream, this.isExchangedToday);
		Serializer.SaveString(stream, this.timebaseHeartEventId, "utf-8");
		Serializer.SaveString(stream, this.heartSaleEventId, "utf-8");
		// The count goes out big-endian ahead of the elements so Load knows how many to read. An
		// empty list writes 0 and nothing after it.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.heartGoodsList.Count));
		var enumerator = this.heartGoodsList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			IMessage message = enumerator.Current;
			Serializer.SaveMessage(stream, message);
		}
	}
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (142290986 != num) // nMsgID = 142290986;
			{
				throw new RENVIVIAException("RES_V180_HeartGoodsList.Load() - Invalid message identifier");
			}
		}
		this.heartSubscriptionRemainDays = Serializer.LoadInt(stream);
		this.isExchangedToday = Serializer.LoadBoolean(stream);
		this.timebaseHeartEventId = Serializer.LoadString(stream, "utf-8");
		this.heartSaleEventId = Serializer.LoadString(stream, "utf-8");
		// Clearing first stops a reused instance from keeping elements left over from an earlier
		// Load.
		this.heartGoodsList.Clear();
		// A count of zero or less never enters the loop and leaves the list empty. Otherwise one
		// new HeartGoods_V130 is created, filled and appended per element, in stream order.
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			HeartGoods_V130 heartGoods_V = new HeartGoods_V130();
			Serializer.LoadMessage(stream, heartGoods_V);
			this.heartGoodsList.Add(heartGoods_V);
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
}

/// <summary>
/// Same userNo-only body as the V180 request, distinguished only by its identifier 189728394.
/// </summary>
public sealed class REQ_V190_HeartGoodsList : IMessage
{
	public const int nMsgID = 189728394;
	private bool bSubMessageFlag;
	public long userNo;
	public REQ_V190_HeartGoodsList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 189728394;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(189728394); // nMsgID = 189728394;
		}
		num += Serializer.GetLongLength(this.userNo);
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(189728394)); // nMsgID = 189728394;
		}
		Serializer.SaveLong(stream, this.userNo);
	}
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (189728394 != num) // nMsgID = 189728394;
			{
				throw new RENVIVIAException("REQ_V190_HeartGoodsList.Load() - Invalid message identifier");
			}
		}
		this.userNo = Serializer.LoadLong(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// Identical to RES_V180_HeartGoodsList except for isInfiniteHeartTime, which sits between
/// isExchangedToday and timebaseHeartEventId. That position must stay the same in GetLength, Save
/// and Load.
/// </summary>
public sealed class RES_V190_HeartGoodsList : IMessage
{
	public const int nMsgID = 224930746;
	private bool bSubMessageFlag;
	public int heartSubscriptionRemainDays;
	public bool isExchangedToday;
	public bool isInfiniteHeartTime;
	public string timebaseHeartEventId;
	public string heartSaleEventId;
	public System.Collections.Generic.List<HeartGoods_V130> heartGoodsList = new System.Collections.Generic.List<HeartGoods_V130>();
	public RES_V190_HeartGoodsList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 224930746;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(224930746); // nMsgID = 224930746;
		}
		num += Serializer.GetIntLength(this.heartSubscriptionRemainDays);
		num += Serializer.GetBooleanLength(this.isExchangedToday);
		// Sized right after isExchangedToday to mirror the order used in Save and Load.
		num += Serializer.GetBooleanLength(this.isInfiniteHeartTime);
		num += Serializer.GetStringLength(this.timebaseHeartEventId, "utf-8");
		num += Serializer.GetStringLength(this.heartSaleEventId, "utf-8");
		// As in the V180 response, 4 bytes are counted for the element count before the
		// per-element lengths are summed.
		num += 4;
		var enumerator = this.heartGoodsList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			IMessage message = enumerator.Current;
			num += Serializer.GetMessageLength(message);
		}
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(224930746)); // nMsgID = 224930746;
		}
		Serializer.SaveInt(stream, this.heartSubscriptionRemainDays);
		Serializer.SaveBoolean(stream, this.isExchangedToday);
		Serializer.SaveBoolean(stream, this.isInfiniteHeartTime);
		Serializer.SaveString(stream, this.timebaseHeartEventId, "utf-8");
		Serializer.SaveString(stream, this.heartSaleEventId, "utf-8");
		// The element count is written big-endian before the elements are saved one after another.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.heartGoodsList.Count));
		var enumerator = this.heartGoodsList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			IMessage message = enumerator.Current;
			Serializer.SaveMessage(stream, message);
		}
	}
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (224930746 != num) // nMsgID = 224930746;
			{
				throw new RENVIVIAException("RES_V190_HeartGoodsList.Load() - Invalid message identifier");
			}
		}
		this.heartSubscriptionRemainDays = Serializer.LoadInt(stream);
		this.isExchangedToday = Serializer.LoadBoolean(stream);
		this.isInfiniteHeartTime = Serializer.LoadBoolean(stream);
		this.timebaseHeartEventId = Serializer.LoadString(stream, "utf-8");
		this.heartSaleEventId = Serializer.LoadString(stream, "utf-8");
		// Reusing the instance does not append to old contents, because the list is emptied before
		// the count is read.
		this.heartGoodsList.Clear();
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			HeartGoods_V130 heartGoods_V = new HeartGoods_V130();
			Serializer.LoadMessage(stream, heartGoods_V);
			this.heartGoodsList.Add(heartGoods_V);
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
}


/// <summary>
/// The body is only userNo, like the other requests here, identified by 39254074.
/// </summary>
public sealed class REQ_GetHeartGoodsList : IMessage
{
	public const int nMsgID = 39254074;
	private bool bSubMessageFlag;
	public long userNo;
	public REQ_GetHeartGoodsList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 39254074;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(39254074); // nMsgID = 39254074;
		}
		num += Serializer.GetLongLength(this.userNo);
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(39254074)); // nMsgID = 39254074;
		}
		Serializer.SaveLong(stream, this.userNo);
	}
	/// <summary>
	/// Checks the identifier and then reads the single long, with no other fields to consume.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (39254074 != num) // nMsgID = 39254074;
			{
				throw new RENVIVIAException("REQ_GetHeartGoodsList.Load() - Invalid message identifier");
			}
		}
		this.userNo = Serializer.LoadLong(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// The body is only a counted list of HEARTGOODS elements, with no scalar fields ahead of the
/// count.
/// </summary>
public sealed class RES_GetHeartGoodsList : IMessage
{
	public const int nMsgID = 267601114;
	private bool bSubMessageFlag;
	public System.Collections.Generic.List<HEARTGOODS> lstGoods = new System.Collections.Generic.List<HEARTGOODS>();
	public RES_GetHeartGoodsList()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 267601114;
	}
	public override int GetLength()
	{
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += Serializer.GetIntLength(267601114); // nMsgID = 267601114;
		}
		// With an empty list the body is just the 4-byte count, so GetLength returns the
		// identifier length plus 4, or exactly 4 with the flag set.
		num += 4;
		var enumerator = this.lstGoods.GetEnumerator();
		while (enumerator.MoveNext())
		{
			IMessage message = enumerator.Current;
			num += Serializer.GetMessageLength(message);
		}
		return num;
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(267601114)); // nMsgID = 267601114;
		}
		// Count first, then each element through Serializer.SaveMessage. Load depends on this
		// order to know how many HEARTGOODS to construct.
		stream.Write(System.Net.IPAddress.HostToNetworkOrder(this.lstGoods.Count));
		var enumerator = this.lstGoods.GetEnumerator();
		while (enumerator.MoveNext())
		{
			IMessage message = enumerator.Current;
			Serializer.SaveMessage(stream, message);
		}
	}
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (267601114 != num) // nMsgID = 267601114;
			{
				throw new RENVIVIAException("RES_GetHeartGoodsList.Load() - Invalid message identifier");
			}
		}
		// The list is emptied before refilling. A count of zero or less leaves it empty; otherwise
		// each HEARTGOODS is built and loaded in stream order.
		this.lstGoods.Clear();
		int num2 = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32());
		for (int i = 0; i < num2; i++)
		{
			HEARTGOODS item = new HEARTGOODS();
			Serializer.LoadMessage(stream, item);
			this.lstGoods.Add(item);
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
}

/// <summary>
/// The body is nUserNo as a long followed by nGoodsNo as a uint. The fully qualified
/// RENVIVIA.Translator.Serializer calls follow the same length, save and load pattern as the
/// unqualified Serializer calls elsewhere in the file.
/// </summary>
public sealed class REQ_BuyHeartGoodsInShop : RENVIVIA.IMessage
{
	public const int nMsgID = 126917130;
	private bool bSubMessageFlag;
	public long nUserNo;
	public uint nGoodsNo;
    public REQ_BuyHeartGoodsInShop()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 126917130;
	}
	public override int GetLength()
	{				
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(126917130); // nMsgID = 126917130;
		}
		num += RENVIVIA.Translator.Serializer.GetLongLength(this.nUserNo);
		// The long plus the uint, on top of the optional identifier, must equal what Save writes
		// through SaveLong and SaveUInt.
		return num + RENVIVIA.Translator.Serializer.GetUIntLength(this.nGoodsNo);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(126917130)); // nMsgID = 126917130;
		}
		RENVIVIA.Translator.Serializer.SaveLong(stream, this.nUserNo);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nGoodsNo);
	}
	/// <summary>
	/// Reads nUserNo then nGoodsNo after the identifier check, in the order Save wrote them.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (126917130 != num) // nMsgID = 126917130;
			{
				throw new RENVIVIAException("REQ_BuyHeartGoodsInShop.Load() - Invalid message identifier");
			}
		}
		this.nUserNo = RENVIVIA.Translator.Serializer.LoadLong(stream);
		this.nGoodsNo = RENVIVIA.Translator.Serializer.LoadUInt(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}

/// <summary>
/// The body alternates widths: nErrCode int, nHeart ushort, nRuby uint, nBuyItemCount ushort.
/// Because the sizes differ, reordering fields in one method but not the others misaligns every
/// read after the change.
/// </summary>
public sealed class RES_BuyHeartGoodsInShop : RENVIVIA.IMessage
{
	public const int nMsgID = 57144362;
	private bool bSubMessageFlag;
	public int nErrCode;
	public ushort nHeart;
	public uint nRuby;
	public ushort nBuyItemCount;
    public RES_BuyHeartGoodsInShop()
	{
		this.bSubMessageFlag = false;
	}
	public override int GetID()
	{
		return 57144362;
	}
	public override int GetLength()
	{		
		int num = 0;
		if (!this.bSubMessageFlag)
		{
			num += RENVIVIA.Translator.Serializer.GetIntLength(57144362); // nMsgID = 57144362;
		}
		num += RENVIVIA.Translator.Serializer.GetIntLength(this.nErrCode);
		num += RENVIVIA.Translator.Serializer.GetUShortLength(this.nHeart);
		num += RENVIVIA.Translator.Serializer.GetUIntLength(this.nRuby);
		// Sizes the four fields with the width-specific length calls (Int, UShort, UInt, UShort)
		// that match the Save calls one for one.
		return num + RENVIVIA.Translator.Serializer.GetUShortLength(this.nBuyItemCount);
	}
	public override void Save(BinaryWriter stream)
	{
		if (!this.bSubMessageFlag)
		{
			stream.Write(System.Net.IPAddress.HostToNetworkOrder(57144362)); // nMsgID = 57144362;
		}
		RENVIVIA.Translator.Serializer.SaveInt(stream, this.nErrCode);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nHeart);
		RENVIVIA.Translator.Serializer.SaveUInt(stream, this.nRuby);
		RENVIVIA.Translator.Serializer.SaveUShort(stream, this.nBuyItemCount);
	}
	/// <summary>
	/// On a matching identifier the four fields are read with LoadInt, LoadUShort, LoadUInt and
	/// LoadUShort. On a mismatch the throw comes first and the earlier values stay untouched.
	/// </summary>
	public override void Load(BinaryReader stream)
	{
        if (!this.bSubMessageFlag)
		{
			int num = System.Net.IPAddress.NetworkToHostOrder(stream.ReadInt32()); 
            if (57144362 != num)// nMsgID = 57144362;
			{
				throw new RENVIVIAException("RES_BuyHeartGoodsInShop.Load() - Invalid message identifier");
			}
		}
		this.nErrCode = RENVIVIA.Translator.Serializer.LoadInt(stream);
		this.nHeart = RENVIVIA.Translator.Serializer.LoadUShort(stream);
		this.nRuby = RENVIVIA.Translator.Serializer.LoadUInt(stream);
		this.nBuyItemCount = RENVIVIA.Translator.Serializer.LoadUShort(stream);
	}
	public override void SetSubMessageFlag(bool bSubMessageFlag)
	{
		this.bSubMessageFlag = bSubMessageFlag;
	}
	public override bool GetSubMessageFlag()
	{
		return this.bSubMessageFlag;
	}
}
