/*
 * Displays a single reward: SetInfo records the reward's type and amount, shows the amount as "x"
 * plus the number, and sets the icon sprite for the reward type at 150 by 150.
 */
using UnityEngine;

public class RefreshListGroupItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel num;
    public short type;
    public int amount;

    void OnDestroy()
    {
        icon = null;
        num = null;
    }

    void Awake()
    {
        // The icon is looked up from a child named "icon", which replaces any inspector value; num
        // is not looked up and must be assigned in the inspector.
        icon = transform.Find("icon").GetComponent<UISprite>();
    }

    void Start()
    {
    }

    public void SetInfo(RefreshReward rd)
    {
        amount = rd.packItemAmount;
        type = rd.packItemType;
        num.text = "x" + rd.packItemAmount;
        ItemUtils.SetRewardTypeSprite((CommonRewardType)rd.packItemType, icon, new Vector2(150f, 150f));
    }
}
