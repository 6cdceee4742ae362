/// <summary>
/// One item of a level; imagePath is a Resources sprite path.
/// </summary>
public class ItemData
{
    public string id;
    public string name;
    public string imagePath;
}
