/*
 * Defines wire records for shop, reward, heart-goods, item, constant and event-stage data. Classes
 * implementing IMessage share one pattern: an optional big-endian Int32 identifier, suppressed by
 * the sub-message flag, followed by fields whose order GetLength, Save and Load must agree on.
 * RefreshReward, ShopPackItemData and ShopItemData are plain records with no identifier or flag,
 * and ShopItemData embeds a count followed by that many ShopPackItemData entries. StampReward
 * nests a Reward through the serializer's message helpers. GameConstValue picks an integer or a
 * string encoding for its value from a type byte written ahead of it.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using RENVIVIA;
using Serializer = RENVIVIA.Translator.Serializer;

    /// <summary>
    /// Holds a reward kind and an amount as two uints on the wire. The enum is cast to uint when
    /// saving and cast back when loading.
    /// </summary>
    public sealed class Reward : IMessage
    {
        public Reward() { bSubMessageFlag = false; }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            // A nested message skips the identifier. This sum must therefore be computed with the
            // same flag value that Save will use, or the reported size is off by the identifier
            // length.
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Translator.Serializer.GetUIntLength((uint)rewardType);
            _Size += Translator.Serializer.GetUIntLength(rewardAmount);
            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            // The identifier goes through HostToNetworkOrder and then BinaryWriter, so it is
            // big-endian whatever the machine byte order. Load reverses this with
            // NetworkToHostOrder.
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID
            Serializer.SaveUInt(stream, (uint)rewardType);
            Serializer.SaveUInt(stream, rewardAmount);
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("Reward.Load() - Invalid message identifier");
            }
            // The cast accepts any uint. A value the enum does not define still loads as that
            // numeric CommonRewardType instead of failing.
            rewardType = (CommonRewardType)Serializer.LoadUInt(stream);
            rewardAmount = Serializer.LoadUInt(stream);
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag)    { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag()    { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 190400746;
        /// <summary>
        /// Only rewardType and rewardAmount are part of the byte layout. The count and isReward
        /// fields below are never written or read by Save or Load, and they keep whatever the
        /// caller assigns.
        /// </summary>
        private bool bSubMessageFlag;

        /* CommonRewardID */public CommonRewardType rewardType;
        /* uint32 */public uint rewardAmount;
        /* uint32 */public uint count;
        /* flob */public bool isReward;
    }

    /// <summary>
    /// Pairs a received flag with one nested Reward. The flag is written first and the Reward
    /// follows through the serializer's message helpers.
    /// </summary>
    public sealed class StampReward : IMessage
    {
        public StampReward() { bSubMessageFlag = false; }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Translator.Serializer.GetBooleanLength(isReceived);
            // reward must stay non-null, as the field initializer leaves it, because GetLength,
            // Save and Load all pass it straight to the serializer.
            _Size += Translator.Serializer.GetMessageLength(reward);
            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID
            Serializer.SaveBoolean(stream, isReceived);
            Serializer.SaveMessage(stream, reward);
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("StampReward.Load() - Invalid message identifier");
            }
            isReceived = Serializer.LoadBoolean(stream);
            // Loads into the existing reward instance instead of replacing it, so any reference a
            // caller holds to reward sees the new values.
            Serializer.LoadMessage(stream, reward);
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag)    { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag()    { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 136754778;
        private bool bSubMessageFlag;

        /* flob */public bool isReceived;
        /* Reward */public Reward reward = new Reward();
    }
    
    /// <summary>
    /// A plain record of a short type and an int amount with no identifier. Callers invoke Load and
    /// Save directly, and GetLength returns only the two field sizes.
    /// </summary>
    public sealed class RefreshReward
    {
        public RefreshReward()
        {
        }
        
        public int GetLength()
        {
            int nCurPtr = 0;
            nCurPtr += Serializer.GetShortLength(packItemType);
            nCurPtr += Serializer.GetIntLength(packItemAmount);
            return nCurPtr;
        }
        
        public void Load(BinaryReader stream)
        {
            // Read order matches Save: the short type first, then the int amount.
            packItemType = Serializer.LoadShort(stream);
            packItemAmount = Serializer.LoadInt(stream);
        }
        
        public void Save(BinaryWriter stream)
        {
            Serializer.SaveShort(stream, packItemType);
            Serializer.SaveInt(stream, packItemAmount);
        }

        /* int16 */public short packItemType;
        /* int32 */public int packItemAmount;
    }


    
    /// <summary>
    /// One entry in a shop pack, made of two ints (type, then amount) with no identifier.
    /// ShopItemData writes these inline after its pack count.
    /// </summary>
    public sealed class ShopPackItemData
    {
        public ShopPackItemData()
        {
        }
        
        public int GetLength()
        {
            int nCurPtr = 0;
            // Two int lengths, one per field. ShopItemData adds this once per entry after its
            // count.
            nCurPtr += Serializer.GetIntLength(packItemType);
            nCurPtr += Serializer.GetIntLength(packItemAmount);
            return nCurPtr;
        }
        
        public void Load(BinaryReader stream)
        {
            packItemType = Serializer.LoadInt(stream);
            packItemAmount = Serializer.LoadInt(stream);
        }
        
        public void Save(BinaryWriter stream)
        {
            Serializer.SaveInt(stream, packItemType);
            Serializer.SaveInt(stream, packItemAmount);
        }

        /* int32 */public int packItemType;
        /* int32 */public int packItemAmount;
    }

    
    /// <summary>
    /// A shop listing: three leading ints, a pack count with that many ShopPackItemData entries,
    /// then ten trailing ints. The count is kept in packLen rather than taken from shopPackList, so
    /// the caller must keep the two consistent.
    /// </summary>
    public sealed class ShopItemData
    {
        
        public ShopItemData()
        {
        }
        
        public int GetLength()
        {
            int nCurPtr = 0;
            // Fields are summed in the order Save writes them, so each of the fourteen ints and
            // every pack entry is counted once.
            nCurPtr += Serializer.GetIntLength(itemTableId);
            nCurPtr += Serializer.GetIntLength((int)rewardTypeId);
            nCurPtr += Serializer.GetIntLength(amount);
            nCurPtr += Serializer.GetIntLength(packLen);
            // Sums only the first packLen entries. packLen must not exceed shopPackList.Count, or
            // the list indexer throws ArgumentOutOfRangeException, and entries beyond packLen are
            // not counted.
            for( int index = 0; index < packLen; ++index ) 
            {
                ShopPackItemData data = shopPackList[index];
                nCurPtr += data.GetLength();
            }
            nCurPtr += Serializer.GetIntLength(costType);
            nCurPtr += Serializer.GetIntLength(price);
            nCurPtr += Serializer.GetIntLength(showHotSale);
            nCurPtr += Serializer.GetIntLength(startTime);
            nCurPtr += Serializer.GetIntLength(endTime);
            nCurPtr += Serializer.GetIntLength(buyLimitCount );
            nCurPtr += Serializer.GetIntLength(salePrice );
            nCurPtr += Serializer.GetIntLength(orderId );
            nCurPtr += Serializer.GetIntLength(hasBuyCount );
            nCurPtr += Serializer.GetIntLength(category);
            return nCurPtr;
        }
        
        public void Load(BinaryReader stream)
        {
            itemTableId = Serializer.LoadInt(stream);
            // The reward type is an int on the wire and is cast to the enum without a range check.
            rewardTypeId = (CommonRewardType)Serializer.LoadInt(stream);
            amount = Serializer.LoadInt(stream);
            // Cleared before reading so that a reused instance holds only this load's entries.
            // Afterwards packLen matches shopPackList.Count, unless the count read is negative:
            // then the list stays empty while packLen keeps the negative value.
            shopPackList.Clear();
            packLen = Serializer.LoadInt(stream);
            for(int i = 0; i < packLen; ++i ) 
            {
                // Each entry is a new instance filled in place, reading two ints apiece.
                ShopPackItemData data = new ShopPackItemData();
                data.Load(stream);
                shopPackList.Add(data);
            }
            // The trailing fields follow the pack entries, so a wrong entry count or entry size
            // shifts every one of them. Example: with packLen 2, costType is the ninth int read,
            // after four leading ints and two entries of two ints each.
            costType = Serializer.LoadInt(stream);
            price = Serializer.LoadInt(stream);
            showHotSale = Serializer.LoadInt(stream);
            startTime = Serializer.LoadInt(stream);
            endTime = Serializer.LoadInt(stream);
            buyLimitCount = Serializer.LoadInt(stream);
            salePrice = Serializer.LoadInt(stream);
            orderId = Serializer.LoadInt(stream);
            hasBuyCount = Serializer.LoadInt(stream);
            category = Serializer.LoadInt(stream);
        }
        
        public void Save(BinaryWriter stream)
        {
            Serializer.SaveInt(stream, itemTableId);
            Serializer.SaveInt(stream, (int)rewardTypeId);
            Serializer.SaveInt(stream, amount);
            // packLen is written as given, not shopPackList.Count. The loop below then writes
            // exactly that many entries, keeping the count and the entries in step with what Load
            // expects.
            Serializer.SaveInt(stream, packLen);
            for( int index = 0; index < packLen; ++index ) 
            {
                ShopPackItemData data = shopPackList[index];
                data.Save(stream);
            }
            Serializer.SaveInt(stream, costType);
            Serializer.SaveInt(stream, price);
            Serializer.SaveInt(stream, showHotSale);
            Serializer.SaveInt(stream, startTime);
            Serializer.SaveInt(stream, endTime);
            Serializer.SaveInt(stream, buyLimitCount);
            Serializer.SaveInt(stream, salePrice);
            Serializer.SaveInt(stream, orderId);
            Serializer.SaveInt(stream, hasBuyCount);
            Serializer.SaveInt(stream, category);
        }

        /* int32 */public int itemTableId;
        /* int32 */public CommonRewardType rewardTypeId;
        /* int32 */public int amount;
        /* int32 */public int packLen;
        /// <summary>
        /// Initialized here so Load can clear and fill it on a fresh instance. Its size is not
        /// serialized; packLen is.
        /// </summary>
        public List<ShopPackItemData> shopPackList = new List<ShopPackItemData>();
        /* int32 */public int costType;
        /* int32 */public int price;
        /* int32 */public int showHotSale;
        /* int32 */public int startTime;
        /* int32 */public int endTime;
        /* int32 */public int buyLimitCount;
        /* int32 */public int salePrice;
        /* int32 */public int orderId;
        /* int32 */public int hasBuyCount;
        /* int32 */public int category;
    }


        #region Heart
    
    /// 하트 구매 상품 정보 (공통 > 하트)
    public sealed class HeartGoods_V130 : IMessage
    {
        /// <summary>
        /// Starts as a top-level message, so Save writes the identifier and Load expects it until
        /// SetSubMessageFlag(true) is called.
        /// </summary>
        public HeartGoods_V130() 
        { 
            bSubMessageFlag = false; 
        }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            // The layout is id, sale price, buy flag and remaining-use count. This sum, Save and
            // Load must list them identically.
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Serializer.GetIntLength(id);
            _Size += Serializer.GetIntLength(salePrice);
            _Size += Serializer.GetBooleanLength(canBuy);
            _Size += Serializer.GetIntLength(leftUseNum);

            return _Size;
        }

        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID

            Serializer.SaveInt(stream, id);
            Serializer.SaveInt(stream, salePrice);
            Serializer.SaveBoolean(stream, canBuy);
            Serializer.SaveInt(stream, leftUseNum);
        }

        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                // Throws before reading any field. On a mismatch the instance keeps its previous
                // values, while the stream has already moved past the four identifier bytes.
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("HeartGoods_V130.Load() - Invalid message identifier");
            }

            id = Serializer.LoadInt(stream);
            salePrice = Serializer.LoadInt(stream);
            canBuy = Serializer.LoadBoolean(stream);
            leftUseNum = Serializer.LoadInt(stream);
        }

        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag() { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 105124506;
        private bool bSubMessageFlag;
        /* int32 */public int id;
        /* int32 */public int salePrice;
        /* flob */public bool canBuy;
        /* int32 */public int leftUseNum;
    }
    #endregion
            
    /// 온라인 CONST VALUE
    public sealed class GameConstValue : IMessage
    {
        public const int nMsgID = 180784010;
        private bool bSubMessageFlag;

        /* byte */byte _type;
        /// <summary>
        /// name is not part of the byte layout. Only _type, _key and value are serialized.
        /// </summary>
        public string name = null;
        /* TEXT */public string value = null;
        /* int16 */public short _key = -1;
        /// <summary>
        /// _type has no setter and starts at 0, so a newly built instance encodes value as an
        /// integer until Load replaces _type from a stream. _key starts at -1 until assigned or
        /// loaded.
        /// </summary>
        public GameConstValue() 
        { 
            bSubMessageFlag = false; 
        }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            // A nested GameConstValue omits the identifier, so only the type byte, the key and the
            // value are counted.
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Serializer.GetByteLength(_type);
            _Size += Serializer.GetShortLength(_key);
            // Type 0 stores value as an int, so its size is computed from the parsed number. value
            // must then hold decimal integer text, because int.Parse throws on null, on
            // non-numeric text and on numbers outside the Int32 range.
            if(_type == 0)
            {
                _Size += Serializer.GetIntLength(int.Parse(value));
            }
            else
            {
                //value
                 _Size += Serializer.GetStringLength(value, "utf-8");
            }
            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID

            Serializer.SaveByte(stream, _type);
            Serializer.SaveShort(stream, _key);
            // Uses the same branch as GetLength, so the size and the written bytes agree for
            // either type. Example: _type 0 with value "15" writes the type byte, the key and the
            // int 15, while any other _type writes the text "15" as a UTF-8 string.
            if (_type == 0)
            {
                Serializer.SaveInt(stream, int.Parse(value));
            }
            else
            {
                //value
                Serializer.SaveString(stream, value, "utf-8");
            }
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("GameConstValue.Load() - Invalid message identifier");
            }
	        // The type byte is read first because it decides how the value after the key is read.
	        _type = Serializer.LoadByte(stream);
            _key = Serializer.LoadShort(stream);
            if (_type == 0)
            {
                // Integer values are turned back into decimal text, so only the number survives,
                // not its original spelling. A value saved as "007" loads as "7".
                int tmpValue = Serializer.LoadInt(stream);
                value = tmpValue.ToString();
            }
            else
            {
                //value
                value = Serializer.LoadString(stream, "utf-8");
            }
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag() { return bSubMessageFlag; }
        //----------------------------------------------------------------------
    }

    /// <summary>
    /// Item metadata: id, use position, stackable flag and a UTF-8 description, framed like the
    /// other messages here.
    /// </summary>
    public sealed class ItemData : IMessage
    {
        public ItemData() 
        { 
            bSubMessageFlag = false; 
        }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Serializer.GetIntLength(id);
            _Size += Serializer.GetIntLength(usePosition);
            _Size += Serializer.GetBooleanLength(inventoryStackable);
            // The description is the only variable-size field and comes last, so its encoded
            // length is the only part of this message's size that varies.
            _Size += Serializer.GetStringLength(description, "utf-8");

            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID

            Serializer.SaveInt(stream, id);
            Serializer.SaveInt(stream, usePosition);
            Serializer.SaveBoolean(stream, inventoryStackable);
            Serializer.SaveString(stream, description, "utf-8");
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("ItemData.Load() - Invalid message identifier");
            }

            id = Serializer.LoadInt(stream);
            usePosition = Serializer.LoadInt(stream);
            inventoryStackable = Serializer.LoadBoolean(stream);
            description = Serializer.LoadString(stream, "utf-8");
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag() { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 37780474;
        private bool bSubMessageFlag;

        /* int32 */public int id;
        /* int32 */public int usePosition;
        /* flob */public bool inventoryStackable;
        /* TEXT */public string description;
    }

    /// <summary>
    /// An item offered for rubies: a reward-type enum sent as an int, followed by the count, the
    /// ruby cost and a UTF-8 billing code.
    /// </summary>
    public sealed class ItemGoodsData : IMessage
    {
        public ItemGoodsData() 
        { 
            bSubMessageFlag = false; 
        }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Serializer.GetIntLength(id);
            // The enum is cast to int so that its size is measured as the same int that Save
            // writes.
            _Size += Serializer.GetIntLength((int)itemId);
            _Size += Serializer.GetIntLength(itemCount);
            _Size += Serializer.GetIntLength(consumeRuby);
            _Size += Serializer.GetStringLength(billingCode, "utf-8");

            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID

            Serializer.SaveInt(stream, id);
            Serializer.SaveInt(stream, (int)itemId);
            Serializer.SaveInt(stream, itemCount);
            Serializer.SaveInt(stream, consumeRuby);
            Serializer.SaveString(stream, billingCode, "utf-8");
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("ItemGoodsData.Load() - Invalid message identifier");
            }

            id = Serializer.LoadInt(stream);
            // The int is cast to CommonRewardType without checking that it names a defined member.
            itemId = (CommonRewardType)Serializer.LoadInt(stream);
            itemCount = Serializer.LoadInt(stream);
            consumeRuby = Serializer.LoadInt(stream);
            billingCode = Serializer.LoadString(stream, "utf-8");
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag() { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 203265594;
        private bool bSubMessageFlag;

        /* int32 */public int id;
        /* int32 */public CommonRewardType itemId;
        /* int32 */public int itemCount;
        /* int32 */public int consumeRuby;
        /* TEXT */public string billingCode;
    }


    /// <summary>
    /// Four ints in a fixed order: id, heart type, value and price. As a top-level message, its
    /// size is the identifier plus four int lengths.
    /// </summary>
    public sealed class HeartGoodsData : IMessage
    {
        public HeartGoodsData() 
        { 
            bSubMessageFlag = false; 
        }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Serializer.GetIntLength(id);
            _Size += Serializer.GetIntLength(heartType);
            _Size += Serializer.GetIntLength(value);
            _Size += Serializer.GetIntLength(price);

            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID

            Serializer.SaveInt(stream, id);
            Serializer.SaveInt(stream, heartType);
            Serializer.SaveInt(stream, value);
            Serializer.SaveInt(stream, price);
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("HeartGoodsData.Load() - Invalid message identifier");
            }

            id = Serializer.LoadInt(stream);
            heartType = Serializer.LoadInt(stream);
            value = Serializer.LoadInt(stream);
            price = Serializer.LoadInt(stream);
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag() { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 46670042;
        private bool bSubMessageFlag;

        /* int32 */public int id;
        /* int32 */public int heartType;
        /* int32 RefillHeart */public int value;
        /* int32 */public int price;
    }

    /// <summary>
    /// A level-clear reward entry that keeps the reward type as a raw uint, unlike Reward, which
    /// uses the CommonRewardType enum. The amount and a rewarded flag follow.
    /// </summary>
    public sealed class LEVEL_CLEAR_REWARD_INFO : IMessage
    {
        public LEVEL_CLEAR_REWARD_INFO() 
        { 
            bSubMessageFlag = false; 
        }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            _Size += Translator.Serializer.GetUIntLength(nCommonRewardType);
            _Size += Translator.Serializer.GetUIntLength(nRewardAmount);
            _Size += Translator.Serializer.GetBooleanLength(isRewarded);

            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID

            // The reward type is written as a plain uint with no enum conversion, so any number
            // round-trips unchanged.
            Translator.Serializer.SaveUInt(stream, nCommonRewardType);
            Translator.Serializer.SaveUInt(stream, nRewardAmount);
            Translator.Serializer.SaveBoolean(stream, isRewarded);
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("LEVEL_CLEAR_REWARD_INFO.Load() - Invalid message identifier");
            }

            nCommonRewardType = Translator.Serializer.LoadUInt(stream);
            nRewardAmount = Translator.Serializer.LoadUInt(stream);
            isRewarded = Translator.Serializer.LoadBoolean(stream);
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag() { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 261131210;
        private bool bSubMessageFlag;

        /* uint32 */public uint nCommonRewardType;
        /* uint32 */public uint nRewardAmount;
        /* flob */public bool isRewarded;
    }
    
    ///이벤트 스테이지 활성화 정보
    public sealed class EVENT_STAGE_ENABLE_INFO : IMessage
    {
        public EVENT_STAGE_ENABLE_INFO() 
        { 
            bSubMessageFlag = false; 
        }

        //----------------------------------------------------------------------
        public override int GetID() { return nMsgID; }
        //----------------------------------------------------------------------
        public override int GetLength()
        {
            int _Size = 0;
            if (!bSubMessageFlag) _Size += Serializer.GetIntLength(nMsgID); // Message ID
            // Fields are an open flag, the remaining time and a reward-period flag. The uint sits
            // between the two booleans, and Load reads them in that same order.
            _Size += Translator.Serializer.GetBooleanLength(isEventOpen);
            _Size += Translator.Serializer.GetUIntLength(nEventRemainTime);
            _Size += Translator.Serializer.GetBooleanLength(isRewardPeriod);

            return _Size;
        }
        //----------------------------------------------------------------------
        public override void Save(BinaryWriter stream)
        {
            if (!bSubMessageFlag) stream.Write(IPAddress.HostToNetworkOrder(nMsgID)); // Message ID

            Translator.Serializer.SaveBoolean(stream, isEventOpen);
            Translator.Serializer.SaveUInt(stream, nEventRemainTime);
            Translator.Serializer.SaveBoolean(stream, isRewardPeriod);
        }
        //----------------------------------------------------------------------
        public override void Load(BinaryReader stream)
        {
            if (!bSubMessageFlag)
            {
                int nRecvMessageID = IPAddress.NetworkToHostOrder(stream.ReadInt32());
                if (nRecvMessageID != (nMsgID))
                    throw new RENVIVIAException("EVENT_STAGE_ENABLE_INFO.Load() - Invalid message identifier");
            }

            isEventOpen = Translator.Serializer.LoadBoolean(stream);
            nEventRemainTime = Translator.Serializer.LoadUInt(stream);
            isRewardPeriod = Translator.Serializer.LoadBoolean(stream);
        }
        //----------------------------------------------------------------------
        public override void SetSubMessageFlag(bool bSubMessageFlag) { this.bSubMessageFlag = bSubMessageFlag; }
        public override bool GetSubMessageFlag() { return bSubMessageFlag; }
        //----------------------------------------------------------------------

        public const int nMsgID = 259744538;
        private bool bSubMessageFlag;

        /* flob */public bool isEventOpen;
        /* uint32 */public uint nEventRemainTime;
        /* flob */public bool isRewardPeriod;
    }
