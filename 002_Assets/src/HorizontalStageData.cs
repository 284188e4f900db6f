/*
 * Holds one chapter's map data: display strings and colors, level range, unlock costs, and lists
 * of levels, roads, decorations, animations and other scene pieces. Server replies fill it in:
 * SetUserStageLobbyInfo copies per-level play info into matching levels and the bonus level, and
 * SetStageOpenPriceInfo sets unlock costs by money type. RemoveAll drops the references, unloads
 * the intro texture through LPDownload and empties every list.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorizontalStageData
{
    private Texture2D _introTexture;

    public string chapter = "00";
    public string title = "New Chapter";
    public string intro = string.Empty;
    public Color32 titleColor = new Color32(63, 27, 3, 255);
    public Color32 titleShadow = new Color32(224, 167, 105, 255);
    public int startLevel;
    public int endLevel;
    public int rubyCost;
    public int coinCost;
    public int helpCost;
    public int keysCost;
    public int index = -1;
    public bool isLocked = true;
    public GateData gate;
    public BonusData bonus;

    public List<LevelData> lstLevel = new List<LevelData>();
    public List<LevelNumData> lstLevelNum = new List<LevelNumData>();
    public List<RoadData> lstRoad = new List<RoadData>();
    public List<DecoData> lstDeco = new List<DecoData>();
    public List<DecoData> lstBG = new List<DecoData>();
    public List<AniData> lstAni = new List<AniData>();
    public List<SpriteData> lstSprite = new List<SpriteData>();
    public List<BalloonData> lstBalloon = new List<BalloonData>();
    public List<DecoData> lstIntroDeco = new List<DecoData>();
    public List<AniData> lstIntroAni = new List<AniData>();
    public List<SpriteData> lstIntroSprite = new List<SpriteData>();
    public List<BalloonData> lstIntroBalloon = new List<BalloonData>();
    public List<MapData> lstMap = new List<MapData>();
    public List<EffectData> lstEffect = new List<EffectData>();
    public Texture2D introTexture
    {
        get
        {
            return _introTexture;
        }
        set
        {
            // Keeps intro in step with the texture, holding its name, or an empty string when the
            // texture is set to null.
            _introTexture = value;

            if (_introTexture != null)
            {
                intro = _introTexture.name;
            }
            else
            {
                intro = string.Empty;
            }
        }
    }

    public int levelCount
    {
        get
        {
            return lstLevel.Count;
        }
    }

    //리소스 정리하기
    public void RemoveAll()
    {
        // Only references, lists and the texture are reset here; costs, isLocked, index and the
        // text fields keep their values.
        gate = null;
        bonus = null;

        if(_introTexture != null)
        {
            // The texture reference is dropped even when no LPDownload instance exists to unload
            // it.
            if (LPDownload.instance != null)
            {
                LPDownload.instance.Unload(LPDownload.eResourceType.CHAPTER, _introTexture.name);
            }

            _introTexture = null;
        }

        lstLevel.Clear();
        lstLevelNum.Clear();
        lstRoad.Clear();
        lstDeco.Clear();
        lstBG.Clear();
        lstBalloon.Clear();
        lstAni.Clear();
        lstSprite.Clear();
        lstIntroDeco.Clear();
        lstIntroAni.Clear();
        lstIntroSprite.Clear();
        lstIntroBalloon.Clear();
        lstMap.Clear();
        lstEffect.Clear();
    }

    public bool isAllGoldGrade
    {
        get
        {
            // A null or empty level list gives false, so a chapter with no levels never counts as
            // all gold.
            if(lstLevel == null || lstLevel.Count == 0)
            {
                return false;
            }

            bool bReturn = true;
            foreach(LevelData ld in lstLevel)
            {
                // Every level needs a medal of 3 or more; with medals 3, 3, 2 the loop stops at
                // the third level and returns false.
                if(ld.medal < 3)
                {
                    bReturn = false;
                    break;
                }
            }

            return bReturn;
        }
    }

    public int GetLevelCount()
    {
        return lstLevel.Count;
    }

    public void SetUserStageLobbyInfo(RES_UserStageLobbyInfo_v244 msg)
    {
        if(msg == null)
            return;

        if (msg.levelPlayInfo == null)
        {
            Logger.Log("levelPlayInfo is null");
            return;
        }

        // The chapter is unlocked as soon as the reply carries play info, even if none of its
        // levels match a key.
        isLocked = false;
        foreach (var v in lstLevel)
        {
            LEVEL_PLAYINFO levelPlayInfo = null;
            int lv = v.level;
            // Keys are shorts, so level numbers are cast; a level of 40000 wraps to -25536 and
            // won't match. Levels without an entry keep their earlier info.
            if (msg.levelPlayInfo.ContainsKey((short)lv))
            {
                levelPlayInfo = msg.levelPlayInfo[(short)lv];
                v.SetInfo(levelPlayInfo);
            }
        }

        if(bonus != null)
        {
            LEVEL_PLAYINFO levelPlayInfo = null;
            int lv = bonus.level;
            if (msg.levelPlayInfo.ContainsKey((short)lv))
            {
                levelPlayInfo = msg.levelPlayInfo[(short)lv];
                bonus.SetInfo(levelPlayInfo);
            }
        }
    }

    public void SetStageOpenPriceInfo(STAGE_OPEN_PRICEINFO_LIST list)
    {
        if (list == null) return;
        for(int i = 0; i < list.stageOpenPrice.Count; ++i)
        {
            // If a money type appears twice, the later price wins; types not listed, coin among
            // them, leave their cost unchanged.
            switch((ChapterUnlockRequirementType)list.stageOpenPrice[i].nMoneyType)
            {
                case ChapterUnlockRequirementType.FRIEND_HELP: helpCost = list.stageOpenPrice[i].nPrice; break;
                case ChapterUnlockRequirementType.KEY: keysCost = list.stageOpenPrice[i].nPrice; break;
                case ChapterUnlockRequirementType.RUBY: rubyCost = list.stageOpenPrice[i].nPrice; break;
                default: continue;
            }
        }
    }
}
