using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player one line of text; the close button closes it.
/// </summary>
public class AlertWindow : NormalWindow
{
    private const string PATH = "UI/Window/Alert/";
    private const string NAME = "AlertWindow";
    public static string PB_PATH = PATH + NAME;
    public string msg;

    public static AlertWindow Open(string msg, object a = null, object b = null)
    {
        AlertWindow window = Open<AlertWindow>(PB_PATH);
        window.msg = msg;
        return window;
    }

    void Start()
    {
        Init();
        gameObject.transform.Find("MsgLb").GetComponent<Text>().text = msg;
    }
}
