/*
 * Holds the player's saved profile: account id, nickname, avatar, timer deadlines, current and
 * unlocked stage, asset and backpack counts, per-level medals and scores, and bonus-level reward
 * data. It stores these as named fields through the StorageBase helpers. There are two layouts.
 * SaveToStream and LoadFromStream cover every field for the local file. SaveToServerStream writes
 * a smaller set, which SyncServerData and updateServerData read back from Base64; in that set,
 * stage progress is reduced to a count. Methods that take server values overwrite local ones and
 * clear their dirty flags, while append and change methods record local edits as dirty so the
 * getDirty methods can collect them and clearDirtyFlag can reset them.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using RENVIVIA.Translator;

/// <summary>
/// Each tracked value that can be edited locally carries a dirty flag (on BaseValue, UserAsset and
/// UserStage), which separates edits waiting for upload from values last confirmed by the server.
/// </summary>
public class StorageUser : StorageBase
{
    /// <summary>
    /// Account id, set only by LoadFromStream and setUserVerify, and not part of the server layout.
    /// </summary>
    string strMid = string.Empty;
    public string nickName = string.Empty;
    /// <summary>
    /// Avatar kept as a string; the default "0" has the same decimal form produced when the legacy
    /// "headIcon" byte field is loaded.
    /// </summary>
    string headiconUrl = "0";
    /// <summary>
    /// currentStage and currentLevel each pair a key with a dirty flag; the changeCurrent methods
    /// set the flag and setStageLobbyInfo clears it.
    /// </summary>
    BaseValue currentStage = new BaseValue();
    BaseValue currentLevel = new BaseValue();
    /// <summary>
    /// Starts with key 1 instead of the default, so a profile that has not been loaded or updated
    /// still reports stage 1 as the last unlocked.
    /// </summary>
    BaseValue lastUnlockStage = new BaseValue { key = 1 };
    /// <summary>
    /// Balances keyed by reward type (the debug dump labels this group hearts, coins and diamonds);
    /// each UserAsset holds a count, a pending delta and a dirty flag.
    /// </summary>
    Dictionary<CommonRewardType, UserAsset> mapAsset = new Dictionary<CommonRewardType, UserAsset>();
    /// <summary>
    /// Backpack items, shaped like mapAsset and handled by parallel methods with the same rules.
    /// </summary>
    Dictionary<CommonRewardType, UserAsset> mapInven = new Dictionary<CommonRewardType, UserAsset>();
    /// <summary>
    /// Per-level progress keyed by level number; every entry added in this class has
    /// UserStage.level equal to its key.
    /// </summary>
    public Dictionary<int, UserStage> mapStage = new Dictionary<int, UserStage>();
    /// <summary>
    /// These three longs are printed by getReadableString as Unix timestamps; each setter raises
    /// dataChanged only when the value really changes.
    /// </summary>
    long heartRegainTime = 0;
    long moveBuffRemainTime = 0;
    long heartInfiniteTime = 0;
    /// <summary>
    /// Both bonus maps wrap a List&lt;byte&gt; in .value and are keyed by short; their setters
    /// merge into them instead of replacing them.
    /// </summary>
    Dictionary<short, BonusLevelReward> bonusLevelRewardMap = new Dictionary<short, BonusLevelReward>();
    Dictionary<short, BonusLEvelRewardStatus> bonusLevelRewardStatusMap = new Dictionary<short, BonusLEvelRewardStatus>();

    /// <summary>
    /// Written only to the local file layout; the server layout does not include it or _isGoodGuy.
    /// </summary>
    bool _isAllResDownloaded = false;

    /// <summary>
    /// 是否已经是好人
    /// </summary>
    bool _isGoodGuy = false;

    /// <summary>
    /// True while local edits wait for upload. It is recomputed from all dirty flags after a load,
    /// set by the append and change methods, and cleared by clearDirtyFlag.
    /// </summary>
    bool _dataDirty = false;
    /// <summary>
    /// Reads name/value pairs until the stream ends. Each name picks its decoder, so fields may
    /// come in any order, and unknown names are stepped over with SkipData. Fields missing from the
    /// stream keep their current values, so a load merges into existing state instead of resetting
    /// it.
    /// </summary>
    protected override void LoadFromStream(BinaryReader reader)
    {
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            switch (Serializer.LoadString(reader))
            {
                case "strMid":
                    strMid = LoadSimple(reader, Serializer.LoadString);
                    break;
                case "nickName":
                    nickName = LoadSimple(reader, Serializer.LoadStringUTF8);
                    break;
                case "headIcon":
                    // The legacy byte form of the avatar is stored as its decimal string, for
                    // example byte 7 becomes "7". A later "headiconUrl" field in the same stream
                    // overwrites it.
                    int headIconByte = LoadSimple(reader, Serializer.LoadByte);
                    headiconUrl = headIconByte.ToString();
                    break;
                case "heartRegainTime":
                    heartRegainTime = LoadSimple(reader, Serializer.LoadLong);
                    break;
                case "moveBuffRemainTime":
                    moveBuffRemainTime = LoadSimple(reader, Serializer.LoadLong);
                    break;
                case "heartInfiniteTime":
                    heartInfiniteTime = LoadSimple(reader, Serializer.LoadLong);
                    break;
                case "currentStage":
                    currentStage = LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "currentLevel":
                    currentLevel = LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "lastUnlockStage":
                    lastUnlockStage = LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "mapAsset":
                    mapAsset = LoadDict<CommonRewardType, UserAsset>(reader, UserAsset.LoadIntCommonRewardType);
                    break;
                case "mapInven":
                    mapInven = LoadDict<CommonRewardType, UserAsset>(reader, UserAsset.LoadIntCommonRewardType);
                    break;
                case "mapStage":
                    mapStage = LoadDict<int, UserStage>(reader, Serializer.LoadInt);
                    break;

                // SaveToStream writes the avatar under this name, so this string case is the one
                // current local files hit.
                case "headiconUrl":// 老的字段，用于数据兼容
                    headiconUrl = LoadSimple(reader, Serializer.LoadString);
                    break;
                case "isAllResDownloaded":
                    _isAllResDownloaded = LoadSimple(reader, Serializer.LoadBoolean);
                    break;
                case "isGoodGuy":
                    _isGoodGuy = LoadSimple(reader, Serializer.LoadBoolean);
                    break;
                case "bonusLevelRewardMap":
                    bonusLevelRewardMap = LoadDict<short, BonusLevelReward>(reader, Serializer.LoadShort);
                    break;
                case "bonusLevelRewardStatusMap":
                    bonusLevelRewardStatusMap = LoadDict<short, BonusLEvelRewardStatus>(reader, Serializer.LoadShort);
                    break;
                default:
                    SkipData(reader);
                    break;
            }
        }
        // Recomputed because the loaded BaseValues, assets, items and stages bring their own dirty
        // flags, so edits that were pending when the file was written stay pending after a reload.
        _dataDirty = checkDataDirty();
    }

    /// <summary>
    /// Decodes a Base64 payload and passes it to LoadFromStream, so it accepts the full local field
    /// set and merges it into current state.
    /// </summary>
    public void updateLocalDataByServerData(string str)
    {
        byte[] buffer = System.Convert.FromBase64String(str);
        // A payload shorter than 16 bytes is dropped with no change; otherwise the whole buffer is
        // parsed from its start, and length is not used again.
        int length = buffer.Length - 16;
        if (length < 0)
        {
            return;
        }
        MemoryStream ms = new MemoryStream(buffer);
        BinaryReader reader = new BinaryReader(ms);

        //系统属性
        LoadFromStream(reader);
        reader.Close();
        ms.Close();
        // Raised so the merged state counts as changed; _dataDirty was already recomputed inside
        // LoadFromStream.
        dataChanged = true;
    }

    /// <summary>
    /// Stage count taken from the last server-layout payload, set by both SyncServerData and
    /// updateServerData.
    /// </summary>
    public int ServerMapStage = 0;
    /// <summary>
    /// Applies a server-layout payload to local state and then writes the local file. Only the
    /// fields of that layout are handled, so strMid, avatar, timers and the two boolean flags stay
    /// as they were.
    /// </summary>
    public void SyncServerData(string str)
    {
        byte[] buffer = System.Convert.FromBase64String(str);
        int length = buffer.Length - 16;
        if (length < 0)
        {
            return;
        }
        MemoryStream ms = new MemoryStream(buffer);
        BinaryReader reader = new BinaryReader(ms);

        //系统属性
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            // Unlike LoadFromStream, there is no SkipData fallback here: the first unrecognized
            // name ends parsing, and any fields after it are not read.
            bool isStop = false;
            switch (Serializer.LoadString(reader))
            {
                case "nickName":
                    nickName = LoadSimple(reader, Serializer.LoadStringUTF8);
                    break;
                case "currentStage":
                    currentStage = LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "currentLevel":
                    currentLevel = LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "lastUnlockStage":
                    lastUnlockStage = LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "mapAsset":
                    mapAsset = LoadDict<CommonRewardType, UserAsset>(reader, UserAsset.LoadIntCommonRewardType);
                    break;
                case "mapInven":
                    mapInven = LoadDict<CommonRewardType, UserAsset>(reader, UserAsset.LoadIntCommonRewardType);
                    break;
                case "mapStage":
                    {
                        // In this layout mapStage is a plain int count, matching
                        // SaveToServerStream, which writes mapStage.Count.
                        ServerMapStage = LoadSimple(reader, Serializer.LoadInt);
                        #region 强制设置关卡星星数
                        // Per-level detail is rebuilt, not restored: levels 1 to N each get medal
                        // 3 and score 999999. A count of 3 yields entries 1, 2 and 3, and all
                        // earlier entries, dirty ones included, are discarded.
                        mapStage.Clear();
                        for (var i = 0; i < ServerMapStage; i++)
                        {
                            UserStage userStage = new UserStage();
                            userStage.level = i + 1;
                            userStage.medal = 3;
                            userStage.score = 999999;
                            mapStage.Add(i + 1, userStage);
                        }
                        #endregion
                    }
                    break;
                case "bonusLevelRewardMap":
                    bonusLevelRewardMap = LoadDict<short, BonusLevelReward>(reader, Serializer.LoadShort);
                    break;
                case "bonusLevelRewardStatusMap":
                    bonusLevelRewardStatusMap = LoadDict<short, BonusLEvelRewardStatus>(reader, Serializer.LoadShort);
                    break;
                default:
                    isStop = true;
                    break;
            }
            if (isStop) break;
        }
        reader.Close();
        ms.Close();
        dataChanged = true;
        // Writes the merged state to the local user file before returning.
        SaveToFile(LocalStorage.instance._userFilePath,false);
    }

    /// <summary>
    /// Parses the same server layout as SyncServerData but throws away every value except the stage
    /// count, which goes to ServerMapStage. Local fields, dataChanged and the file are not touched.
    /// Each field is still decoded so the reader moves on to the next name, and an unknown name
    /// ends parsing.
    /// </summary>
    public void updateServerData(string str)
    {
        byte[] buffer = System.Convert.FromBase64String(str);
        int length = buffer.Length - 16;
        if (length < 0)
        {
            return;
        }
        MemoryStream ms = new MemoryStream(buffer);
        BinaryReader reader = new BinaryReader(ms);

        //系统属性
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            bool isStop = false;
            switch (Serializer.LoadString(reader))
            {
                case "nickName":
                    LoadSimple(reader, Serializer.LoadStringUTF8);
                    break;
                case "currentStage":
                    LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "currentLevel":
                    LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "lastUnlockStage":
                    LoadSimple(reader, BaseMessage.Load<BaseValue>);
                    break;
                case "mapAsset":
                    LoadDict<CommonRewardType, UserAsset>(reader, UserAsset.LoadIntCommonRewardType);
                    break;
                case "mapInven":
                    LoadDict<CommonRewardType, UserAsset>(reader, UserAsset.LoadIntCommonRewardType);
                    break;
                case "mapStage":
                    ServerMapStage = LoadSimple(reader, Serializer.LoadInt);
                    break;
                case "bonusLevelRewardMap":
                    LoadDict<short, BonusLevelReward>(reader, Serializer.LoadShort);
                    break;
                case "bonusLevelRewardStatusMap":
                    LoadDict<short, BonusLEvelRewardStatus>(reader, Serializer.LoadShort);
                    break;
                default:
                    isStop = true;
                    break;
            }
            if (isStop) break;
        }
        reader.Close();
        ms.Close();
    }

    /// <summary>
    /// Builds the server-layout bytes in a new MemoryStream through SaveToServerStream.
    /// </summary>
    public byte[] GetServerStream()
    {
        MemoryStream ms = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(ms);
        SaveToServerStream(writer);

        byte[] data = ms.GetBuffer();
        return data;
    }

    /// <summary>
    /// Writes only the fields the server layout carries, each under its name. mapStage goes out as
    /// its entry count, so medals and scores are not sent in this form; SyncServerData rebuilds
    /// them from the count when reading.
    /// </summary>
    public void SaveToServerStream(BinaryWriter writer)
    {
        //nickName 用户昵称
        SaveSimple(writer, "nickName", nickName, Serializer.SaveStringUTF8, Serializer.GetStringLength);
        //currentStage	v4.4
        SaveSimple(writer, "currentStage", currentStage, BaseMessage.Save, BaseMessage.GetLength);
        //currentLevel	
        SaveSimple(writer, "currentLevel", currentLevel, BaseMessage.Save, BaseMessage.GetLength);
        //lastUnlockStage
        SaveSimple(writer, "lastUnlockStage", lastUnlockStage, BaseMessage.Save, BaseMessage.GetLength);
        //mapAsset
        SaveDict(writer, "mapAsset", mapAsset, UserAsset.SaveIntCommonRewardType, UserAsset.GetIntCommonRewardTypeLength);
        //mapInven
        SaveDict(writer, "mapInven", mapInven, UserAsset.SaveIntCommonRewardType, UserAsset.GetIntCommonRewardTypeLength);
        //mapStage
        SaveSimple(writer, "mapStage", mapStage.Count, Serializer.SaveInt, Serializer.GetIntLength);
        //bonusLevelRewardMap 关卡奖励
        SaveDict(writer, "bonusLevelRewardMap", bonusLevelRewardMap, Serializer.SaveShort, Serializer.GetShortLength);
        //bonusLevelRewardStatusMap 关卡奖励领取状态
        SaveDict(writer, "bonusLevelRewardStatusMap", bonusLevelRewardStatusMap, Serializer.SaveShort, Serializer.GetShortLength);
    }

    /// <summary>
    /// Writes every field under the names LoadFromStream reads. The avatar goes out as the string
    /// "headiconUrl" field, not the legacy byte, and mapStage is written as a full dictionary,
    /// unlike the server layout.
    /// </summary>
    protected override void SaveToStream(BinaryWriter writer)
    {
        //strMid 用户账户id
        SaveSimple(writer, "strMid", strMid, Serializer.SaveString, Serializer.GetStringLength);
        //nickName 用户昵称
        SaveSimple(writer, "nickName", nickName, Serializer.SaveStringUTF8, Serializer.GetStringLength);
        //headiconUrl 用户头像
        SaveSimple(writer, "headiconUrl", headiconUrl, Serializer.SaveString, Serializer.GetStringLength);
        //heartRegainTime 爱心按秒恢复，剩余恢复的截止时间 v1.0.6
        SaveSimple(writer, "heartRegainTime", heartRegainTime, Serializer.SaveLong, Serializer.GetLongLength);
        //moveBuffRemainTime 加三步截止时间 v1.0.6
        SaveSimple(writer, "moveBuffRemainTime", moveBuffRemainTime, Serializer.SaveLong, Serializer.GetLongLength);
        //heartInfiniteTime 无限爱心截止时间 v1.0.6
        SaveSimple(writer, "heartInfiniteTime", heartInfiniteTime, Serializer.SaveLong, Serializer.GetLongLength);
        //currentStage	v4.4
        SaveSimple(writer, "currentStage", currentStage, BaseMessage.Save, BaseMessage.GetLength);
        //currentLevel	
        SaveSimple(writer, "currentLevel", currentLevel, BaseMessage.Save, BaseMessage.GetLength);
        //lastUnlockStage
        SaveSimple(writer, "lastUnlockStage", lastUnlockStage, BaseMessage.Save, BaseMessage.GetLength);
        //mapAsset
        SaveDict(writer, "mapAsset", mapAsset, UserAsset.SaveIntCommonRewardType, UserAsset.GetIntCommonRewardTypeLength);
        //mapInven
        SaveDict(writer, "mapInven", mapInven, UserAsset.SaveIntCommonRewardType, UserAsset.GetIntCommonRewardTypeLength);
        //mapStage
        SaveDict(writer, "mapStage", mapStage, Serializer.SaveInt, Serializer.GetIntLength);
        //isAllResDownloaded	是否已下载完毕
        SaveSimple(writer, "isAllResDownloaded", _isAllResDownloaded, Serializer.SaveBoolean, Serializer.GetBooleanLength);
        //isGoodGuy //是否已同意用户协议
        SaveSimple(writer, "isGoodGuy", _isGoodGuy, Serializer.SaveBoolean, Serializer.GetBooleanLength);
        //bonusLevelRewardMap 关卡奖励
        SaveDict(writer, "bonusLevelRewardMap", bonusLevelRewardMap, Serializer.SaveShort, Serializer.GetShortLength);
        //bonusLevelRewardStatusMap 关卡奖励领取状态
        SaveDict(writer, "bonusLevelRewardStatusMap", bonusLevelRewardStatusMap, Serializer.SaveShort, Serializer.GetShortLength);
    }

    /// <summary>
    /// Raises the sync handler's own change flag, so that component also sees the user data as
    /// changed.
    /// </summary>
    protected override void SaveSuccess()
    {
        SyncUserDataHandler.Instance.dataChanged = true;
    }

    /// <summary>
    /// Builds a multi-line text dump of the profile. Each entry shows its value with its pending
    /// delta and dirty flag where it has one.
    /// </summary>
    public string getReadableString()
    {
        StringBuilder result = new StringBuilder();
        result.AppendFormat("【本地用户信息】\r\n");
        result.AppendFormat("  用户Mid  ：{0}\r\n", strMid);
        result.AppendFormat("  用户昵称 ：{0}\r\n", nickName);
        result.AppendFormat("  用户头像 ：{0}\r\n", headiconUrl);
        result.AppendFormat("  爱心回复 ：{0}\r\n", NetworkProxy.formatUnixTimeStamp(heartRegainTime));
        result.AppendFormat("  加三步截止时间 ：{0}\r\n", NetworkProxy.formatUnixTimeStamp(moveBuffRemainTime));
        result.AppendFormat("  无限爱心截止时间 ：{0}\r\n", NetworkProxy.formatUnixTimeStamp(heartInfiniteTime));
        result.AppendFormat("  当前章   ：{0,-6} | {1}\r\n", currentStage.key, currentStage.dirty);
        result.AppendFormat("  当前节   ：{0,-6} | {1}\r\n", currentLevel.key, currentLevel.dirty);
        result.AppendFormat("  已解锁章 ：{0,-6} | {1}\r\n", lastUnlockStage.key, lastUnlockStage.dirty);
        result.AppendFormat("  爱心、金币、钻石 ：\r\n");
        List<CommonRewardType> typeList = new List<CommonRewardType>(mapAsset.Keys);
        // Keys are copied into a list and sorted because Dictionary enumeration has no defined
        // order; this keeps the dump order stable.
        typeList.Sort();
        foreach (CommonRewardType type in typeList)
        {
            UserAsset asset = mapAsset[type];
            string desc = BaseTypes.RewardTypeToDesc(asset.type);
            result.AppendFormat("    {0} x {1,4} | {2,4} | {3}\r\n", desc, asset.count, asset.delta, asset.dirty);
        }
        result.AppendFormat("  背包道具 ：\r\n");
        typeList = new List<CommonRewardType>(mapInven.Keys);
        typeList.Sort();
        foreach (CommonRewardType type in typeList)
        {
            UserAsset asset = mapInven[type];
            string desc = BaseTypes.RewardTypeToDesc(asset.type);
            result.AppendFormat("    {0} x {1,4} | {2,4} | {3}\r\n", desc, asset.count, asset.delta, asset.dirty);
        }
        result.AppendFormat("  关卡信息 ：\r\n");
        List<int> levelList = new List<int>(mapStage.Keys);
        levelList.Sort();
        foreach (int level in levelList)
        {
            UserStage stage = mapStage[level];
            result.AppendFormat("    {0,4}: {1}牌, 分数 {2,-5} | {3}\r\n", level, BaseTypes.medalToDesc(stage.medal), stage.score, stage.dirty);
        }
        result.AppendFormat("  资源是否加载完成 ：{0}\r\n", _isAllResDownloaded.ToString());
        result.AppendFormat("  是否已同意用户协议：{0}\r\n", _isGoodGuy.ToString());
        return result.ToString();
    }

    /// <summary>
    /// Checks each dirty source in turn and stops at the first one found. The timers, flags and
    /// bonus reward maps have no dirty flags and are not checked.
    /// </summary>
    private bool checkDataDirty()
    {
        if (currentStage.dirty)
        {
            return true;
        }
        if (currentLevel.dirty)
        {
            return true;
        }
        if (lastUnlockStage.dirty)
        {
            return true;
        }
        if (isAssetsDirty())
        {
            return true;
        }
        if (isInvenDirty())
        {
            return true;
        }
        if (isStageDirty())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// LPCommon.isClearData forces false here. The same flag silences the overwrite errors in
    /// setAsset, setInvenItemCount and two of the setStageLobbyInfo checks.
    /// </summary>
    public bool isDataDirty()
    {
        if (LPCommon.isClearData)
        {
            return false;
        }
        return _dataDirty;
    }

    /// <summary>
    /// isAssetsDirty, isInvenDirty and isStageDirty each return true on the first dirty entry, and
    /// false for an empty map.
    /// </summary>
    private bool isAssetsDirty()
    {
        foreach (UserAsset item in mapAsset.Values)
        {
            if (item.dirty)
            {
                return true;
            }
        }
        return false;
    }

    private bool isInvenDirty()
    {
        foreach (UserAsset item in mapInven.Values)
        {
            if (item.dirty)
            {
                return true;
            }
        }
        return false;
    }

    private bool isStageDirty()
    {
        foreach (UserStage item in mapStage.Values)
        {
            if (item.dirty)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 清楚脏标记
    /// </summary>
    public void clearDirtyFlag()
    {
        // Resets every dirty flag and sets asset and item deltas to 0, but keeps counts, medals,
        // scores and keys, so the current values become the new confirmed baseline.
        currentStage.dirty = false;
        currentLevel.dirty = false;
        lastUnlockStage.dirty = false;

        foreach (UserAsset item in mapInven.Values)
        {
            item.dirty = false;
            item.delta = 0;
        }

        foreach (UserStage item in mapStage.Values)
        {
            item.dirty = false;
        }

        foreach (UserAsset item in mapAsset.Values)
        {
            item.dirty = false;
            item.delta = 0;
        }

        // Cleared directly instead of recomputed, since every source it sums up was just cleaned;
        // dataChanged is raised so the clean flags get saved.
        _dataDirty = false;
        dataChanged = true;
    }

    /// <summary>
    /// Applies a server item count. A missing type is inserted already equal to count, so the check
    /// after it finds nothing to do. An existing item is overwritten when its count differs, or it
    /// has a delta or dirty flag: count 5, delta +2, dirty, set to 7, logs an error (unless
    /// isClearData) and becomes count 7, delta 0, clean. _dataDirty is not recomputed here.
    /// </summary>
    public void setInvenItemCount(CommonRewardType type, int count)
    {
        // These two types are ignored by both set methods.
        if (type == CommonRewardType.CRT_SYSTEM_CLOSED ||
            type == CommonRewardType.CRT_SYSTEM_OPPENING)
        {
            return;
        }
        UserAsset item = null;
        if (!mapInven.TryGetValue(type, out item))
        {
            item = new UserAsset();
            item.type = type;
            item.count = count;
            item.delta = 0;
            item.dirty = false;
            mapInven.Add(type, item);
            dataChanged = true;
        }
        if (item.count != count || item.delta != 0 || item.dirty)
        {
            if (item.dirty && !LPCommon.isClearData)
            {
                UnityEngine.Debug.LogError("set dirty type " + type + " from " + item.count + " to " + count);
            }
            item.count = count;
            item.delta = 0;
            item.dirty = false;
            dataChanged = true;
        }
    }

    /// <summary>
    /// Same rules as setInvenItemCount, applied to mapAsset.
    /// </summary>
    public void setAsset(CommonRewardType type, int count)
    {
        if (type == CommonRewardType.CRT_SYSTEM_CLOSED ||
            type == CommonRewardType.CRT_SYSTEM_OPPENING)
        {
            return;
        }
        UserAsset item = null;
        if (!mapAsset.TryGetValue(type, out item))
        {
            item = new UserAsset();
            item.type = type;
            item.count = count;
            item.delta = 0;
            item.dirty = false;
            mapAsset.Add(type, item);
            dataChanged = true;
        }
        if (item.count != count || item.delta != 0 || item.dirty)
        {
            if (item.dirty && !LPCommon.isClearData)
            {
                UnityEngine.Debug.LogError("set dirty type " + type + " from " + item.count + " to " + count);
            }
            item.count = count;
            item.delta = 0;
            item.dirty = false;
            dataChanged = true;
        }
    }

    /// <summary>
    /// Returns 0 both for CRT_SYSTEM_CLOSED and for a type with no entry, so a missing item reads
    /// the same as one with count 0.
    /// </summary>
    public int getInvenItemCount(CommonRewardType type)
    {
        if (type == CommonRewardType.CRT_SYSTEM_CLOSED)
        {
            return 0;
        }
        UserAsset item = null;
        if (mapInven.TryGetValue(type, out item))
        {
            return item.count;
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as getInvenItemCount, against mapAsset.
    /// </summary>
    public int getAsset(CommonRewardType type)
    {
        if (type == CommonRewardType.CRT_SYSTEM_CLOSED)
        {
            return 0;
        }
        UserAsset item = null;
        if (mapAsset.TryGetValue(type, out item))
        {
            return item.count;
        }
        return 0;
    }

    /// <summary>
    /// Records a local change. The delta is added to both count and the pending delta, so after
    /// several calls delta is the net change since the last clean. Count 10, then -3 and +5, gives
    /// count 12, delta +2, dirty. Only existing entries change; an unknown type is logged and not
    /// created.
    /// </summary>
    public void appendInvenItemCount(CommonRewardType type, int delta)
    {
        if (type == CommonRewardType.CRT_SYSTEM_CLOSED)
        {
            UnityEngine.Debug.LogError("change count " + delta + " to unknown item type " + type);
            return;
        }
        // A zero delta returns before the lookup, so it neither marks anything dirty nor logs a
        // missing type.
        if (delta == 0)
        {
            return;
        }
        UserAsset item = null;
        if (mapInven.TryGetValue(type, out item))
        {
            item.delta += delta;
            item.count += delta;
            item.dirty = true;
            dataChanged = true;
            _dataDirty = true;
        }
        else
        {
            UnityEngine.Debug.LogError("change value " + delta + " to none exist type " + type + " !");
        }

    }

    /// <summary>
    /// Same rules as appendInvenItemCount, applied to mapAsset.
    /// </summary>
    public void appendAsset(CommonRewardType type, int delta)
    {
        if (type == CommonRewardType.CRT_SYSTEM_CLOSED)
        {
            UnityEngine.Debug.LogError("change count " + delta + " to unknown item type " + type);
            return;
        }
        if (delta == 0)
        {
            return;
        }
        UserAsset item = null;
        if (mapAsset.TryGetValue(type, out item))
        {
            item.delta += delta;
            item.count += delta;
            item.dirty = true;
            dataChanged = true;
            _dataDirty = true;
        }
        else
        {
            UnityEngine.Debug.LogError("change value " + delta + " to none exist type " + type + " !");
        }
    }

    /// <summary>
    /// Copies identity fields and the unlocked stage from a verify response, raising dataChanged
    /// only for fields that differ. lastUnlockStage.dirty is left as it was, unlike in
    /// setStageOpen.
    /// </summary>
    public void setUserVerify(RES_V120_UserVerify res)
    {
        if (strMid != res.strMid)
        {
            strMid = res.strMid;
            dataChanged = true;
        }
        if (nickName != res.name)
        {
            nickName = res.name;
            dataChanged = true;
        }
        if (headiconUrl != res.iconUrl)
        {
            headiconUrl = res.iconUrl;
            dataChanged = true;
        }
        if (lastUnlockStage.key != res.nLastUnlockStage)
        {
            lastUnlockStage.key = res.nLastUnlockStage;
            dataChanged = true;
        }
    }


    public string getStrMid()
    {
        return strMid;
    }

    public string getNickName()
    {
        return nickName;
    }

    public string getHeadIconUrl()
    {
        return headiconUrl;
    }

    /// <summary>
    /// These timer setters raise dataChanged only on a real change, and none of them touches
    /// _dataDirty.
    /// </summary>
    public void setHeartRegainTime(long heartRegainTime)
    {
        if (this.heartRegainTime != heartRegainTime)
        {
            this.heartRegainTime = heartRegainTime;
            dataChanged = true;
        }
    }

    public long getHeartRegainTime()
    {
        return heartRegainTime;
    }

    public void setMoveBuffRemainTime(long moveBuffRemainTim)
    {
        if (moveBuffRemainTime != moveBuffRemainTim)
        {
            moveBuffRemainTime = moveBuffRemainTim;
            dataChanged = true;
        }
    }

    public long getMoveBuffRemainTime()
    {
        return moveBuffRemainTime;
    }

    public void setHeartInfiniteTime(long heartInfiniteTim)
    {
        if (heartInfiniteTime != heartInfiniteTim)
        {
            heartInfiniteTime = heartInfiniteTim;
            dataChanged = true;
        }
    }

    public long getHeartInfiniteTime()
    {
        return heartInfiniteTime;
    }

    /// <summary>
    /// Applies a server result for one level. A new level is inserted clean. An existing level is
    /// overwritten only when the medal differs or it is dirty, and the score changes only along
    /// with it: stored medal 2 score 500, then setStageInfo(level, 2, 800), keeps score 500.
    /// </summary>
    public void setStageInfo(int level, int medal, int score)
    {
        UserStage item = null;
        if (!mapStage.TryGetValue(level, out item))
        {
            item = new UserStage();
            item.level = level;
            item.medal = medal;
            item.score = score;
            item.dirty = false;
            mapStage.Add(level, item);
            dataChanged = true;
        }
        if (item.medal != medal || item.dirty)
        {
            if (item.dirty)
            {
                UnityEngine.Debug.LogError("set dirty level " + level + " from " + item.medal + " to " + medal);
            }
            item.medal = medal;
            item.score = score;
            item.dirty = false;
            dataChanged = true;
        }
    }

    /// <summary>
    /// Records a local result. Medal and score are compared separately, and a difference in either
    /// marks the stage dirty. An unknown level is added already dirty, so getDirtyStages reports
    /// it.
    /// </summary>
    public void changeStage(int level, int medal, int score)
    {
        UserStage stage = null;
        if (mapStage.TryGetValue(level, out stage))
        {
            if (stage.medal != medal)
            {
                stage.medal = medal;
                stage.dirty = true;
                dataChanged = true;
                _dataDirty = true;
            }
            if (stage.score != score)
            {
                stage.score = score;
                stage.dirty = true;
                dataChanged = true;
                _dataDirty = true;
            }
        }
        else
        {
            stage = new UserStage();
            stage.dirty = true;
            stage.level = level;
            stage.medal = medal;
            stage.score = score;
            mapStage.Add(level, stage);
            dataChanged = true;
            _dataDirty = true;
        }
    }

    /// <summary>
    /// Returns the stored UserStage itself, or null. Edits made through it change mapStage without
    /// raising dataChanged or any dirty flag.
    /// </summary>
    public UserStage getStageInfo(int level)
    {
        UserStage item = null;
        if (mapStage.TryGetValue(level, out item))
        {
            return item;
        }
        return null;
    }

    /// <summary>
    /// Applies a lobby response from the server. Each of the three stage keys is overwritten and
    /// marked clean when it differs, with an error logged if a local edit is lost. The Logger lines
    /// mark progress through the steps.
    /// </summary>
    public void setStageLobbyInfo(RES_UserStageLobbyInfo_v244 res)
    {
        Logger.Log("==========setStageLobbyInfo==========");
        if (this.currentStage.key != res.nCurrentStage)
        {
            // This error is logged even under isClearData, unlike the currentLevel and
            // lastUnlockStage checks below.
            if (this.currentStage.dirty)
            {
                UnityEngine.Debug.LogError("set dirty var currentStage from " + this.currentStage.key + " to " + res.nCurrentStage);
            }
            this.currentStage.key = res.nCurrentStage;
            this.currentStage.dirty = false;
            dataChanged = true;
        }
        Logger.Log("==========1==========");

        if (this.currentLevel.key != res.nCurrentLevel)
        {
            if (this.currentLevel.dirty && !LPCommon.isClearData)
            {
                UnityEngine.Debug.LogError("set dirty var currentStage from " + this.currentLevel.key + " to " + res.nCurrentLevel);
            }
            this.currentLevel.key = res.nCurrentLevel;
            this.currentLevel.dirty = false;
            dataChanged = true;
        }
        Logger.Log("==========2==========");

        if (this.lastUnlockStage.key != res.nLastUnlockStage)
        {
            if (this.lastUnlockStage.dirty && !LPCommon.isClearData)
            {
                UnityEngine.Debug.LogError("set dirty var lastUnlockStage from " + this.lastUnlockStage.key + " to " + res.nLastUnlockStage);
            }
            this.lastUnlockStage.key = res.nLastUnlockStage;
            this.lastUnlockStage.dirty = false;
            dataChanged = true;
        }
        Logger.Log("==========3==========");

        if (isStageDirty())
        {
            UnityEngine.Debug.LogError("set level play info but stage is drity");
        }
        // The stage map is rebuilt from the response alone: any level missing there is dropped,
        // dirty ones included.
        this.mapStage.Clear();
        dataChanged = true;
        foreach (LEVEL_PLAYINFO item in res.levelPlayInfo.Values)
        {
            // The response gives no scores, so every rebuilt level ends with score 0. Since the
            // map was just cleared, each level is inserted clean by setStageInfo.
            setStageInfo(item.nLevel, item.nMedals, 0);
        }
        Logger.Log("==========4==========");
    }

    /// <summary>
    /// Converts stages to the protocol shape. Level is cast to short and medal to byte, and scores
    /// are left out.
    /// </summary>
    public Dictionary<short, LEVEL_PLAYINFO> getLevelPlayInfo()
    {
        Dictionary<short, LEVEL_PLAYINFO> result = new Dictionary<short, LEVEL_PLAYINFO>();
        foreach (UserStage item in mapStage.Values)
        {
            LEVEL_PLAYINFO levelPlayInfo = new LEVEL_PLAYINFO();
            levelPlayInfo.nLevel = (short)item.level;
            levelPlayInfo.nMedals = (byte)item.medal;
            result.Add(levelPlayInfo.nLevel, levelPlayInfo);
        }
        return result;
    }

    /// <summary>
    /// Uses the same overwrite-and-clean rule for lastUnlockStage as setStageLobbyInfo, but the
    /// overwrite error here is logged even under isClearData.
    /// </summary>
    public void setStageOpen(RES_StageOpen res)
    {
        if (this.lastUnlockStage.key != res.nUnlockStage)
        {
            if (this.lastUnlockStage.dirty)
            {
                UnityEngine.Debug.LogError("set dirty var lastUnlockStage from " + this.lastUnlockStage.key + " to " + res.nUnlockStage);
            }
            this.lastUnlockStage.key = res.nUnlockStage;
            this.lastUnlockStage.dirty = false;
            dataChanged = true;
        }
    }

    /// <summary>
    /// changeCurrentStage, changeCurrentLevel and changeLastUnlockStage are the local versions of
    /// the server setters: a different key is stored and marked dirty, and an equal key changes
    /// nothing.
    /// </summary>
    public void changeCurrentStage(int stage)
    {
        if (this.currentStage.key != stage)
        {
            this.currentStage.key = stage;
            this.currentStage.dirty = true;
            dataChanged = true;
            _dataDirty = true;
        }
    }

    public void changeCurrentLevel(int level)
    {
        if (this.currentLevel.key != level)
        {
            this.currentLevel.key = level;
            this.currentLevel.dirty = true;
            dataChanged = true;
            _dataDirty = true;
        }
    }

    public void changeLastUnlockStage(int stage)
    {
        if (this.lastUnlockStage.key != stage)
        {
            this.lastUnlockStage.key = stage;
            this.lastUnlockStage.dirty = true;
            dataChanged = true;
            _dataDirty = true;
        }
    }

    public int getCurrentStage()
    {
        return currentStage.key;
    }

    public int getCurrentLevel()
    {
        return currentLevel.key;
    }

    public int getLastUnlockStage()
    {
        return lastUnlockStage.key;
    }

    /// <summary>
    /// Applies server item counts one at a time through setInvenItemCount. Types missing from
    /// lstUserItem keep their current entries, and each unsigned count is cast to int.
    /// </summary>
    public void setUserInvenMap(Dictionary<CommonRewardType, USER_ITEM> lstUserItem)
    {
        if (isInvenDirty() && !LPCommon.isClearData)
        {
            UnityEngine.Debug.LogError("set user item list but asset is drity");
        }
        foreach (USER_ITEM item in lstUserItem.Values)
        {
            setInvenItemCount(item.nItemType, (int)item.nRemainCount);
        }

    }

    /// <summary>
    /// CRT_SYSTEM_CLOSED entries are left out, and counts are cast to uint for the protocol type.
    /// </summary>
    public Dictionary<CommonRewardType, USER_ITEM> getUserInvenMap()
    {
        Dictionary<CommonRewardType, USER_ITEM> result = new Dictionary<CommonRewardType, USER_ITEM>();
        foreach (UserAsset item in mapInven.Values)
        {
            if (item.type != CommonRewardType.CRT_SYSTEM_CLOSED)
            {
                USER_ITEM user_item = new USER_ITEM();
                user_item.nItemType = item.type;
                user_item.nRemainCount = (uint)item.count;
                result.Add(item.type, user_item);
            }
        }
        return result;
    }

    /// <summary>
    /// getDirtyAssets, getDirtyInvenItems and getDirtyStages each return a new map holding the
    /// stored objects themselves, so changes made through the result reach the stored entries.
    /// </summary>
    public Dictionary<CommonRewardType, UserAsset> getDirtyAssets()
    {
        Dictionary<CommonRewardType, UserAsset> dirtyMap = new Dictionary<CommonRewardType, UserAsset>();
        foreach (UserAsset item in mapAsset.Values)
        {
            if (item.dirty)
            {
                dirtyMap.Add(item.type, item);
            }
        }
        return dirtyMap;
    }

    public Dictionary<CommonRewardType, UserAsset> getDirtyInvenItems()
    {
        Dictionary<CommonRewardType, UserAsset> dirtyMap = new Dictionary<CommonRewardType, UserAsset>();
        foreach (UserAsset item in mapInven.Values)
        {
            if (item.dirty)
            {
                dirtyMap.Add(item.type, item);
            }
        }
        return dirtyMap;
    }

    public Dictionary<int, UserStage> getDirtyStages()
    {
        Dictionary<int, UserStage> dirtyMap = new Dictionary<int, UserStage>();
        foreach (UserStage item in mapStage.Values)
        {
            if (item.dirty)
            {
                dirtyMap.Add(item.level, item);
            }
        }
        return dirtyMap;
    }

    public bool getIsAllResDownloaded()
    {
        return _isAllResDownloaded;
    }

    public void setIsAllResDownloaded(bool value)
    {
        if (_isAllResDownloaded != value)
        {
            _isAllResDownloaded = value;
            dataChanged = true;
        }
    }

    public bool getIsGoodGuy()
    {
        return _isGoodGuy;
    }

    /// <summary>
    /// Unlike setIsAllResDownloaded, this raises dataChanged even when the value does not change.
    /// </summary>
    public void setIsGoodGuy(bool value)
    {
        _isGoodGuy = value;
        dataChanged = true;
    }

    /// <summary>
    /// The returned map is new, but its lists are the stored List&lt;byte&gt; instances, so
    /// changing one changes the stored reward data.
    /// </summary>
    public Dictionary<short, List<byte>> getBonusLevelRewardMap()
    {
        var ret = new Dictionary<short, List<byte>>();
        foreach (var reward in bonusLevelRewardMap)
        {
            ret.Add(reward.Key, reward.Value.value);
        }
        return ret;
    }

    /// <summary>
    /// Merges instead of replacing: each key in value is added, or overwritten with the caller's
    /// list instance, and keys absent from value stay. dataChanged is raised even for an empty
    /// input.
    /// </summary>
    public void setBonusLevelRewardMap(Dictionary<short, List<byte>> value)
    {
        foreach (var pair in value)
        {
            if (!bonusLevelRewardMap.ContainsKey(pair.Key))
            {
                BonusLevelReward newReward = new BonusLevelReward();
                newReward.value = pair.Value;
                bonusLevelRewardMap.Add(pair.Key, newReward);
            }
            else
            {
                bonusLevelRewardMap[pair.Key].value = pair.Value;
            }
        }
        dataChanged = true; 
    }

    /// <summary>
    /// Same sharing as getBonusLevelRewardMap: the lists in the result are the stored ones.
    /// </summary>
    public Dictionary<short, List<byte>> getBonusLevelRewardStatusMap()
    {
        var ret = new Dictionary<short, List<byte>>();
        foreach (var rewardStatus in bonusLevelRewardStatusMap)
        {
            ret.Add(rewardStatus.Key, rewardStatus.Value.value);
        }
        return ret;
    }

    /// <summary>
    /// Same merge rules as setBonusLevelRewardMap, applied to the claim-status map.
    /// </summary>
    public void setBonusLevelRewardStatusMap(Dictionary<short, List<byte>> value)
    {
        foreach (var pair in value)
        {
            if (!bonusLevelRewardStatusMap.ContainsKey(pair.Key))
            {
                BonusLEvelRewardStatus newReward = new BonusLEvelRewardStatus();
                newReward.value = pair.Value;
                bonusLevelRewardStatusMap.Add(pair.Key, newReward);
            }
            else
            {
                bonusLevelRewardStatusMap[pair.Key].value = pair.Value;
            }
        }
        dataChanged = true;
    }
}
