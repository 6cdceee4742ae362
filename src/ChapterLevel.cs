using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level button on a chapter page: its number, a lock while it is not open, and a click that
/// raises onLevelClickEvent. levelVO must be set before Start runs.
/// </summary>
public class ChapterLevel : MonoBehaviour
{
    public LevelVO levelVO;
    public delegate void OnLevelClickDelegate(LevelVO levelVO);
    public event OnLevelClickDelegate onLevelClickEvent;

    void Start()
    {
        gameObject.name = levelVO.id;
        gameObject.transform.Find("NumLb").GetComponent<Text>().text = levelVO.levelData.index + "";
        gameObject.transform.Find("Lock").gameObject.SetActive(!levelVO.isOpen);
        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            onLevelClickEvent(levelVO);
        });
    }
}
