/// <summary>
/// Holds UI layout constants as compile-time floats that need no casts.
/// </summary>
public class UIConfig
{
    // 道具格子大小
    public const float ITEM_SIZE = 128;
}
