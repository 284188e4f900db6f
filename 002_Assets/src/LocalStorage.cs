/*
 * Keeps the game's local save data in three binary files under Application.persistentDataPath. The
 * lazily created singleton loads a shared game file when it is built, and LoadUserConfig picks a
 * per-user config file and a log cache file. Most methods forward to StorageGame, StorageUser or
 * StorageLogs after a null check, and fall back to 0, false, an empty string or an empty
 * collection. Save methods copy server response objects into the files, and load methods fill
 * those objects back from the files. User-file setters only change memory; SaveAll,
 * setSynchronized, saveUserLog or switching users write it to disk.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 本地存储
/// </summary>
public class LocalStorage
{
    /// <summary>
    /// Created on first access to instance and never reset, so the paths and loaded data last for
    /// the life of the process.
    /// </summary>
    private static LocalStorage _inst = null;
    /// <summary>
    /// Zero means no user file has been loaded yet; isUserFileLoaded relies on this, and the
    /// per-user file names embed this number.
    /// </summary>
    long _userNo = 0;

    // <-- game.bin -->
    private string _gameFilePath = string.Empty; // 游戏文件.bin路径
    private StorageGame _gameFile = new StorageGame();

    // <-- user.bin -->
    public string _userFilePath = string.Empty; // 用户文件.bin路径
    /// <summary>
    /// Starts empty and is reused for every user, because LoadUserConfig reloads it in place
    /// instead of creating a new object.
    /// </summary>
    public StorageUser _userFile = new StorageUser();

    // <-- cache.bin -->
    private string _logsFilePath = string.Empty; // 日志文件.bin路径
    private StorageLogs _logsFile = new StorageLogs();

    /// <summary>
    /// Only the shared game file is loaded here; the user and log files wait for LoadUserConfig to
    /// supply a user number. A missing game file leaves a new StorageGame's defaults.
    /// </summary>
    public LocalStorage()
    {
        _gameFilePath = Application.persistentDataPath + "/game_xxaxc.bin";
        _gameFile.LoadFromFile(_gameFilePath);
    }

    public static LocalStorage instance
    {
        get
        {
            // Lazy creation with a plain null check; the first caller pays for reading the game
            // file from disk.
            if (_inst == null)
                _inst = new LocalStorage();
            return _inst;
        }
    }

    /// <summary>
    /// 载入UserNo的文件
    /// </summary>
    /// <param name="userNo"></param>
    public void LoadUserConfig(long userNo)
    {
        _userNo = userNo;

        // Writes the previous user's changes before the path is replaced. On the first call
        // _userFilePath is still empty, so SaveToFile returns without writing.
        if (_userFile != null)
        {
            _userFile.SaveToFile(_userFilePath);
        }
        // For user number 42 this gives persistentDataPath/42_conf_xxaxc.bin, and the log cache
        // below becomes 42_cache_xxaxc.bin.
        _userFilePath = Application.persistentDataPath + "/" + _userNo + "_conf_xxaxc.bin";
        // Existence is checked before loading; LoadFromFile returns early without creating a file,
        // so a missing file here marks a first login on this device.
        bool newUser = !System.IO.File.Exists(_userFilePath);
        _userFile.LoadFromFile(_userFilePath);
        _logsFilePath = Application.persistentDataPath + "/" + _userNo + "_cache_xxaxc.bin";
        _logsFile.LoadFromFile(_logsFilePath);

        // A first-time user starts with 999 hearts; setAsset only changes memory, so the value
        // reaches disk on the next save.
        if (newUser)
            _userFile.setAsset(CommonRewardType.CRT_HEART, 999);
    }

    /// <summary>
    /// 是否载入了用户文件
    /// </summary>
    /// <returns></returns>
    public bool isUserFileLoaded()
    {
        // Depends only on the user number, not on whether the file existed or held data, so a user
        // number of 0 reads as not loaded.
        return _userNo != 0;
    }

    // <-- Application Control -->

    public void SaveAll()
    {
        // Each SaveToFile writes only if its data changed since the last load or save. The log
        // cache is not written here because saveUserLog appends to it directly.
        _gameFile.SaveToFile(_gameFilePath);
        _userFile.SaveToFile(_userFilePath);
        TimeManager.instance.SaveLocalTime();
    }

    // <-- Apis -->

    /// <summary>
    /// 是否需要同步用户文件
    /// </summary>
    /// <returns></returns>
    public bool needSynchronize()
    {
        // Reports the user file's isDataDirty state; within this class only setSynchronized clears
        // it.
        if (_userFile == null) return false;
        return _userFile.isDataDirty();
    }

    public void setSynchronized()
    {
        // Call this once the server has the data: the dirty flag is cleared, the user file is
        // written, and the log cache is passed to EmptyLog with its path.
        if (_userFile != null) {
            _userFile.clearDirtyFlag();
            _userFile.SaveToFile(_userFilePath);
        }

        if (_logsFile != null) {
            _logsFile.EmptyLog(_logsFilePath);
        }
    }

    public byte[] getUserBytes()
    {
        if (_userFile != null) {
            // Returns the bytes on disk, not the in-memory state, so unsaved changes are not
            // included; null when the file is missing or shorter than 16 bytes.
            return _userFile.getBytes(_userFilePath);
        }
        return null;
    }

    /// <summary>
    /// 保存最近登录的用户id
    /// </summary>
    /// <param name="userId"></param>
    public void saveLastUserId(long userId)
    {
        if (_gameFile != null) {
            _gameFile.setLastUserId(userId);
        }
    }

    public long getLastUserId()
    {
        if (_gameFile != null) {
            return _gameFile.getLastUserId();
        }
        return 0;
    }

    // ---
    /// <summary>
    /// 保存RES_V120_UserVerify到文件
    /// </summary>
    /// <param name="res"></param>
    public void saveUserVerify(RES_V120_UserVerify res)
    {
        // Only a successful response (error code 0) is stored; a failed one leaves the saved
        // verification unchanged.
        if (_userFile != null && res.nErrCode == 0) {
            _userFile.setUserVerify(res);
        }
    }

    /// <summary>
    /// 从文件中载入RES_V120_UserVerify
    /// </summary>
    /// <param name="res"></param>
    public bool loadUserVerfity(RES_V120_UserVerify res)
    {
        // Fills the caller's object in place with the stored mid, nickname and icon URL; other
        // fields of res keep their values.
        if (_userFile == null) { return false; }

        res.strMid = _userFile.getStrMid();
        res.name = _userFile.getNickName();
        res.iconUrl = _userFile.getHeadIconUrl();

        return true;
    }

    public void saveMaxChapter(RES_MaxChapter res)
    {
        if (_gameFile != null) {
            _gameFile.setMaxChapter(res.maxChapter);
        }
    }

    public void loadMaxChapter(RES_MaxChapter res)
    {
        if (_gameFile != null) {
            res.maxChapter = _gameFile.getMaxChapter();
        }
    }

    public void saveAssetInfo(RES_V190_AssetSync res)
    {
        if (_userFile != null) {
            _userFile.setAsset(CommonRewardType.CRT_HEART, res.heart);
        }
    }

    /// <summary>
    /// 设置奖励
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public void setAsset(CommonRewardType type, int count)
    {
        if (_userFile != null) {
            _userFile.setAsset(type, count);
        }
    }

    public int getAsset(CommonRewardType type)
    {
        if (_userFile != null) {
            return _userFile.getAsset(type);
        }
        return 0;
    }

    public int getInvenItemCount(CommonRewardType type)
    {
        return (_userFile != null) ? _userFile.getInvenItemCount(type) : 0;
    }

    /// <summary>
    /// 增加INVEN
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public void appendInvenItem(CommonRewardType type, int value)
    {
        if (_userFile != null) {
            _userFile.appendInvenItemCount(type, value);
        }
    }

    /// <summary>
    /// 增加资产
    /// </summary>
    /// <param name="type"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public void appendAsset(CommonRewardType type, int value)
    {
        if (_userFile != null) {
            _userFile.appendAsset(type, value);
        }
    }

    public void saveMailBoxAssetInfo(RES_V1_ReceivePresentInMailBox res)
    {
        if (_userFile != null && res.nErrCode == 0) {
            CommonRewardType type = res.nRewardType;
            int amount = res.nRewardAmount;
            // Hearts, friend coins, ruby and the two system types are excluded and never enter the
            // inventory count here; every other reward type counts as an inventory item.
            if (type != CommonRewardType.CRT_SYSTEM_CLOSED && type != CommonRewardType.CRT_SYSTEM_OPPENING &&
                type != CommonRewardType.CRT_HEART && type != CommonRewardType.CRT_FRIEND_COIN && type != CommonRewardType.CRT_RUBY) {

                // Adds to the stored count instead of replacing it: with 3 held and a reward of 2,
                // the count saved is 5.
                int beforeCount = getInvenItemCount(type);
                int rewardAmount = beforeCount + amount;

                saveInvenItemInfo(type, rewardAmount);
            }
        }
    }

    /// <summary>
    /// 保存normal/special 背包模型到文件
    /// </summary>
    /// <param name="type"></param>
    /// <param name="rewardAmount"></param>
    public void saveInvenItemInfo(CommonRewardType type, int rewardAmount)
    {
        // Unlike the other wrappers this does not check _userFile for null.
        _userFile.setInvenItemCount(type, rewardAmount);
    }

    public void saveStageLobbyInfo(RES_UserStageLobbyInfo_v244 res)
    {
        if (_userFile != null) {
            // The response is split: stage progress goes to the user file and the function list to
            // the shared game file.
            _userFile.setStageLobbyInfo(res);
        }

        if (_gameFile != null) {
            _gameFile.SetFunctionList(res.functionList);
        }
    }

    public void saveLevelClearRewardList(RES_LevelClearRewardList res)
    {
        if (_gameFile != null) {
            _gameFile.setLevelClearRewardMap(res.levelClearRewardMap);
        }
    }

    public void saveStageOpenPriceInfo(RES_StageOpenPriceInfo res)
    {
        if (_gameFile != null) {
            _gameFile.setStageOpenPriceMap(res.mapStageOpenPrice);
        }
    }

    public void saveItemSync(RES_ItemSync res)
    {
        if (_userFile != null) {
            _userFile.setUserInvenMap(res.lstUserItem);
        }
    }
    /// <summary>
    /// 从文件中载入RES_UserStageLobbyInfo_v244
    /// </summary>
    /// <param name="res"></param>
    public void loadUserStageLobbyInfo(RES_UserStageLobbyInfo_v244 res)
    {
        if (_userFile != null) {
            // Stored ints are cast to short to fit the response fields.
            res.nCurrentLevel = (short)_userFile.getCurrentLevel();
            res.nCurrentStage = (short)_userFile.getCurrentStage() ;
            res.nLastUnlockStage = (short)_userFile.getLastUnlockStage();
            res.levelPlayInfo = _userFile.getLevelPlayInfo();
        }

        // Filled even without a user file, from the game file or as an empty list.
        res.functionList = getFunctionList();
    }

    public void loadLevelClearRewardList(RES_LevelClearRewardList res)
    {
        if (_gameFile != null) {
            res.levelClearRewardMap = _gameFile.getLevelClearRewardMap();
        }
    }

    public void loadStageOpenPriceInfo(RES_StageOpenPriceInfo res)
    {
        if (_gameFile != null) {
            res.mapStageOpenPrice = _gameFile.getStageOpenPriceMap();
        }
    }

    public void saveGameDataSync(RES_GameDataSync res)
    {
        if (_gameFile != null) {
            _gameFile.setConstValues(res.constValues);
            _gameFile.setItemGoodsData(res.itemGoodsDatas);
            _gameFile.setHeartGoodsData(res.heartGoodsDatas);
        }
    }

    public void loadGameDataSync(RES_GameDataSync res)
    {
        if (_gameFile != null) {
            res.constValues = _gameFile.getConstValues();
            res.itemGoodsDatas = _gameFile.getItemGoodsData();
            res.heartGoodsDatas = _gameFile.getHeartGoodsData();
        }
    }

    /// <summary>
    /// 保存UserLog到文件
    /// </summary>
    /// <param name="log"></param>
    public void saveUserLog(LocalBaseLog log)
    {
        if (log == null) { return; }

        if (_logsFile != null) {
            _logsFile.AppendLogToFile(log, _logsFilePath);
        }

        if (_userFile != null) {
            _userFile.SaveToFile(_userFilePath);
        }
    }

    public void savePlayLevelMain(RES_PlayLevelMain res)
    {
        if (_userFile != null && res.nErrCode == 0)
        {
            _userFile.setAsset(CommonRewardType.CRT_HEART, res.nHeart);
            // The inventory is replaced from ItemDataManage's current item dictionary, not from
            // the response; only the heart count comes from res.
            _userFile.setUserInvenMap(ItemDataManage.instance.GetDicItemConversionUSERITEM());
        }
    }

    public Dictionary<CommonRewardType,USER_ITEM> getUserItemMap ()
    {
        if (_userFile != null) {
            return _userFile.getUserInvenMap() ;
        }

        // A new empty dictionary when there is no user file, so callers can iterate without a null
        // check.
        return new Dictionary<CommonRewardType, USER_ITEM>();
    }

    /// <summary>
    /// 获取背包道具道具数量
    /// </summary>
    /// <param name="type"></param>
    public int getItemCount(CommonRewardType type)
    {
        return (_userFile != null) ? _userFile.getInvenItemCount(type) : 0;
    }

    /// <summary>
    /// 切换下一关
    /// </summary>
    public void changeStage(int level, int medal, int score)
    {
        if (_userFile != null) {
            _userFile.changeStage(level, medal, score);
        }
    }

    public UserStage getStageInfo(int level)
    {
        return (_userFile != null) ? _userFile.getStageInfo(level) : null;
    }

    public STAGE_OPEN_PRICEINFO_LIST getStageOpenPrice(ushort stage)
    {
        if (_gameFile != null) {
            Dictionary<ushort, STAGE_OPEN_PRICEINFO_LIST> dict = _gameFile.getStageOpenPriceMap();
            if (dict != null) {
                STAGE_OPEN_PRICEINFO_LIST value = null;
                // Returns null both when the price map is missing and when the stage has no entry.
                if (dict.TryGetValue(stage, out value)) {
                    return value;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 获取解锁到的stage
    /// </summary>
    /// <returns></returns>
    public int getLastUnlockStage()
    {
        return (_userFile != null) ? _userFile.getLastUnlockStage() : 0;
    }

    public void setLastUnlockStage(int stage)
    {
        if (_userFile != null) {
            _userFile.changeLastUnlockStage(stage);
        }
    }

    /// <summary>
    /// 获取解锁到的level
    /// </summary>
    /// <returns></returns>
    public int getCurrentLevel()
    {
        return (_userFile != null) ? _userFile.getCurrentLevel() : 0;
    }

    public void setCurrentLevel(int level)
    {
        if (_userFile != null) {
            _userFile.changeCurrentLevel(level);
        }
    }

    public void setHeartRegainTime(long heartRegainTime)
    {
        if (_userFile != null) {
            _userFile.setHeartRegainTime(heartRegainTime);
        }
    }

    public long getHeartRegainTime()
    {
        return (_userFile != null) ? _userFile.getHeartRegainTime() : 0;
    }

    public void setMoveBuffRemainTime(long moveBuffRemainTim)
    {
        if (_userFile != null) {
            _userFile.setMoveBuffRemainTime(moveBuffRemainTim);
        }
    }

    public long getMoveBuffRemainTime()
    {
        return (_userFile != null) ? _userFile.getMoveBuffRemainTime() : 0;
    }

    public void setHeartInfiniteTime(long heartInfiniteTim)
    {
        if (_userFile != null) {
            _userFile.setHeartInfiniteTime(heartInfiniteTim);
        }
    }

    public long getHeartInfiniteTime()
    {
        return (_userFile != null) ? _userFile.getHeartInfiniteTime() : 0;
    }
    /// <summary>
    /// 后台获取离线时间的同步协议
    /// </summary>
    public void LoadOfflineSync(REQ_OfflineDataSync req)
    {
        // Records the current user number as a string before the request is filled.
        LPCommon.UserName_OffLine = _userNo.ToString();
        if (_logsFile != null) {          
            // The log list is read back from the cache file on disk, so it holds only entries
            // already appended by saveUserLog.
            req.lstUserLogs = _logsFile.LoadFromFile(_logsFilePath);
        }
        if (_userFile != null) {
        }
    }

    public void saveUseGameItem(RES_UseGameInven res)
    {
        if (_userFile != null && res.nErrCode == 0) {
            _userFile.setUserInvenMap(ItemDataManage.instance.GetDicItemConversionUSERITEM());
        }
    }

    /// <summary>
    /// 保存道具数量
    /// </summary>
    /// <param name="type"></param>
    public void saveInventoryItem(CommonRewardType type, int count)
    {
        if (_userFile != null) {
            _userFile.setInvenItemCount(type, count);
        }
    }

    public void saveBuyGameItemGoods(RES_V130_BuyGameItemGoods res)
    {
        if (_userFile != null && res.nErrCode == 0) {          
            // Ruby and item counts are cast to int and replace the stored values instead of adding
            // to them.
            _userFile.setAsset(CommonRewardType.CRT_RUBY, (int)res.nRuby);
            _userFile.setInvenItemCount(res.nItemType, (int)res.nItemCount);
        }
    }

    public void savePlayLevelResult(RES_V200_PlayLevelResult res)
    {
        // Only a successful, completed play updates the stage record; failed or unfinished results
        // are ignored.
        if (_userFile != null && res.resultCode == 0 && res.isComplete) {
            _userFile.setStageInfo((int)res.levelId, res.medal, (int)res.score);
        }
    }

    public void saveStageOpen(RES_StageOpen res)
    {
        if (_userFile != null && res.nErrCode == 0) {
            _userFile.setStageOpen(res);
        }
    }

    public void setCDNVersion(string value)
    {
        if (_gameFile != null) {
            _gameFile.SetCDNVersion(value);
        }
    }

    public string getCDNVersion()
    {
        // Version and URL getters return string.Empty when the game file is absent.
        return (_gameFile != null) ? _gameFile.GetCDNVersion() : string.Empty;
    }

    public void setLuaScriptsVersion(string value)
    {
        if (_gameFile != null) {
            _gameFile.SetLuaScriptsVersion(value);
        }
    }

    public string getLuaScriptsVersion()
    {
        return (_gameFile != null) ? _gameFile.GetLuaScriptsVersion() : string.Empty;
    }

    public bool getIsAllResDownloaded()
    {
        // Boolean flags default to false when there is no user file.
        return _userFile == null ? false : _userFile.getIsAllResDownloaded();
    }

    public void setIsAllResDownloaded(bool value)
    {
        if (_userFile != null) {
            _userFile.setIsAllResDownloaded(value);
        }
    }

    public string getLoginClientVersion()
    {
        return (_gameFile != null) ? _gameFile.GetLoginClientVersion() : string.Empty;
    }


    public void setLoginClientVersion(string value)
    {
        if (_gameFile != null) {
            _gameFile.SetLoginClientVersion(value);
        }
    }

    public bool getIsGoodGuy()
    {
        return (_userFile == null) ? false : _userFile.getIsGoodGuy();
    }

    public void setIsGoodGuy(bool value)
    {
        if (_userFile != null) {
            _userFile.setIsGoodGuy(value);
        }
    }

    public string getSharePoolUrl()
    {
        return (_gameFile == null) ? string.Empty : _gameFile.GetSharePoolUrl();
    }

    public void setSharepoolUrl(string value)
    {
        if (_gameFile != null) {
            _gameFile.SetSharepoolUrl(value);
        }
    }

    public void saveBonusLevelRewardMap(Dictionary<short, List<byte>> value)
    {
        if (_userFile != null) {
            _userFile.setBonusLevelRewardMap(value);
        }
    }

    public Dictionary<short, List<byte>> getBonusLevelRewardMap()
    {
        if (_userFile != null) {
            return _userFile.getBonusLevelRewardMap();
        }

        // A new dictionary is returned on each call, so changing it does not affect stored data.
        return new Dictionary<short, List<byte>>();
    }

    public void saveBonusLevelRewardStatusMap(Dictionary<short, List<byte>> value)
    {
        if (_userFile != null) {
            _userFile.setBonusLevelRewardStatusMap(value);
        }
    }

    public Dictionary<short, List<byte>> getBonusLevelRewardStatusMap()
    {
        if (_userFile != null) {
            return _userFile.getBonusLevelRewardStatusMap();
        }

        return new Dictionary<short, List<byte>>();
    }

    public List<FunctionBean> getFunctionList()
    {
        if (_gameFile != null) {
            return _gameFile.GetFunctionList();
        }

        return new List<FunctionBean>();
    }
}
