/*
 * Drives the look of a video-ad button from a countdown. UpdateView turns the remaining seconds
 * into a label and into one of the states "wait", "normal" or "no_fill", and callers such as
 * ShopWindow read state to decide what a click does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShenMiButton : MonoBehaviour
{
    private Image image;
    private Button button;
    private Text countdownLb;

    public string state;

    void Awake()
    {
        this.button = this.gameObject.GetComponent<Button>();
        this.image = this.gameObject.GetComponent<Image>();
        this.countdownLb = this.transform.Find("CountdownLb").GetComponent<Text>();
        // The button starts greyed out until the first UpdateView, which Start runs with
        // SDKManager's current countdown.
        SetState("no_fill");
    }

    void Start()
    {
        UpdateView(SDKManager.instance.countdown);
    }

    public void SetState(string state) {
        this.state = state;
        if (this.image != null)
        {
            if (state == "normal")
            {
                this.image.color = new Color(1, 1, 1, 1);
            }
            else
            {
                // Every state except "normal", including "wait", uses the same dimmed,
                // semi-transparent tint.
                this.image.color = new Color(0.78f, 0.78f, 0.78f, 0.6f);
            }
        }
    }
    
    public void SetText(string text)
    {
        if (this.countdownLb != null)
        {
            this.countdownLb.text = text;
        }
    }

    public void UpdateView(float seconds)
    {
        SetText(seconds + "s");
        // This is an exact float comparison: 12 shows "12s" in "wait", and 0.5 shows "0.5s" and
        // also stays in "wait". Only 0 clears the label and picks "normal" or "no_fill" according
        // to whether a video is ready.
        if (seconds == 0)
        {
            SetText("");
            if (SDKManager.instance.IsVideoReady())
            {
                SetState("normal");
            }else{
                SetState("no_fill");
            }
        }
        else
        {
            SetState("wait");
        }
    }
}
