/*
 * Displays one mission objective as an icon with a remaining count or a check mark. SetMissionInfo
 * is the only entry point: it records the type and category, flags the stage as having loaded or
 * changed missions, hides every icon widget, then shows the count or check and enables the icon
 * layout that suits the type. The same category integer is read as a different enum for each
 * mission type, so the type must be set correctly for the icon to be right.
 */
using UnityEngine;

public class MissionItem : MonoBehaviour {
    public GameObject _check;
    public GameObject _plus;
    public UISprite _spriteLHS;
    public UISprite _spriteRHS;
    public UISprite _spriteSingle;
    public UISprite _spriteBoss;
    public GameObject _spriteThree;
    public UILabel _labelThreeCount;
    public UILabel _labelCount;
    /// <summary>
    /// Stays None until SetMissionInfo runs; it is not read anywhere else in this class.
    /// </summary>
    public MissionType _type = MissionType.None;
    /// <summary>
    /// Raw objective category. What it means depends on _type: a block colour, boss, cupcake, egg,
    /// special-block kind or collect index.
    /// </summary>
    public int _category; 

    void Start()
    {
        // The three-count label is hidden here, and nothing in this class shows it again.
        _labelThreeCount.gameObject.SetActive(false);
    }
	
	void Update () {
	
	}

    void OnDestroy()
    {
        // Drops the scene references so the destroyed item no longer holds its widgets.
        // _labelThreeCount and the enum fields are left untouched.
        _check = null;
        _spriteLHS = null;
        _spriteRHS = null;
        _spriteSingle = null;
        _spriteThree = null;
        _spriteBoss = null;
        _labelCount = null;
        _plus = null;
    }

