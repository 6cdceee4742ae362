/*
 * Plays an ad chosen by the public type field, which must be set before Start: "Video" shows a
 * rewarded video through SDKManager and "Window" calls ShowWindowAD. Each known ad result ends in
 * DisposeWithEvent, and so does a video that is not ready, so onCloseBtnClickEvent fires in each
 * of those cases. Only "success" also raises onAdSuccessShownEvent.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class ShenMiWindow : NormalWindow
{
    private const string PATH = "UI/Window/ShenMi/";
    private const string NAME = "ShenMiWindow";
    public static string PB_PATH = PATH + NAME;
    public delegate void OnAdSuccessShownDelegate();
    public event OnAdSuccessShownDelegate onAdSuccessShownEvent;

    private GameObject VideoTest;
    private GameObject WindowTest;
    private Button CloseBtn;
    public string type;
    public string playType;

    void Start()
    {
        Init();
        // Init has already run OnOpen while useTween was still true, so the opening tween plays;
        // clearing the flag here makes a later OnClose dispose at once without shrinking.
        useTween = false;

        VideoTest = gameObject.transform.Find("VideoTest").gameObject;
        WindowTest = gameObject.transform.Find("WindowTest").gameObject;
        CloseBtn = WindowTest.transform.Find("CloseBtn").GetComponent<Button>();

        CloseBtn.onClick.AddListener(() => { OnClose(); });

        VideoTest.SetActive(false);
        WindowTest.SetActive(false);

        if (type == "Video")
        {
            ShowRewardedAd();
        }
        else if (type == "Window")
        {
            ShowWindowAD();
        }
    }

    public void ShowRewardedAd()
    {
        if (SDKManager.instance.IsVideoReady())
        {
            if (playType == "mfjb")
            {
                // Restarts the shared countdown at GameConfig.countdownTime before the video
                // plays; the other playType leaves the countdown unchanged.
                SDKManager.instance.countdown = GameConfig.countdownTime;
                SDKManager.instance.PlayerAction("SHOW_REWARD_VIDEO", null);
            }
            else
            {
                SDKManager.instance.PlayerAction("AD_SHOW_VIDEO", null);
            }
            SDKManager.instance.ShowRewardedAd((result) =>
            {
                // The window is disposed before onAdSuccessShownEvent runs, and a result string
                // other than these three leaves the window open.
                switch (result)
                {
                    case "success":
                        DisposeWithEvent();
                        onAdSuccessShownEvent();
                        break;
                    case "skipped":
                        DisposeWithEvent();
                        break;
                    case "failed":
                        DisposeWithEvent();
                        break;
                }
            });
        }
        else
        {
            DisposeWithEvent();
        }
        
    }

    public void ShowWindowAD()
    {
    }
}
