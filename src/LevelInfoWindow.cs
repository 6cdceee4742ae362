using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the chosen level; its start button raises onStartGameEvent, open or not.
/// </summary>
public class LevelInfoWindow : NormalWindow
{
    public LevelVO levelVO;
    public delegate void OnStartGameDelegate(LevelVO levelVO);
    public event OnStartGameDelegate onStartGameEvent;

    public Button StartBtn;

    void Start()
    {
        Init();

        gameObject.transform.Find("NameLb").GetComponent<Text>().text = "第" + levelVO.levelData.index + "关";
        StartBtn.onClick.AddListener(() => {
            onStartGameEvent(levelVO);
        });
    }
}
