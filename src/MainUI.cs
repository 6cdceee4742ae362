/*
 * Builds the main in-game HUD from named children of this object and turns every button click into
 * a single onBtnClickEvent that carries the button's GameObject name. Awake finds the bars and
 * buttons and hides the purchase-related ones. It lays everything out relative to DisplayManager
 * and subscribes to GameManager resize and SDKManager countdown events. Start then pushes the
 * current countdown so the ShenMi button is correct before the first event. ShowBuyBtn is driven
 * from outside to reveal or hide buttons per recharge type, and OnDestroy drops both
 * subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUI : MonoBehaviour
{
    private RectTransform m_topBar;
    private RectTransform m_leftPanel;
    private RectTransform m_rightPanel;
    private RectTransform m_BottomBar;
    private RectTransform m_ItemPanel;
    private RectTransform m_RightBar;
    private Button TiShiBtn;
    public Button HelpBtn;
    private Button JinBiBtn;
    private Button GaoShouBtn;
    public Button ShenMiBtn;
    public Button TiaoGuoBtn;
    private Button SettingBtn;
    private Button BuyADBtn;
    private RectTransform Advertisement;
    public delegate void OnBtnClickDelegate(string btnName);
    public event OnBtnClickDelegate onBtnClickEvent;
    void Awake()
    {
        // Every lookup here is by exact child name, so the prefab must contain TopBar/LeftPanel,
        // TopBar/RightPanel, BottomBar/Advertisement and RightBar/ItemPanel; a missing one leaves
        // a null that the following Find dereferences.
        m_topBar = gameObject.transform.Find ("TopBar") as RectTransform;
        m_leftPanel = m_topBar.Find ("LeftPanel") as RectTransform;
        m_rightPanel = m_topBar.Find ("RightPanel") as RectTransform;

        m_BottomBar = gameObject.transform.Find ("BottomBar") as RectTransform;
        Advertisement = m_BottomBar.Find ("Advertisement") as RectTransform;
        // The ad placeholder starts hidden, and ShowBuyBtn also keeps it hidden when toggling
        // RemoveAd.
        Advertisement.gameObject.SetActive (false);

        m_RightBar = gameObject.transform.Find ("RightBar") as RectTransform;
        m_ItemPanel = m_RightBar.Find ("ItemPanel") as RectTransform;

        // JinBi, TiaoGuo and TiShi live under the left panel; GaoShou, ShenMi, Help and BuyAD live
        // under the right panel; Setting lives under RightBar rather than the top bar.
        JinBiBtn = m_leftPanel.Find ("JinBiBtn").GetComponent<Button> ();
		TiaoGuoBtn = m_leftPanel.Find ("TiaoGuoBtn").GetComponent<Button> ();
        TiShiBtn = m_leftPanel.Find("TiShiBtn").GetComponent<Button>();

        GaoShouBtn = m_rightPanel.Find ("GaoShouBtn").GetComponent<Button> ();
		ShenMiBtn = m_rightPanel.Find ("ShenMiBtn").GetComponent<Button>();

        SettingBtn = m_RightBar.Find("SettingBtn").GetComponent<Button>();
        HelpBtn = m_rightPanel.Find("HelpBtn").GetComponent<Button>();
        BuyADBtn = m_rightPanel.Find("BuyADBtn").GetComponent<Button>();

        // Subscribers receive the GameObject name, e.g. "JinBiBtn", so renaming a button object in
        // the scene changes the string every listener switches on.
        JinBiBtn.onClick.AddListener(() => { onBtnClickEvent(JinBiBtn.name); });

        TiaoGuoBtn.onClick.AddListener(() => { onBtnClickEvent(TiaoGuoBtn.name); });

        TiShiBtn.onClick.AddListener(() => { onBtnClickEvent(TiShiBtn.name); });

        GaoShouBtn.onClick.AddListener(() => { onBtnClickEvent(GaoShouBtn.name); });
		ShenMiBtn.onClick.AddListener(() => { onBtnClickEvent(ShenMiBtn.name); });

        SettingBtn.onClick.AddListener(() => { onBtnClickEvent(SettingBtn.name); });
        HelpBtn.onClick.AddListener(() => { onBtnClickEvent(HelpBtn.name); });
        BuyADBtn.onClick.AddListener(() => { onBtnClickEvent(BuyADBtn.name); });


        // These three stay hidden until ShowBuyBtn enables them for the matching recharge type.
        GaoShouBtn.gameObject.SetActive (false);
        BuyADBtn.gameObject.SetActive (false);
        HelpBtn.gameObject.SetActive (false);
        // Runs only after every field above is assigned, because OnReSize also positions
        // SettingBtn.
        OnReSize ();

        // Both handlers are removed again in OnDestroy.
        GameManager.instance.onReSizeEvent += GameManager_instance_onReSizeEvent;
        SDKManager.instance.onCountdownEvent += SDKManager_instance_onCountdownEvent;
    }

    void Start()
    {
        // Seeds the ShenMi button with the manager's current countdown, so it does not wait for
        // the next countdown event.
        SDKManager_instance_onCountdownEvent(SDKManager.instance.countdown);
    }
    public void SDKManager_instance_onCountdownEvent(float seconds)
    {
        // Does nothing when ShenMiBtn is null; otherwise the button must carry a ShenMiButton
        // component.
        if (ShenMiBtn != null)
        {
            ShenMiBtn.GetComponent<ShenMiButton>().UpdateView(seconds);
        }
    }

    void GameManager_instance_onReSizeEvent ()
	{
		OnReSize ();
	}

	public void UpdateMoneyView(int money)
	{
		// The int becomes text by concatenation, e.g. 250 gives "250"; the MoneyLb child is looked
		// up on every call.
		JinBiBtn.transform.Find ("MoneyLb").GetComponent<Text> ().text = money + string.Empty;
    }

    public RectTransform topBar
    {
        get { return m_topBar; }
    }

    public RectTransform bottomBar
    {
        get { return m_BottomBar; }
    }

    public RectTransform itemPanel
    {
        get { return m_ItemPanel; }
    }

	public void ShowBuyBtn(RechargeData rechargeData, bool value)
	{
		// type is an int compared against enum casts; any type not listed leaves the UI unchanged.
		switch (rechargeData.type)
		{
		case (int)eRechargeType.Advance:
			GaoShouBtn.gameObject.SetActive (value);
			break;
        case (int)eRechargeType.Car:
            HelpBtn.gameObject.SetActive(value);
            break;
        // For RemoveAd the placeholder is forced off, and the SDK banner follows value: shown with
        // the button when true, hidden when false.
        case (int)eRechargeType.RemoveAd:
            BuyADBtn.gameObject.SetActive(value);
            Advertisement.gameObject.SetActive(false);
            if (value)
            {
                SDKManager.instance.ShowBannerView();
            }
            else
            {
                SDKManager.instance.HideBannerView();
            }
            break;
		}
	}

	public void OnReSize()
    {
        // Each bar is pushed flush to an edge by offsetting half its own size from cx or cy; e.g.
        // cy 640 and a 100-high top bar gives y 590, putting its top edge at 640.
        m_topBar.localPosition = new Vector2(0, DisplayManager.cy - m_topBar.sizeDelta.y / 2);
        m_leftPanel.localPosition = new Vector2(-DisplayManager.cx + m_leftPanel.sizeDelta.x / 2, 0);
        m_rightPanel.localPosition = new Vector2(DisplayManager.cx - m_rightPanel.sizeDelta.x / 2, 0);
        m_BottomBar.localPosition = new Vector2(0, -DisplayManager.cy + m_BottomBar.sizeDelta.y / 2);
        // RightBar uses half of DisplayManager.right instead of cx, and is nudged 2 units further
        // right.
        m_RightBar.localPosition = new Vector2((DisplayManager.right / 2) - (m_RightBar.sizeDelta.x / 2) + 2, 0);
        // ItemPanel and SettingBtn both sit inside RightBar, so they share one coordinate space.
        // With cy 640 and an item panel 300 high, the panel centre is at 340 and its bottom at
        // 190, and the setting button centre is 65 lower at 125.
        m_ItemPanel.localPosition = new Vector2(0, DisplayManager.cy - m_ItemPanel.sizeDelta.y / 2 - 150);
        SettingBtn.transform.localPosition = new Vector2(0, DisplayManager.cy - m_ItemPanel.sizeDelta.y - 150 -65 );
    }


    /// <summary>
    /// Removes the countdown and resize handlers, which outlive this screen on the managers.
    /// </summary>
    void OnDestroy()
    {
        GameManager.instance.onReSizeEvent -= GameManager_instance_onReSizeEvent;
        SDKManager.instance.onCountdownEvent -= SDKManager_instance_onCountdownEvent;
    }
}
