/*
 * Static helpers that turn game enum and integer codes into short Chinese display labels, and map
 * in-game item kinds to reward kinds; each one is a switch that ends in a fallback value for
 * unlisted input.
 */
using static Stage;

public class BaseTypes
{
	public static string medalToDesc(int medal)
	{
		// Only 1, 2 and 3 have labels; 0, negatives and anything above 3 fall through to the
		// shared fallback label below.
		switch (medal) 
		{
			case 1: return "铜";
			case 2: return "银";
			case 3: return "金";
			default:
				break;
		}
		return "无";
	}

	public static string LogTypeToDesc(LocalLogType type)
	{
		switch (type) 
		{
		case LocalLogType.Coin:
			return "金币变化";
		case LocalLogType.Heart:
			return "爱心变化";
		case LocalLogType.Item:
			return "道具变化";
		case LocalLogType.Level:
			return "等级变化";
		case LocalLogType.Login:
			return "离线登录";
		case LocalLogType.StageOpen:
			return "章节解锁";
		}
		return "未知操作";
	}

	public static string RewardTypeToDesc(CommonRewardType type)
	{
		// Most labels are padded with trailing spaces to four character cells, so a two-character
		// label gets four spaces and a three-character one gets two.
		switch (type) 
		{
		case CommonRewardType.CRT_HEART:
			return "爱心    ";
		case CommonRewardType.CRT_RUBY:
			return "宝石    ";
		case CommonRewardType.CRT_FRIEND_COIN:
			return "金币    ";
		case CommonRewardType.CRT_ADDMOVE_THREE:
			return "加三步  ";
		case CommonRewardType.CRT_RAINBOW_BALL:
			return "彩虹球  ";
		case CommonRewardType.CRT_MIX_BALL:
			return "混合球  ";
		case CommonRewardType.CRT_HAMMER:
			return "空气锤  ";
		case CommonRewardType.CRT_MAGICSTICK:
			return "魔法棒  ";
		case CommonRewardType.CRT_ADDMOVE_FIVE:
			return "加五步  ";
		case CommonRewardType.CRT_REFRESH:
			return "大风吹  ";
		case CommonRewardType.CRT_MAGIC_HAND:
			return "魔法手套";
		case CommonRewardType.CRT_BOMB_TRIGGER:
			return "炸弹开关";
		case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
			return "爱心1H  ";
		case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
			return "加三步1H";
		case CommonRewardType.CRT_MAP_KEY:
			return "钥匙";
		}
		return "未知奖励";
	}

	public static CommonRewardType InGameItemTypeToRewardType(ItemTypeInGame type)
	{
		// PlusTurn maps to the five-move reward; any kind not listed here, including enum values
		// added later, yields NONE.
		switch (type) 
		{
		case ItemTypeInGame.BombTrigger:
			return CommonRewardType.CRT_BOMB_TRIGGER;
		case ItemTypeInGame.Hammer:
			return CommonRewardType.CRT_HAMMER;
		case ItemTypeInGame.MagicSwap:
			return CommonRewardType.CRT_MAGIC_HAND;
		case ItemTypeInGame.MagicWand:
			return CommonRewardType.CRT_MAGICSTICK;
		case ItemTypeInGame.PlusTurn:
			return CommonRewardType.CRT_ADDMOVE_FIVE;
		case ItemTypeInGame.Refresh:
			return CommonRewardType.CRT_REFRESH;
		}
		return CommonRewardType.NONE;
	}
}
