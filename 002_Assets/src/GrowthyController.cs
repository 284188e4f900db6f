/*
 * Maps a reward item type to a fixed item code string. For several types, a count of 5 picks a
 * different code. The lookup is one static method, so callers use it without any instance of the
 * component.
 */
using UnityEngine;

public class GrowthyController : MonoBehaviour
{
    /// <summary>
    /// Returns the code for itemType. itemCount matters only for types that have a separate code
    /// for a count of exactly 5, and its default of 0 picks the ordinary code.
    /// </summary>
    public static string GetCodeItemType(CommonRewardType itemType, int itemCount = 0)
    {
        string name = string.Empty;
        switch (itemType)
        {
            case CommonRewardType.CRT_ADDMOVE_THREE:
                name = "ITEM_3";
                break;
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                name = "ITEM_12";
                // A count of 5 gives ITEM_13, and any other count, such as 1 or 10, keeps ITEM_12.
                // Each case below with an itemCount check follows the same rule, so CRT_HAMMER
                // with 5 gives ITEM_9 and with 3 gives ITEM_8.
                if (itemCount == 5)
                    name = "ITEM_13";
                break;
            case CommonRewardType.CRT_RAINBOW_BALL:
                name = "ITEM_4";
                if (itemCount == 5)
                    name = "ITEM_5";
                break;
            case CommonRewardType.CRT_MIX_BALL:
                name = "ITEM_6";
                if (itemCount == 5)
                    name = "ITEM_7";
                break;
            case CommonRewardType.CRT_HAMMER:
                name = "ITEM_8";
                if (itemCount == 5)
                    name = "ITEM_9";
                break;
            case CommonRewardType.CRT_REFRESH:
                name = "ITEM_14";
                if (itemCount == 5)
                    name = "ITEM_15";
                break;
            case CommonRewardType.CRT_MAGICSTICK:
                name = "ITEM_10";
                if (itemCount == 5)
                    name = "ITEM_11";
                break;
            case CommonRewardType.IT_FAILMOVE:
                name = "ITEM_20";
                break;
            case CommonRewardType.IT_FAILBOMB:
                name = "ITEM_21";
                break;
            // IT_FAILMOVE_BOMB shares ITEM_21 with IT_FAILBOMB, so the code string alone cannot
            // tell these two types apart.
            case CommonRewardType.IT_FAILMOVE_BOMB:
                name = "ITEM_21";
                break;
            // All nine IT_FAILMOVE_PKG types map to ITEM_22, whatever their number and whatever
            // itemCount is passed.
            case CommonRewardType.IT_FAILMOVE_PKG_01:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_04:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_07:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_02:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_05:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_08:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_03:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_06:
                name = "ITEM_22";
                break;
            case CommonRewardType.IT_FAILMOVE_PKG_09:
                name = "ITEM_22";
                break;
            case CommonRewardType.CRT_MAGIC_HAND:
                name = "ITEM_16";
                if (itemCount == 5)
                    name = "ITEM_17";
                break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                name = "ITEM_18";
                if (itemCount == 5)
                    name = "ITEM_19";
                break;
            case CommonRewardType.IT_LEVEL_SKIP:
                name = "ITEM_1";
                break;
            case CommonRewardType.CRT_MAP_KEY:
                name = "ITEM_42";
                break;
            // Unmapped types get a readable fallback: the text NO_ITEM_CODE = followed by the enum
            // member's name, rather than an empty string.
            default:
                name = "NO_ITEM_CODE = " + itemType;
                break;
        }
        return name;
    }


}
