/*
 * Scales the bar and wires every child Button, inactive ones included, to call onClickHandler with
 * that button's GameObject; each lambda captures its own loop item.
 */
using UnityEngine;
using UnityEngine.UI;

public class LineChoiceBar : MonoBehaviour {
    public Button[] buttons;
    public OnClickBtn onClickHandler;
    public float scale = 0.8f;
    void Start () {
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
        buttons = GetComponentsInChildren<Button>(true);
        foreach (var item in buttons)
        {
            item.onClick.AddListener(() =>
            {
                onClickHandler(item.gameObject);
            });
        }
    }

    void Update () {
		
	}
    public delegate void OnClickBtn(GameObject go);
}
