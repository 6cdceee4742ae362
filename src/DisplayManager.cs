using UnityEngine;

/// <summary>
/// Screen metrics in design pixels: the canvas is laid out at CONFIG_SCREEN_WIDTH by
/// CONFIG_SCREEN_HEIGHT with its origin at the centre, so cx and cy are the half extents.
/// </summary>
public class DisplayManager
{
    public static int CONFIG_SCREEN_WIDTH;
    public static int CONFIG_SCREEN_HEIGHT;
    public static float width;
    public static float height;
    public static float cx;
    public static float cy;
    public static float right;
    public static GameObject canvas;
    public static Camera mainCamera;
    private static DisplayManager m_instance;

    public static DisplayManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new DisplayManager();
        }
        return m_instance;
    }

    public void Init()
    {
        width = CONFIG_SCREEN_WIDTH;
        height = CONFIG_SCREEN_HEIGHT;
        cx = width / 2;
        cy = height / 2;
        right = width;
        canvas = GameObject.Find("Canvas");
        mainCamera = Camera.main;
    }
}
