/// <summary>
/// 背包道具的类别
/// </summary>
public enum InventoryGoodsType
{
    /// <summary>
    /// Members take the default values 0, 1 and 2 in declaration order.
    /// </summary>
    HEART,
    ITEM,
    BUFF,
}
