/*
 * Draws a test panel in Unity's immediate-mode GUI that drives the TJAP singleton: init, splash,
 * banner open and close, interstitial, rewarded video, readiness checks and quitting. Each button
 * that starts a TJAP call with results builds a fresh ADCallBack. It registers two handlers keyed
 * by TJAP state values and passes the callback in the same call, so results show up only as
 * Debug.Log lines. Below the buttons, the static TJAP.log string is shown in a scroll view and can
 * be cleared. The Escape key quits as well. No button is ever disabled, so nothing here stops a
 * show call from running before Init has been pressed.
 */
using UnityEngine;

public class Demo : MonoBehaviour
{

	/// <summary>
	/// Read only when the first button is clicked, where it is passed to TJAP.Instance.Init.
	/// </summary>
	private const string appKey = "YOUR_APP_KEY";

	/// <summary>
	/// Both styles are created with the component and styled in Start. guiStyle draws the log
	/// heading and guiStyle2 draws the log text.
	/// </summary>
	GUIStyle guiStyle = new GUIStyle();
  	GUIStyle guiStyle2 = new GUIStyle();
	/// <summary>
	/// Kept in a field because OnGUI rebuilds the whole layout on every call. BeginScrollView
	/// returns the new offset, which has to be stored back, or the view would jump back to the top
	/// on each event.
	/// </summary>
	Vector2 scrollPos = Vector2.zero;

	/// <summary>
	/// Start runs before the first OnGUI call, so the labels use these sizes and colors from the
	/// first frame. wordWrap lets long log lines fold to the scroll view width instead of running
	/// off to the side.
	/// </summary>
	void Start()
    {
		guiStyle.fontSize = 36;
		guiStyle.normal.textColor = Color.yellow;
		guiStyle2.fontSize = 30;
		guiStyle2.normal.textColor = Color.white;
        guiStyle2.wordWrap = true;
	}

    void OnGUI()
    {
		// Each BeginHorizontal/EndHorizontal pair is one row. Full-width buttons take
		// Screen.width, half buttons take Screen.width / 2, and all are Screen.height / 10f tall.
		// On a 1920 by 1080 screen that makes rows 108 pixels high and half buttons 960 wide.
		// GUILayout.Button returns true only on the event that completes a click.
		GUILayout.BeginHorizontal();
        if (GUILayout.Button("启动", GUILayout.Width(Screen.width), GUILayout.Height(Screen.height/10f)))
        {
            // Each click builds its own callback object, so handlers from an earlier click are not
            // added to this one.
            ADCallBack callback = new ADCallBack();
	        callback.Add(TJAP.INITSTATE.InitSuccess,delegate()
			{
				Debug.Log("mmmmmm初始化成功");
			});
			callback.Add(TJAP.INITSTATE.InitFail,delegate()
			{
				Debug.Log("mmmmmm初始化失败");
			});
            TJAP.Instance.Init(appKey, callback);
        }
        GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
        if (GUILayout.Button("展示开屏", GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10f)))
        {
            ADCallBack callback = new ADCallBack();
	        callback.Add(TJAP.ADSTATE.onADExposure,delegate()
			{
				Debug.Log("mmmmmm开屏曝光");
			});
			callback.Add(TJAP.ADSTATE.onADClosed,delegate()
			{
				Debug.Log("mmmmmm开屏关闭");
			});
            TJAP.Instance.ShowSplash(callback);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("展示Banner", GUILayout.Width(Screen.width/2), GUILayout.Height(Screen.height / 10f)))
        {
            ADCallBack callback = new ADCallBack();
	        callback.Add(TJAP.ADSTATE.onADExposure,delegate()
			{
				Debug.Log("mmmmmmBanner曝光");
			});
			callback.Add(TJAP.ADSTATE.onADClosed,delegate()
			{
				Debug.Log("mmmmmmBanner关闭");
			});
            TJAP.Instance.ShowBanner(callback);
        }
        if (GUILayout.Button("关闭Banner", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
        {
            TJAP.Instance.CloseBanner();
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("展示插屏", GUILayout.Width(Screen.width/2), GUILayout.Height(Screen.height / 10f)))
        {
            ADCallBack callback = new ADCallBack();
	        callback.Add(TJAP.ADSTATE.onADExposure,delegate()
			{
				Debug.Log("mmmmmm插屏曝光");
			});
			callback.Add(TJAP.ADSTATE.onADClosed,delegate()
			{
				Debug.Log("mmmmmm插屏关闭");
			});
            TJAP.Instance.ShowInsert(callback);
        }
        if (GUILayout.Button("检测插屏状态", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
        {
            // The result is only logged. It does not gate the show button next to it.
            bool state = TJAP.Instance.IsInsertReady();
            Debug.Log("插屏状态:" + state);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("展示激励视频", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
        {
            ADCallBack callback = new ADCallBack();
	        callback.Add(TJAP.ADSTATE.onADComplete,delegate()
			{
				Debug.Log("mmmmmm激励视频完成");
			});
			callback.Add(TJAP.ADSTATE.onADIncomplete,delegate()
			{
				Debug.Log("mmmmmm激励视频未完成");
			});
            TJAP.Instance.ShowIncentVideo(callback);
        }
        if (GUILayout.Button("检测激励视频状态", GUILayout.Width(Screen.width / 2), GUILayout.Height(Screen.height / 10f)))
        {
            bool state = TJAP.Instance.isIncentVideoReady();
            Debug.Log("激励视频状态:" + state);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("退出游戏", GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10f)))
        {
            TJAP.Instance.QuitGame();
        }
        GUILayout.EndHorizontal();
		
        GUILayout.Space(30);
        GUILayout.Label("Log日志", guiStyle);
        GUILayout.Space(10);
		// The view is 98% of the screen wide and Screen.height / 5.2f tall, about 208 pixels on a
		// 1080-pixel screen.
		scrollPos = GUILayout.BeginScrollView (scrollPos, GUILayout.Width (Screen.width * 0.98f), GUILayout.Height (Screen.height / 5.2f));
		GUILayout.Label (TJAP.log, guiStyle2);
		GUILayout.EndScrollView();
		GUILayout.Space(30);

		
        if (GUILayout.Button("清空日志", GUILayout.Width(Screen.width), GUILayout.Height(Screen.height / 10f)))
        {
            // This assigns to the static TJAP.log directly, so the next OnGUI pass draws an empty
            // label.
            TJAP.log = string.Empty;
        }
    }

    void Update()
    {
		// GetKeyDown is true only on the frame the key goes down, so holding Escape calls QuitGame
		// once. Unity reports the Android back button as Escape.
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJAP.Instance.QuitGame();
        }
    }
}
