/*
 * Fills a popup's reward slots, one per reward, with an item sprite, a position and a size, plus
 * an "x" count label.
 */
using UnityEngine;
using System.Collections.Generic;


public class WelcomeGiftPopup : LPCommonPopup
{
	/// <summary>
	/// Indexed in parallel with _rewardCount. SetInfo checks only this array's length, so
	/// _rewardCount must be at least as long.
	/// </summary>
	public UISprite[] _rewardItem;

	public UILabel[] _rewardCount;

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Rewards beyond the number of sprite slots are skipped. Slots past rewards.Count, or all
	/// slots for an empty list, keep whatever they showed before.
	/// </summary>
	public void SetInfo(List<RENVIVIAFixedReward> rewards)
	{
		for ( int i = 0; i < rewards.Count; i++ ) {
			if(_rewardItem.Length > i){
				SetReward( i, rewards[i].type, rewards[i].amount );
			}
		}
	}
	
	/// <summary>
	/// Each case sets the sprite name and a local offset. The sprite is then sized either by
	/// MakePixelPerfect, which uses its own native size, or by fixed SetDimensions values. A type
	/// not listed leaves the sprite as it was, but the count label is still written.
	/// </summary>
	public void SetReward(int index, CommonRewardType rewardType, int rewardAmount)
	{
		switch( rewardType ){
		// The move-3 sprite and the move-5 sprite both sit at (10, 10); most other items sit at x
		// 0.
		case CommonRewardType.CRT_ADDMOVE_THREE: // move 3
			_rewardItem[index].spriteName = "ingame item_move3_game";
			_rewardItem[index].transform.localPosition = new Vector3(10.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		case CommonRewardType.CRT_ADDMOVE_FIVE: // move 5
			_rewardItem[index].spriteName = "ingame_item_move5_game";
			_rewardItem[index].transform.localPosition = new Vector3(10.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		// Mix ball and rainbow ball get a fixed 68 by 68 size instead of their native size.
		case CommonRewardType.CRT_MIX_BALL: // mixball
			_rewardItem[index].spriteName = "ingame item_mixball_popup_001";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(68, 68);
			break;
		case CommonRewardType.CRT_HAMMER: // hammer
			_rewardItem[index].spriteName = "ingame_item_hammer_game";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		case CommonRewardType.CRT_MAGICSTICK: // magicstick
			_rewardItem[index].spriteName = "ingame_item_magic_stick_game";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		case CommonRewardType.CRT_RAINBOW_BALL: // rainbowball
			_rewardItem[index].spriteName = "ingame item_rainbow_popup_001";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(68, 68);
			break;		
		case CommonRewardType.CRT_REFRESH: // refresh
			_rewardItem[index].spriteName = "ingame_item_refresh_game";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		// Ruby is shifted 3 units left of the other items.
		case CommonRewardType.CRT_RUBY: // ruby
			_rewardItem[index].spriteName = "basic_ui_board_bt_icon_ruby";
			_rewardItem[index].transform.localPosition = new Vector3(-3.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		// Heart, friend coin, magic glove, bomb switch and both move buffs also use fixed sizes,
		// each with its own width and height.
		case CommonRewardType.CRT_HEART: // heart
			_rewardItem[index].spriteName = "failheart00";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(60, 53);
			break;
		case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR: // 주어지는 하트수 1개(유효기간 1시간)
			_rewardItem[index].spriteName = "heart_1hour";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR: // 주어지는 하트수 1개(유효기간 2시간)
			_rewardItem[index].spriteName = "heart_2hour";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].MakePixelPerfect();
			break;
		case CommonRewardType.CRT_FRIEND_COIN: // freindcoin
			_rewardItem[index].spriteName = "freindcoin_bonusmessage";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(60, 62);
			break;
		case CommonRewardType.CRT_MAGIC_HAND: // Magicglove
			_rewardItem[index].spriteName = "ingame-item_magicglove_game";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(71, 66);
			break;
		case CommonRewardType.CRT_BOMB_TRIGGER: // Bombswitch
			_rewardItem[index].spriteName = "ingame-item_bombswitch_game";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(65, 66);
			break;			
		case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR: // 주어지는 무브 수 1개(유효기간 1시간)
			_rewardItem[index].spriteName = "BuffMove1h";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(60, 71);
			break;
		case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR: // 주어지는 무브 수 1개(유효기간 2시간)
			_rewardItem[index].spriteName = "BuffMove2h";
			_rewardItem[index].transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
			_rewardItem[index].SetDimensions(60, 71);
			break;		
		}

		// Runs for every reward type. For example, an amount of 5 shows "x5".
		_rewardCount[index].text = "x" + rewardAmount.ToString();
	}
}
