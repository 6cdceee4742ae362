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
}
