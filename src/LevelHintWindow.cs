/*
 * Shows three hint tabs for a level and a message panel for the selected tab. levelVO must be set
 * before Start, because Start wires the tab buttons and then draws everything through UpdateView.
 * A tab click moves curIndex and redraws the panel. The money and help buttons raise
 * onBtnClickEvent with the button's name and curIndex for a listener to handle. A hint counts as
 * unlocked when its hintArr entry is non-zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelHintWindow : NormalWindow
{
    public static string PB_PATH = "UI/Level/Window/LevelHint/LevelHintWindow";
    const string PATH = "UI/Level/Window/LevelHint/";
    const string NAME = "LevelHintWindow";
    public LevelVO levelVO;

    public Transform TiShi1;
    public Transform TiShi2;
    public Transform TiShi3;

    public Transform MsgPanel;
    public Button MoneyBtn;
    public Button HelpBtn;
    public Text HintLb;

    /// <summary>
    /// Cost icons by hint index, loaded from under PATH; the order must match the three tabs.
    /// </summary>
    string[] costImageArr = new string[] { "Texture/5", "Texture/20", "Texture/50" };

    public delegate void OnBtnClickDelegate(string btnName, int index);
    public event OnBtnClickDelegate onBtnClickEvent;

    /// <summary>
    /// Selected tab, 0 to 2. It is kept across UpdateView calls, so a refresh stays on the same
    /// tab.
    /// </summary>
    int curIndex = 0;

    // Use this for initialization
    void Start()
    {
        base.Init();

        MoneyBtn.onClick.AddListener(delegate ()
        {
            onBtnClickEvent(MoneyBtn.name, curIndex);
        });
        HelpBtn.onClick.AddListener(delegate ()
        {
            onBtnClickEvent(HelpBtn.name, curIndex);
        });

        TiShi1.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnTiShiBtnClick(TiShi1, 0);
        });
        TiShi2.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnTiShiBtnClick(TiShi2, 1);
        });
        TiShi3.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            OnTiShiBtnClick(TiShi3, 2);
        });

        UpdateView(levelVO);
    }

    /// <summary>
    /// A zero value shows only the Lock child; any other value shows tishi and num and hides Lock.
    /// </summary>
    void UpdateTiShiTab(Transform tiShi,int value)
    {
        tiShi.Find("tishi").gameObject.SetActive(value !=0);
        tiShi.Find("num").gameObject.SetActive(value != 0);
        tiShi.Find("Lock").gameObject.SetActive(value == 0);
    }

    void OnTiShiBtnClick(Transform tiShi, int index)
    {
        // Tabs open in order: tab 1 needs hint 0 unlocked, tab 2 needs hint 1, and tab 0 is always
        // allowed. For example, with hintArr {5,0,0}, tab 1 opens and tab 2 shows the alert.
        if ((index == 1 && levelVO.hintArr[0] == 0) || (index == 2 && levelVO.hintArr[1] == 0))
        {
            AlertWindow.Open("小伙子，请先解锁提示"+ index, null, null);
        }
        else
        {
            this.curIndex = index;
            UpdateMsgPanel(this.curIndex);
        }
        
    }
    

    void UpdateMsgPanel(int index)
    {
        // A locked hint shows the pay and help buttons in place of the text. The text is still
        // assigned, only hidden.
        bool locked = levelVO.hintArr[index] == 0;
        MoneyBtn.gameObject.SetActive(locked);
        HelpBtn.gameObject.SetActive(locked);
        HintLb.gameObject.SetActive(!locked);

                

        HintLb.text = levelVO.levelData.hintTexts[index];

        MoneyBtn.transform.Find("Gold").GetComponent<Image>().sprite = Resources.Load<Sprite>(PATH+ costImageArr[index]);
        MoneyBtn.transform.Find("Gold").GetComponent<Image>().SetNativeSize();
    }

    /// <summary>
    /// Public so a listener can redraw after a hint is unlocked; it replaces the stored levelVO.
    /// </summary>
    public void UpdateView(LevelVO levelVO)
    {
        this.levelVO = levelVO;
        UpdateTiShiTab(TiShi1, levelVO.hintArr[0]);
        UpdateTiShiTab(TiShi2, levelVO.hintArr[1]);
        UpdateTiShiTab(TiShi3, levelVO.hintArr[2]);

        UpdateMsgPanel(curIndex);
    }
}
