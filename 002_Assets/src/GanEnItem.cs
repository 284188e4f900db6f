/*
 * Shows one reward entry: setInfo sets the icon to the reward type's sprite and the label to the
 * count.
 */
using UnityEngine;

public class GanEnItem : MonoBehaviour {
	public  UISprite icon;
	public  UILabel count;
    void Start()
    {
        
    }

	public void setInfo(CommonRewardType type, uint iCount)
	{
		icon.spriteName = ItemUtils.GetSpriteNameByRewardType(type);
		count.text = iCount.ToString();
	}
}
