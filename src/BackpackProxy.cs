using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// The items the player holds in the current level, by item id.
/// </summary>
public class BackpackProxy : Proxy
{
    public const string P_NAME = "BackpackProxy";
    public Dictionary<string, ItemVO> itemsDic = new Dictionary<string, ItemVO>();

    public BackpackProxy() : base(P_NAME)
    {
    }

    public void AddItem(ItemVO itemVO)
    {
        if (itemsDic.ContainsKey(itemVO.itemId))
        {
            itemsDic[itemVO.itemId].num += itemVO.num;
        }
        else
        {
            itemsDic[itemVO.itemId] = itemVO;
        }
    }

    /// <summary>
    /// One of the item is used up; the last one leaves the backpack.
    /// </summary>
    public void UseItem(ItemVO itemVO)
    {
        itemsDic[itemVO.itemId].num--;
        if (itemsDic[itemVO.itemId].num <= 0)
        {
            itemsDic.Remove(itemVO.itemId);
        }
    }
}
