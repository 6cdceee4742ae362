/*
 * A window that only runs the shared NormalWindow setup when it starts; PB_PATH holds its prefab
 * path.
 */
using UnityEngine;

public class GuysWindow: NormalWindow
{
    public static string PB_PATH = "UI/Level/Window/Guys/GuysWindow";
    const string PATH = "UI/Level/Window/Guys/";
    const string NAME = "GuysWindow";

    // Use this for initialization
    void Start()
    {
        base.Init();
    }
}
