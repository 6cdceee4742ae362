/*
 * Applies a uniform scale to the bar, then attaches a UIEventListener to every Button beneath it,
 * inactive ones included. Each button's click, pointer-enter and pointer-exit is forwarded to the
 * matching handler delegate, together with that button's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoiceBar : MonoBehaviour
{
    public Button[] buttons;
    public OnEventHandler onClickHandler;
    public OnEventHandler onEnterHandler;
    public OnEventHandler onExitHandler;
    public float scale = 1f;

    void Start()
    {
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
        // Replaces any array assigned in the Inspector. The three handlers must be set before
        // Start runs, because the lambdas call them without a null check.
        buttons = GetComponentsInChildren<Button>(true);
        foreach (var item in buttons)
        {
            UIEventListener uie = item.gameObject.AddComponent<UIEventListener>();
            uie.OnClick += (GameObject go) =>
            {
                onClickHandler(go);
            };
            uie.OnMouseEnter += (GameObject go) =>
            {
                onEnterHandler(go);
            };
            uie.OnMouseExit += (GameObject go) =>
            {
                onExitHandler(go);
            };
        }
    }

    public float sizeWidth
    {
        get
        {
            return (gameObject.transform as RectTransform).sizeDelta.x * scale;
        }
    }
    public float sizeHeight
    {
        get
        {
            return (gameObject.transform as RectTransform).sizeDelta.y * scale;
        }
    }

    void Update()
    {

    }

    public delegate void OnEventHandler(GameObject go);
}
