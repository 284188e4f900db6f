/*
 * Maps reward types to display data: a localized item name, a localized description, and a sprite
 * name that can be applied to an NGUI UISprite. The name and sprite lookups cover the same
 * seventeen types, and both return an empty string for any type outside them.
 */
using UnityEngine;

public class ItemUtils
{
	public static string GetItemName(CommonRewardType type)
	{
		string rewardStr = string.Empty;

		switch (type)
		{
			case CommonRewardType.CRT_ADDMOVE_THREE: rewardStr = "lobby_item_add_move"; break;
			case CommonRewardType.CRT_ADDMOVE_FIVE: rewardStr = "lobby_item_add5_string"; break;
			case CommonRewardType.CRT_MIX_BALL: rewardStr = "lobby_item_mix_ball"; break;
			case CommonRewardType.CRT_HAMMER: rewardStr = "lobby_item_hammer_string"; break;
			case CommonRewardType.CRT_MAGICSTICK: rewardStr = "lobby_item_magicwand_string"; break;
			case CommonRewardType.CRT_RAINBOW_BALL: rewardStr = "lobby_item_rainbow_ball"; break;
			case CommonRewardType.CRT_REFRESH: rewardStr = "lobby_item_refresh_string"; break;
			case CommonRewardType.CRT_RUBY: rewardStr = "cm_ruby"; break;
			case CommonRewardType.CRT_HEART: rewardStr = "cm_heart"; break;
			case CommonRewardType.CRT_FRIEND_COIN: rewardStr = "cm_friendcoin"; break;
			case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR: rewardStr = "cm_timebase_heart_1hour"; break;
			case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR: rewardStr = "cm_timebase_heart_2hour"; break;
			case CommonRewardType.CRT_MAGIC_HAND: rewardStr = "lobby_item_magicglove_string"; break;
			case CommonRewardType.CRT_BOMB_TRIGGER: rewardStr = "lobby_item_bombtrigger_string"; break;
			case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR: rewardStr = "lobby_item_move_buff_free_1h_string"; break;
			case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR: rewardStr = "lobby_item_move_buff_free_2h_string"; break;
			case CommonRewardType.CRT_MAP_KEY: rewardStr = "lobby_item_mapkey_string"; break;
		}
		// Unmapped types skip Localization.Get and return the empty string directly.
		if (rewardStr != string.Empty) return Localization.Get(rewardStr);
		return rewardStr;
	}

	public static string GetItemDesc(CommonRewardType retype)
	{

		// The key is built from the enum's numeric value, not its name; a type whose value is 3
		// reads lb_Inventoryitem_des_3, so renumbering the enum changes which description is
		// shown.
		string txt = Localization.Get("lb_Inventoryitem_des_" + (int)retype);

		return txt;
	}

	public static string GetSpriteNameByRewardType(CommonRewardType reward)
	{
		string name = string.Empty;
		switch (reward)
		{
			case CommonRewardType.CRT_ADDMOVE_THREE: name = "move3"; break;
			case CommonRewardType.CRT_ADDMOVE_FIVE: name = "move5"; break;
			case CommonRewardType.CRT_MIX_BALL: name = "mixball"; break;
			case CommonRewardType.CRT_HAMMER: name = "hammer"; break;
			case CommonRewardType.CRT_MAGICSTICK: name = "magicstick"; break;
			case CommonRewardType.CRT_RAINBOW_BALL: name = "rainbow"; break;
			case CommonRewardType.CRT_REFRESH: name = "refresh"; break;
			case CommonRewardType.CRT_RUBY: name = "ruby"; break;
			case CommonRewardType.CRT_HEART: name = "heart"; break;
			case CommonRewardType.CRT_FRIEND_COIN: name = "coin"; break;
			case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR: name = "heart1h"; break;
			case CommonRewardType.CRT_TIMEBASE_FREEHEART_2HOUR: name = "heart2h"; break;
			case CommonRewardType.CRT_MAGIC_HAND: name = "magicglove"; break;
			case CommonRewardType.CRT_BOMB_TRIGGER: name = "bombtrigger"; break;
			case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR: name = "move1h"; break;
			case CommonRewardType.CRT_MOVE_BUFF_FREE_2HOUR: name = "move2h"; break;
			case CommonRewardType.CRT_MAP_KEY: name = "key"; break;
		}

		return name;
	}


	/// <summary>
	/// An unmapped type sets spriteName to the empty string.
	/// </summary>
	public static void SetRewardTypeSprite(CommonRewardType rewardtype, UISprite spr)
	{
		spr.spriteName = GetSpriteNameByRewardType(rewardtype);
	}

	/// <summary>
	/// Sets the sprite first and resizes afterwards, so the given size replaces whatever dimensions
	/// the sprite had.
	/// </summary>
	public static void SetRewardTypeSprite(CommonRewardType rewardtype, UISprite spr, Vector2 size)
	{
		SetRewardTypeSprite(rewardtype, spr);
		// Casting truncates toward zero, so a size of 64.9 by 32.5 becomes 64 by 32.
		spr.SetDimensions((int)size.x, (int)size.y);
	}
}
