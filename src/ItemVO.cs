/// <summary>
/// An item held or handed out in a level. entityId names the GameObject made for its image.
/// </summary>
public class ItemVO
{
    public string itemId;
    public string entityId;
    public int num;
    public ItemData itemData;

    public ItemVO(ItemData item, int num = 1)
    {
        this.itemId = item.id;
        this.entityId = item.id;
        this.num = num;
        this.itemData = item;
    }
}
