/*
 * Styles one league board in a horizontal list by comparing the player's last level from LPCommon
 * with the league's level range. Boards the player has passed get the passed style, boards above
 * the player are dimmed, and the board in range is marked current with its light on. SetLeagueInfo
 * also writes the league and band text and shows only the arrows that lead to neighbouring boards,
 * so the caller must pass the item's place in the list.
 */
using UnityEngine;

public class HorizontalLeagueListItem : LPUIListItem
{
    public UISprite _spriteBG;	// 보드 배경
    public UISprite _spriteStar;// 보드의 별
    public UISprite _spriteRibbon;// 보드의 리본
    public UISprite _spriteText;// 보드의 텍스트
    public UILabel _labelRanking;	// [리그] 몇부 몇부
    public UILabel _labelBand;	// 몇부~몇부 레벨
    public GameObject _light;
    public GameObject _left;	// left
    public GameObject _right;	// right

    /// <summary>
    /// Drops the serialized references when the object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        _spriteBG = null;
        _spriteStar = null;
        _spriteRibbon = null;
        _labelRanking = null;
        _spriteText = null;
        _labelBand = null;
        _light = null;
        _left = null;
        _right = null;
    }

    public void SetLeagueInfo(LeagueInfo info, bool isFirst, bool isLast)
    {
        // The passed style applies only when the last level is above the league's maximum and this
        // is not the last board, e.g. last level 120 with a 100~110 league. On the last board that
        // case falls to the current branch instead. A league starting above the last level, e.g.
        // 130~150, gets the dimmed style with text at half alpha.
        if(LPCommon.instance.lastLevel > info._maxLevel && isLast == false)
        {
            _light.SetActive(false);
            _spriteBG.spriteName = "img_rangkingboard_active";
            _spriteStar.spriteName = "img_LVrangking_numbg01";
            _spriteRibbon.spriteName = "img_LVrangking_ribbon01";
            _labelRanking.color = new Color(123.0f/255.0f, 54.0f/255.0f, 0.0f);
            _labelRanking.effectColor = new Color(232.0f/255.0f, 160.0f/255.0f, 66.0f/255.0f);
            _labelBand.color = new Color(97.0f/255.0f, 31.0f/255.0f, 80.0f/255.0f);
            _spriteText.alpha = 1.0f;
        }
        else if(LPCommon.instance.lastLevel < info._minLevel)
        {
            _light.SetActive(false);
            _spriteBG.spriteName = "img_rangkingboard_inactive";
            _spriteStar.spriteName = "img_LVrangking_numbg03";
            _spriteRibbon.spriteName = "img_LVrangking_ribbon03";
            _labelRanking.color = new Color(69.0f/255.0f, 69.0f/255.0f, 69.0f/255.0f);
            _labelRanking.effectColor = new Color(220.0f/255.0f, 220.0f/255.0f, 220.0f/255.0f);
            _labelBand.color = new Color(44.0f/255.0f, 44.0f/255.0f, 44.0f/255.0f);
            _spriteText.alpha = 0.5f;
        }
        else
        {
            _light.SetActive(true);
            _spriteBG.spriteName = "img_rangkingboard_active";
            _spriteStar.spriteName = "img_LVrangking_numbg02";
            _spriteRibbon.spriteName = "img_LVrangking_ribbon02";
            _labelRanking.color  = new Color(213.0f/255.0f, 120.0f/255.0f, 0.0f);
            _labelRanking.effectColor = new Color(1.0f, 230.0f/255.0f, 180.0f/255.0f);
            _labelBand.color = new Color(97.0f/255.0f, 31.0f/255.0f, 80.0f/255.0f);
            _spriteText.alpha = 1.0f;
        }

        _labelRanking.text = info._league.ToString();
        _labelBand.text = string.Format("LV.{0}~{1}", info._minLevel, info._maxLevel);

        // When one board is both first and last, the first branch wins and the right arrow still
        // shows.
        if(isFirst)
        {
            _left.SetActive(false);
            _right.SetActive(true);
        }
        else if(isLast)
        {
            _left.SetActive(true);
            _right.SetActive(false);
        }
        else
        {
            _left.SetActive(true);
            _right.SetActive(true);
        }
    }
}
