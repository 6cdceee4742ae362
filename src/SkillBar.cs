/*
 * Scales itself uniformly by scale in Start. It gathers every child Button, including inactive
 * ones, into buttons and sends each click to onClickHandler with that button's GameObject.
 * sizeWidth and sizeHeight report the scaled rect size.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBar : MonoBehaviour
{

    public Button[] buttons;

    public float scale = 1.0f;

    public delegate void OnClickBtn(GameObject go);

    public OnClickBtn onClickHandler;

    // Use this for initialization
    void Start()
    {
        gameObject.transform.localScale = new Vector3(scale, scale, scale); 
        buttons = GetComponentsInChildren<Button>(true);

        foreach (Button item in buttons)
            item.onClick.AddListener(() => { onClickHandler(item.gameObject); });
               
    }

    public float sizeWidth
    {
        // The unscaled sizeDelta times scale, e.g. 200 wide at scale 0.5 gives 100.
        get { return (gameObject.transform as RectTransform).sizeDelta.x * scale; }
    }

    public float sizeHeight
    {
        get { return (gameObject.transform as RectTransform).sizeDelta.y * scale; }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