    /// <summary>
    /// Can be called again on the same item; each call fully resets which widgets are visible, so
    /// no icons carry over from an earlier mission.
    /// </summary>
    public void SetMissionInfo( MissionType type, Mission.Objective obj)
    {
        _type = type;
        _category = obj.category;
        
        // The first call for a stage only sets firstload, and every later call sets changeMission.
        // For example, setting three items at level start leaves firstload true and changeMission
        // true after the second call.
        if (StageControl.instance._stage.firstload == false)
        {
            // 하나의 Level 내에서 최초 한번만 확인.
            StageControl.instance._stage.firstload = true;
        }
        else
        {
            // 하나의 Level 내에서 변화 여부 확인 가능.
            StageControl.instance._stage.changeMission = true;
        }

        // Hides every icon container first, so each case below only has to turn on the widgets it
        // uses.
        _plus.SetActive( false );
        _spriteSingle.gameObject.SetActive( false );
        _spriteThree.SetActive( false );
        _spriteLHS.gameObject.SetActive( false );
        _spriteRHS.gameObject.SetActive( false );
        _spriteBoss.gameObject.SetActive(false);
        // Jelly missions take their remaining count from BaseHold.jellyCount, not from obj.count.
        // A value of 5 shows "5" with the check hidden, while 0 or less hides the label and shows
        // the check.
        if (type == MissionType.JellyClear)
        {
            if(BaseHold.jellyCount > 0)
            {
                _labelCount.gameObject.SetActive(true);
                _labelCount.text = BaseHold.jellyCount.ToString();
                _check.SetActive(false);
            }
            else
            {
                _labelCount.gameObject.SetActive(false);
                _check.SetActive(true);
            }
        }
        else if (obj.count > 0 )
        {
            _labelCount.gameObject.SetActive(true);
            _labelCount.text = obj.count.ToString();
            _check.SetActive(false);
        }
        else
        {
            _labelCount.gameObject.SetActive(false);
            _check.SetActive(true);
        }

        switch (type)
        {
            case MissionType.BlockClear:
                _spriteSingle.gameObject.SetActive(true);
                // Casts the category to a block colour: Green gives "block_03". A value outside
                // these seven gives an empty sprite name.
                switch ((Category)obj.category)
                {
                    case Category.Yellow: _spriteSingle.spriteName = "block_01"; break;
                    case Category.Brown: _spriteSingle.spriteName = "block_02"; break;
                    case Category.Green: _spriteSingle.spriteName = "block_03"; break;
                    case Category.Blue: _spriteSingle.spriteName = "block_04"; break;
                    case Category.White: _spriteSingle.spriteName = "block_05"; break;
                    case Category.Pink: _spriteSingle.spriteName = "block_06"; break;
                    case Category.Red: _spriteSingle.spriteName = "block_07"; break;
                    default: _spriteSingle.spriteName = string.Empty; break;
                }
                // Resizes the sprite to the native size of the chosen image.
                _spriteSingle.MakePixelPerfect();
                break;

            case MissionType.JellyClear:
                _spriteSingle.gameObject.SetActive(true);
                _spriteSingle.spriteName = "blocks_remove_01";
                _spriteSingle.MakePixelPerfect();
                break;

            case MissionType.BossClear:
                _spriteBoss.gameObject.SetActive(true);
                // Most bosses are sized by MakePixelPerfect. Roboot and Ninja get fixed widths and
                // heights instead. The default sets only the name, so it keeps whatever size the
                // widget already had.
                switch ((BossCategory)obj.category)
                {
                    case BossCategory.Sally:
                        _spriteBoss.spriteName = "MissionSticker_sally";
                         _spriteBoss.MakePixelPerfect();  
                        break;
                    case BossCategory.Brown:
                        _spriteBoss.spriteName = "MissionSticker_brown";
                         _spriteBoss.MakePixelPerfect();   
                        break;
                    case BossCategory.Edward:
                        _spriteBoss.spriteName = "MissionSticker_leonard";
                         _spriteBoss.MakePixelPerfect();   
                        break;
                    case BossCategory.Moon:
                        _spriteBoss.spriteName = "MissionSticker_moon";
                         _spriteBoss.MakePixelPerfect();   
                        break;
                    case BossCategory.Cony:
                        _spriteBoss.spriteName = "MissionSticker_cony";
                         _spriteBoss.MakePixelPerfect();   
                        break;
                    case BossCategory.Star:
                        _spriteBoss.spriteName = "Event05_Block00";
                         _spriteBoss.MakePixelPerfect();   
                        break;
                    case BossCategory.Roboot:
                        _spriteBoss.spriteName = "Misstion_boss_roboot_icon";
                        _spriteBoss.width = 108;
                        _spriteBoss.height = 104;
                        break;
                    case BossCategory.Ninja:
                        _spriteBoss.spriteName = "Misstion_boss_icon";
                        _spriteBoss.width = 58;
                        _spriteBoss.height = 61;
                        break;
                    default: _spriteBoss.spriteName = "Event05_Block00"; break;
                }
                
                break;

            case MissionType.CakeMove:
                _spriteSingle.gameObject.SetActive(true);
                // Category is read as an Equipment value. Only the three cupcake kinds map to a
                // sprite, and the rest give an empty name.
                switch ((Equipment)obj.category)
                {
                    case Equipment.CupCake1: _spriteSingle.spriteName = "block_key_001"; break;
                    case Equipment.CupCake2: _spriteSingle.spriteName = "block_key_002"; break;
                    case Equipment.CupCake3: _spriteSingle.spriteName = "block_key_003"; break;
                    default: _spriteSingle.spriteName = string.Empty; break;
                }
                _spriteSingle.MakePixelPerfect();
                break;
            case MissionType.EggClear:
                _spriteSingle.gameObject.SetActive(true);
                // Category is read as an egg kind. Anything other than the three listed gives an
                // empty sprite name.
                switch ((Egg.EGG_CATEGORY)obj.category)
                {
                    case Egg.EGG_CATEGORY.SALLY: _spriteSingle.spriteName = "EggSally"; break;
                    case Egg.EGG_CATEGORY.EDWARD: _spriteSingle.spriteName = "EggEdward"; break;
                    case Egg.EGG_CATEGORY.LEONARD: _spriteSingle.spriteName = "EggLeonard"; break;
                    default: _spriteSingle.spriteName = string.Empty; break;
                }
                _spriteSingle.MakePixelPerfect();
                break;      

            case MissionType.HyperClear:
                // There is no default here, so an unlisted category leaves all icons hidden after
                // the reset above. Only Four calls MakePixelPerfect. The other cases keep the
                // widgets' existing sizes.
                switch ((HyperCategory)obj.category)
                {
                    case HyperCategory.Four: _spriteSingle.gameObject.SetActive(true); _spriteSingle.spriteName = "block_stripes"; _spriteSingle.MakePixelPerfect(); break;
                    // T uses the separate three-part icon group rather than a single sprite.
                    case HyperCategory.T: _spriteThree.SetActive(true); break;
                    case HyperCategory.I: _spriteSingle.gameObject.SetActive(true); _spriteSingle.spriteName = "block_item_rainbow"; break;
                    // The Comb cases show two icons joined by the plus sign. The left and right
                    // sprite names come from fixed names or from LevelStartPopup.ltx.
                    case HyperCategory.CombFF: _plus.SetActive(true); _spriteLHS.gameObject.SetActive(true); _spriteRHS.gameObject.SetActive(true); _spriteLHS.spriteName = "block_stripes"; _spriteRHS.spriteName = "block_stripes"; break;
                    case HyperCategory.CombFT: _plus.SetActive(true); _spriteLHS.gameObject.SetActive(true); _spriteRHS.gameObject.SetActive(true); _spriteLHS.spriteName = "block_stripes"; _spriteRHS.spriteName = LevelStartPopup.ltx; break;
                    case HyperCategory.CombFI: _plus.SetActive(true); _spriteLHS.gameObject.SetActive(true); _spriteRHS.gameObject.SetActive(true); _spriteLHS.spriteName = "block_stripes"; _spriteRHS.spriteName = "block_item_rainbow"; break;
                    case HyperCategory.CombLX: _plus.SetActive(true); _spriteLHS.gameObject.SetActive(true); _spriteRHS.gameObject.SetActive(true); _spriteLHS.spriteName = LevelStartPopup.ltx; _spriteRHS.spriteName = LevelStartPopup.ltx; break;
                    case HyperCategory.CombLI: _plus.SetActive(true); _spriteLHS.gameObject.SetActive(true); _spriteRHS.gameObject.SetActive(true); _spriteLHS.spriteName = LevelStartPopup.ltx; _spriteRHS.spriteName = "block_item_rainbow"; break;
                    case HyperCategory.CombII: _plus.SetActive(true); _spriteLHS.gameObject.SetActive(true); _spriteRHS.gameObject.SetActive(true); _spriteLHS.spriteName = "block_item_rainbow"; _spriteRHS.spriteName = "block_item_rainbow"; break;
                }
                break;
            case MissionType.Collect:
                _spriteSingle.gameObject.SetActive(true);
                // The sprite name is built from the category number: category 3 gives
                // "Event05_Block03", while a two-digit category such as 12 gives
                // "Event05_Block012".
                _spriteSingle.spriteName = "Event05_Block0" + obj.category;
                // Collect hides both the count and the check, whatever the count branch above
                // showed.
                _labelCount.gameObject.SetActive(false);
                _check.SetActive( false );
                break;
        }
    }
}
