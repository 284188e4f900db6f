/*
 * Keeps a local cache of game configuration and serializes it as a series of keyed entries. The
 * cache holds the last user id, the highest open chapter, game constants, goods lists, per-level
 * clear rewards, per-chapter unlock prices, version strings, a share-pool address and a function
 * list. SaveToStream writes each field under a fixed string key. LoadFromStream reads keys until
 * the stream ends, dispatches on each key and skips any key it does not recognise, so entry order
 * matters only where one entry depends on an earlier one. Setters replace fields and raise the
 * inherited dataChanged flag, and getReadableString renders the state as labelled text.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using RENVIVIA.Translator;

public class StorageGame : StorageBase
{
    List<GameConstValue> constValues = new List<GameConstValue>();
	private long				lastUserId;
	private uint				maxChapter;

    List<ItemGoodsData> itemGoodsData = new List<ItemGoodsData>();
    List<HeartGoodsData> heartGoodsData = new List<HeartGoodsData>();
	Dictionary<uint,LEVEL_CLEAR_REWARD_INFO> levelClearRewardMap = new Dictionary<uint, LEVEL_CLEAR_REWARD_INFO>();
	Dictionary<ushort,STAGE_OPEN_PRICEINFO_LIST> mapStageOpenPrice = new Dictionary<ushort,STAGE_OPEN_PRICEINFO_LIST>();
	/// <summary>
	/// Written as the "version" entry on every save, and also the threshold a loaded version must
	/// reach for constValues to be read back.
	/// </summary>
	private uint _uiVersion = 10000;

    private string _cdnVersion = string.Empty;              // CDN 版本号
    private string _luaScriptsVersion = string.Empty;       // 脚本版本号
    private string _loginClientVersion = string.Empty;      // 待更新客户端版本
    private string _sharePoolUrl = string.Empty;            // 分享池服务器地址
	private List<FunctionBean> _functionList = new List<FunctionBean>(); // 功能开启状态列表

    #region 结构体加载回调，保存回调
    /// <summary>
    /// Cached delegates handed to LoadSimple and LoadDict. Several point at the same Serializer
    /// method, so the numbered variants behave the same as the unnumbered ones.
    /// </summary>
    static BaseSerializer.LoadValue<uint> _load_uint = Serializer.LoadUInt;
    static BaseSerializer.LoadValue<long> _load_long = Serializer.LoadLong;
    static BaseSerializer.LoadValue<uint> _load_uint2 = Serializer.LoadUInt;
    static BaseSerializer.LoadValue<uint> _load_uint3 = Serializer.LoadUInt;
    static BaseSerializer.LoadValue<ushort> _load_ushort = Serializer.LoadUShort;
    static BaseSerializer.LoadValue<string> _load_UTF8 = Serializer.LoadStringUTF8;
    static BaseSerializer.LoadValue<string> _load_UTF82 = Serializer.LoadStringUTF8;
    static BaseSerializer.LoadValue<string> _load_UTF83 = Serializer.LoadStringUTF8;
    static BaseSerializer.LoadValue<string> _load_UTF84 = Serializer.LoadStringUTF8;

    /// <summary>
    /// Each save delegate is passed to SaveSimple or SaveDict together with the length delegate for
    /// the same type. The numbered pairs are interchangeable with the unnumbered ones.
    /// </summary>
    static BaseSerializer.SaveValue<uint> _save_uint = Serializer.SaveUInt;
    static BaseSerializer.GetValueLength<uint> _getlen_uint = Serializer.GetUIntLength;
    static BaseSerializer.SaveValue<long> _save_long = Serializer.SaveLong;
    static BaseSerializer.GetValueLength<long> _getlen_long = Serializer.GetLongLength;
    static BaseSerializer.SaveValue<uint> _save_uint2 = Serializer.SaveUInt;
    static BaseSerializer.GetValueLength<uint> _getlen_uint2 = Serializer.GetUIntLength;
    static BaseSerializer.SaveValue<uint> _save_uint3 = Serializer.SaveUInt;
    static BaseSerializer.GetValueLength<uint> _getlen_uint3 = Serializer.GetUIntLength;
    static BaseSerializer.SaveValue<ushort> _save_ushort = Serializer.SaveUShort;
    static BaseSerializer.GetValueLength<ushort> _getlen_ushort = Serializer.GetUShortLength;
    static BaseSerializer.SaveValue<string> _save_UTF8 = Serializer.SaveStringUTF8;
    static BaseSerializer.GetValueLength<string> _getlen_UTF8 = Serializer.GetStringLength;
    static BaseSerializer.SaveValue<string> _save_UTF82 = Serializer.SaveStringUTF8;
    static BaseSerializer.GetValueLength<string> _getlen_UTF82 = Serializer.GetStringLength;
    static BaseSerializer.SaveValue<string> _save_UTF83 = Serializer.SaveStringUTF8;
    static BaseSerializer.GetValueLength<string> _getlen_UTF83 = Serializer.GetStringLength;
    static BaseSerializer.SaveValue<string> _save_UTF84 = Serializer.SaveStringUTF8;
    static BaseSerializer.GetValueLength<string> _getlen_UTF84 = Serializer.GetStringLength;
    #endregion

	/// <summary>
	/// Reads entries until the stream position reaches its length. Each entry is a key string
	/// followed by a value that the matching case must consume fully, so the next key is read from
	/// the right position. A field whose key is absent keeps its current value.
	/// </summary>
	protected override void LoadFromStream(BinaryReader reader)
	{
		// Starts at 0, so if no "version" entry comes before "constValues", the check below fails
		// (0 < 10000) and the constants are skipped.
		uint version = 0;
		while (reader.BaseStream.Position < reader.BaseStream.Length)
		{
			string key = Serializer.LoadString(reader);
			switch (key)
			{
			case "version":
            {
                //这里需要做版本处理，因为不同版本的客户端都会加载这个配置，需要确保相同的流程
				version = LoadSimple (reader, _load_uint);
				break;
			}
			case "lastUserId":
				lastUserId = LoadSimple(reader, _load_long);
				break;
			case "maxChapter":
				maxChapter = LoadSimple (reader, _load_uint);
				break;
            // ============================= 游戏常数num =============================
            case "constValues":
            {
                // For example, a stored version of 9999 skips the list and keeps the current
                // constValues, while 10000 or higher replaces it.
                if( version >= _uiVersion )
                {
                    constValues = LoadList<GameConstValue>(reader);
                }
                else
                {
                    // The value must still be consumed; otherwise the next key would be read from
                    // the middle of this entry's data.
                    SkipData(reader);
                }

                break ;
            }
            // ============================= 游戏常数end =============================

            // ============================= 道具商品信息 =============================
            case "itemGoodsData":
            {
				itemGoodsData = LoadList<ItemGoodsData>(reader);
				break;
            }
            // ============================= 道具商品信息 =============================

            // ============================= 体力商品信息 =============================
            case "heartGoodsData":
            {
				heartGoodsData = LoadList<HeartGoodsData>(reader);
				break;
            }
            // ============================= 体力商品信息 =============================
			
			case "levelClearRewardMap":
				// Dictionary keys are read with the uint loader, and the values go through the
				// LEVEL_CLEAR_REWARD_INFO loading inside LoadDict.
				levelClearRewardMap = LoadDict<uint, LEVEL_CLEAR_REWARD_INFO>(reader, _load_uint2);
				break;
			case "mapStageOpenPrice":
				// Chapter keys here are ushort, unlike the uint keys of the reward map.
				mapStageOpenPrice = LoadDict<ushort, STAGE_OPEN_PRICEINFO_LIST>(reader, _load_ushort);
				break;
			case "cdnVersion":
				_cdnVersion = LoadSimple (reader, _load_UTF8);
				break;
            case "luaScriptsVersion":
                _luaScriptsVersion = LoadSimple(reader, _load_UTF82);
                break;
            case "loginClientVersion":
                _loginClientVersion = LoadSimple(reader, _load_UTF83);
                break;

            case "sharePoolUrl":
                _sharePoolUrl = LoadSimple(reader, _load_UTF84);
                break;
			case "functionList":
				_functionList = LoadList<FunctionBean>(reader);
				break;
			// Unknown keys are skipped instead of failing, so a stream with extra entries still
			// loads the fields this switch knows.
			default:
				SkipData(reader);
				break;
			}
		}
	}

	protected override void SaveToStream(BinaryWriter writer)
	{
		// The version is written first and always as _uiVersion, so reloading this output reads it
		// before "constValues" and accepts the constants.
		SaveSimple (writer, "version", _uiVersion, _save_uint, _getlen_uint);
		SaveSimple (writer, "lastUserId", lastUserId, _save_long, _getlen_long);
		SaveSimple (writer, "maxChapter", maxChapter, _save_uint2, _getlen_uint2);
        SaveList(writer, "constValues", constValues);
        SaveList(writer,"itemGoodsData", itemGoodsData);
        SaveList(writer, "heartGoodsData", heartGoodsData);
		// The key and value delegates must match the uint key type; the chapter map below uses
		// ushort instead.
		SaveDict (writer, "levelClearRewardMap", levelClearRewardMap, _save_uint3, _getlen_uint3);
		SaveDict (writer, "mapStageOpenPrice", mapStageOpenPrice, _save_ushort, _getlen_ushort);
		SaveSimple (writer, "cdnVersion", _cdnVersion, _save_UTF8, _getlen_UTF8);
        SaveSimple(writer, "luaScriptsVersion", _luaScriptsVersion, _save_UTF82, _getlen_UTF82);
        SaveSimple(writer, "loginClientVersion", _loginClientVersion, _save_UTF83, _getlen_UTF83);
        SaveSimple(writer, "sharePoolUrl", _sharePoolUrl, _save_UTF84, _getlen_UTF84);
		// functionList is saved last; the load side accepts it in any position because it
		// dispatches by key.
		SaveList(writer, "functionList", _functionList);
	}

    public string getReadableString()
    {
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat("【本地游戏信息】\r\n");
        builder.AppendFormat("  上次登录玩家：{0}\r\n", lastUserId);
        builder.AppendFormat("  最大开放章数：{0}\r\n", maxChapter);

        builder.AppendFormat("  游戏常数列表：\r\n");
        foreach (var item in constValues)
        {
            builder.AppendFormat("    {0}: {1}\r\n", item.name, item.value);
        }

        builder.AppendFormat("  每节通关奖励：\r\n");
        // Keys are copied and sorted because Dictionary enumeration order is not defined, so the
        // dump lists levels in ascending order.
        List<uint> indexes = new List<uint>(levelClearRewardMap.Keys);
        indexes.Sort();
        foreach (var item in indexes)
        {
            var reward = levelClearRewardMap[item];
			// The stored reward type is a raw number that is cast to CommonRewardType only for its
			// description.
			var rewardDesc = BaseTypes.RewardTypeToDesc((CommonRewardType)reward.nCommonRewardType);
            builder.AppendFormat("    {0,4}: {1} x {2}\r\n", item, rewardDesc, reward.nRewardAmount);
        }

        builder.AppendFormat("  每章解锁花费：\r\n");
        List<ushort> chapterIndexes = new List<ushort>(mapStageOpenPrice.Keys);
        chapterIndexes.Sort();
        foreach (var item in chapterIndexes)
        {
            // The column labels are fixed. Money type 2 fills the friend-coin column and type 1
            // fills the ruby column. For example, prices {1:10, 2:50} print "coin x 50 | ruby x
            // 10". Other types are ignored, a missing type shows 0, and a repeated type keeps its
            // last price.
            CommonRewardType type1 = CommonRewardType.CRT_FRIEND_COIN;
            CommonRewardType type2 = CommonRewardType.CRT_RUBY;
            int price1 = 0;
            int price2 = 0;

            List<STAGE_OPEN_PRICEINFO> prices = mapStageOpenPrice[item].stageOpenPrice;
            foreach (var price in prices)
            {
                if( price.nMoneyType == 2)
                {
                    price1 = price.nPrice;
                }
                else if (price.nMoneyType == 1)
                {
                    price2 = price.nPrice;
                }
            }

            // {0,4} right-aligns the chapter number and {2,-4} left-aligns the first price in four
            // characters, so the separators line up for prices up to four digits.
            builder.AppendFormat("    {0,4}: {1} x {2,-4} | {3} x {4}\r\n", item, 
                BaseTypes.RewardTypeToDesc(type1), price1,
                BaseTypes.RewardTypeToDesc(type2), price2);
        }
        builder.AppendFormat("  CDN版本号：{0}\r\n", _cdnVersion);
        builder.AppendFormat("  Lua脚本版本号：{0}\r\n", _luaScriptsVersion);
        builder.AppendFormat("  上次登录的客户端版本号：{0}\r\n", _loginClientVersion);
		builder.AppendFormat("  分享池URL：{0}\r\n", _sharePoolUrl);

        return builder.ToString();
    }

	/// <summary>
	/// dataChanged is raised only when the id actually differs. Setting the same id twice leaves
	/// the flag untouched the second time.
	/// </summary>
	public void setLastUserId( long userId )
	{
		if (lastUserId != userId)
		{
			lastUserId = userId;
			dataChanged = true;
		}
	}

	public long getLastUserId()
	{
		return lastUserId;
	}

	/// <summary>
	/// Same change check as setLastUserId; the parameter shadows the field, hence the this.
	/// qualifier.
	/// </summary>
	public void setMaxChapter( uint maxChapter )
	{
		if (this.maxChapter != maxChapter)
		{
			this.maxChapter = maxChapter;
			dataChanged = true;
		}
	}

	public uint getMaxChapter()
	{
		return maxChapter;
	}

	/// <summary>
	/// Stores the caller's dictionary reference itself and always raises dataChanged, even when the
	/// same map is passed again.
	/// </summary>
	public void setLevelClearRewardMap(Dictionary<uint, LEVEL_CLEAR_REWARD_INFO> levelClearRewardMap)
	{
		this.levelClearRewardMap = levelClearRewardMap;
		this.dataChanged = true;
	}

	/// <summary>
	/// Returns the live dictionary. Editing it changes the stored data but does not raise
	/// dataChanged in this class.
	/// </summary>
	public Dictionary<uint, LEVEL_CLEAR_REWARD_INFO> getLevelClearRewardMap()
	{
		return this.levelClearRewardMap;
	}

	public void setStageOpenPriceMap(Dictionary<ushort,STAGE_OPEN_PRICEINFO_LIST> mapStageOpenPrice)
	{
		this.mapStageOpenPrice = mapStageOpenPrice;
		this.dataChanged = true;
	}

	public Dictionary<ushort,STAGE_OPEN_PRICEINFO_LIST> getStageOpenPriceMap()
	{
		return this.mapStageOpenPrice;
	}

    // ============================= 游戏常数set/getnum =============================
    public void setConstValues(List<GameConstValue> constValues)
    {
        // Like the other collection setters, this keeps the reference and always marks the data
        // changed.
        this.constValues = constValues;
        this.dataChanged = true;
    }

    public List<GameConstValue> getConstValues()
    {
        return this.constValues;
    }
    // ============================= 游戏常数set/getend =============================

    // ============================= 道具商品信息 =============================
    public void setItemGoodsData(List<ItemGoodsData> data)
    {
        // The caller's list becomes the stored list, so the caller's later edits to it are
        // reflected in the next save.
        this.itemGoodsData = data;
        this.dataChanged = true;
    }

    public List<ItemGoodsData> getItemGoodsData()
    {
        return this.itemGoodsData;
    }
    // ============================= 道具商品信息 =============================

    // ============================= 体力商品信息 =============================
    public void setHeartGoodsData(List<HeartGoodsData> data)
    {
        this.heartGoodsData = data;
        dataChanged = true;
    }

    public List<HeartGoodsData> getHeartGoodsData()
    {
        return this.heartGoodsData;
    }
    // ============================= 体力商品信息 =============================

    public void SetCDNVersion(string value)
    {
        _cdnVersion = "1.0.0";
        dataChanged = true;
    }

    public string GetCDNVersion()
    {
        return "1.0.0";
    }

    public void SetLuaScriptsVersion(string value)
    {
        _luaScriptsVersion = "1.0.0";
        dataChanged = true;
    }

    public string GetLuaScriptsVersion()
    {
        return "1.0.0";
    }

    // 外包版中存储着刚登录的客户端版本，用来判断客户端是否为最新
    public void SetLoginClientVersion(string value)
    {
        // Stores the given value as-is and always marks the data changed, even if the value equals
        // the current one.
        _loginClientVersion = value;
        dataChanged = true;
    }

    public string GetLoginClientVersion()
    {
        return _loginClientVersion;
    }

    public void SetSharepoolUrl(string value)
    {
        _sharePoolUrl = value;
        dataChanged = true;
    }

    public string GetSharePoolUrl()
    {
        return _sharePoolUrl;
    }

	public void SetFunctionList(List<FunctionBean> functionList)
	{
		// Unlike the other fields, the function list is not included in getReadableString.
		_functionList = functionList;
		dataChanged = true;
	}

	public List<FunctionBean> GetFunctionList()
	{
		return _functionList;
	}
}
