/*
 * Builds the chapter screen. Start splits levelVOList into pages of six and creates a page object,
 * one ChapterLevel tile per level and one page dot per page, then routes every button to one click
 * handler. CurrentPage tracks the visible page; MoveNext shifts the scroll content 1500 units per
 * page, instantly or with a half-second tween, then refreshes the arrows and dots. Level picks
 * open a LevelInfoWindow whose start event goes out through onLevelChooseEvent, and the ShenMi
 * button mirrors the SDK's ad countdown. levelVOList, money and both recharge flags are read in
 * Start, so they must be set before it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using PureMVC.Interfaces;
public class ChapterView : MonoBehaviour
{
    public enum PageShowType
    {
        Static,
        Move
    }

    public List<LevelVO> levelVOList;
    public LevelVO guideLevelVO;
    public int money;
    /// <summary>
    /// Zero-based index of the page in view; only MoveNext changes it.
    /// </summary>
    int CurrentPage = 0;
    int pageNum = 0;
    /// <summary>
    /// True while a tweened page move runs; arrow clicks are ignored meanwhile.
    /// </summary>
    bool isTweening;
    /// <summary>
    /// Maps each contiguous zero-based page index to its levels, in levelVOList order.
    /// </summary>
    public Dictionary<int, List<LevelVO>> LevelPageDict = new Dictionary<int, List<LevelVO>>();
    /// <summary>
    /// A float so the divisions below keep their fractions before rounding.
    /// </summary>
    float pageChildNum = 6;

    Transform scrollViewContent;
    LevelInfoWindow levelInfoWindow;
    Transform PagePoint;
    Button DianZiBtn;
    Button HelpBtn;
    Button JinBiBtn;
    Button GaoShouBtn;
    Button PageMoveLeftBtn;
    Button PageMoveRightBtn;
    Button ShenMiBtn;
    Button JsjsBtn;
    Button XsjcBtn;
    Text MoneyLb;
    public GaoShouWindow gaoShouWindow;
    public HelpWindow helpWindow;
    public bool isGaoShouCanRecharge = true;
    public bool isGongLueCanRecharge = true;
    /// <summary>
    /// Raised without a null check, so a listener must be attached before a level is started or a
    /// button is clicked.
    /// </summary>
    public event OnLevelChooseDelegate onLevelChooseEvent;
    public event OnAdSuccessShownDelegate onAdSuccessShownEvent;
    public event OnBtnClickDelegate onBtnClickEvent;
    void Start()
    {
        scrollViewContent = gameObject.transform.Find("ScrollView/Viewport/Content");
        PageMoveLeftBtn = gameObject.transform.Find("LBtn").GetComponent<Button>();
        PageMoveRightBtn = gameObject.transform.Find("Rbtn").GetComponent<Button>();
        PagePoint = gameObject.transform.Find("PagePoint");
        PageMoveLeftBtn.gameObject.SetActive(false);
        float levelCount = levelVOList.Count;
        // 13 levels give CeilToInt(13 / 6) = 3 pages, and the grid gets one column per page.
        pageNum = Mathf.CeilToInt(levelCount/ pageChildNum);
        scrollViewContent.GetComponent<GridLayoutGroup>().constraintCount = pageNum;
        SoundManager.instance.PlayBGM("sfx/Music/bgm1",true);
        var tempIndex = 0;
        var tempList = new List<LevelVO>();
        // Counting from 1 lets i % 6 close a page after every sixth level; with 13 levels pages 0
        // and 1 hold six each and the leftover level goes to page 2 below.
        for (int i = 1; i <= levelCount; i++)
        {
            tempList.Add(levelVOList[i - 1]);
            if (i % pageChildNum == 0)
            {
                LevelPageDict.Add(tempIndex, tempList);
                tempList = new List<LevelVO>();
                tempIndex++;
            }
        }
        if (tempList.Count > 0)
        {
            LevelPageDict.Add(tempIndex, tempList);
        }
        for (int i = 0; i < LevelPageDict.Count; i++)
        {
            // Each dot is named Point_n so UpdatePagePoint can find it by page number.
            var page = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Chapter/Page"), scrollViewContent, true);
            page.name = "Page_" + (i + 1);
            for (int j = 0; j < LevelPageDict[i].Count; j++)
            {
                var chapterLevel = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Chapter/ChapterLevel"), page.transform, true).GetComponent<ChapterLevel>();
                chapterLevel.levelVO = LevelPageDict[i][j];
                chapterLevel.onLevelClickEvent += OnLevelClickEvent;
            }
            var point = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Chapter/Point"), PagePoint, true);
            point.name = "Point_" + (i + 1);
            
        }
        UpdatePagePoint();
        // Jumps without animation to the page holding this level id at startup; an id not in
        // levelVOList resolves to page 0.
        UpdatePageStaticToView("L000001");
        DianZiBtn = gameObject.transform.Find("DianZiBtn").GetComponent<Button>();
        HelpBtn = gameObject.transform.Find("HelpBtn").GetComponent<Button>();
        JinBiBtn = gameObject.transform.Find("JinBiBtn").GetComponent<Button>();
        MoneyLb = gameObject.transform.Find("JinBiBtn/MoneyLb").GetComponent<Text>();
        GaoShouBtn = gameObject.transform.Find("GaoShouBtn").GetComponent<Button>();
        ShenMiBtn = gameObject.transform.Find("ShenMiBtn").GetComponent<Button>();
        JsjsBtn = gameObject.transform.Find("JsjsBtn").GetComponent<Button>();
        XsjcBtn = gameObject.transform.Find("XsjcBtn").GetComponent<Button>();
        JinBiBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(JinBiBtn);
        });
        DianZiBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(DianZiBtn);
        });
        HelpBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(HelpBtn);
        });
        GaoShouBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(GaoShouBtn);
        });
        ShenMiBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(ShenMiBtn);
            
        });
        JsjsBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(JsjsBtn);
        });
        XsjcBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(XsjcBtn);
        });
        PageMoveLeftBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(PageMoveLeftBtn);
        });
        PageMoveRightBtn.onClick.AddListener(()=> {
            OnBtnClickHandler(PageMoveRightBtn);
        });
        
        UpdateMoneyView(money);
        ShowGaoShou(isGaoShouCanRecharge);
        ShowGongLue(isGongLueCanRecharge);
        SDKManager.instance.ShowVersionView();
        // Paired with the removal in OnDestroy; the direct call sets the button's state now
        // instead of waiting for the next countdown event.
        SDKManager.instance.onCountdownEvent += SDKManager_instance_onCountdownEvent;
        SDKManager_instance_onCountdownEvent(SDKManager.instance.countdown);
    }
    private void SDKManager_instance_onCountdownEvent(float seconds)
    {
        ShenMiBtn.GetComponent<ShenMiButton>().SetText(seconds+"s");
        if (seconds == 0)
        {
            ShenMiBtn.GetComponent<ShenMiButton>().SetText(string.Empty);
            if (SDKManager.instance.IsVideoReady())
            {
                ShenMiBtn.GetComponent<ShenMiButton>().SetState("normal");
            }
            else
            {
                ShenMiBtn.GetComponent<ShenMiButton>().SetState("no_fill");
            }

        }
        else
        {
            ShenMiBtn.GetComponent<ShenMiButton>().SetState("wait");
        }
    }
    public void ShowGaoShou(bool value)
    {
        GaoShouBtn.gameObject.SetActive(value);
    }
    public void ShowGongLue(bool value)
    {
        HelpBtn.gameObject.SetActive(value);
    }
    public void UpdateMoneyView(int money)
    {
        MoneyLb.text = money+"";
    }
    public void UpdatePageMoveToView(string levelId)
    {
        var targetPage = 0;
        foreach (var item in levelVOList)
        {
            if (item.id == levelId)
            {
                // A level's page is floor(index / 6): index 7 gives page 1. If several entries
                // share the id, the last one wins.
                targetPage = Mathf.FloorToInt(item.levelData.index / pageChildNum);
            }
        }
        if (targetPage>=0&&targetPage<LevelPageDict.Count)
        {
            if (targetPage==CurrentPage)
            {
                return;
            }
            // Animated jump by the page difference; from page 0 to page 2 the content moves 3000
            // units left.
            MoveNext(targetPage - CurrentPage, PageShowType.Move);
        }
    }
    public void UpdatePageStaticToView(string levelId)
    {
        
        var targetPage = 0;
        foreach (var item in levelVOList)
        {
            if (item.id == levelId)
            {
                targetPage = Mathf.FloorToInt(item.levelData.index / pageChildNum);
            }
        }
        if (targetPage >= 0 && targetPage < LevelPageDict.Count)
        {
            if (targetPage == CurrentPage)
            {
                return;
            }
            MoveNext(targetPage - CurrentPage, PageShowType.Static);
        }
        UpdateArrowBtn();
    }
    public void MoveNext(int pageDelta,PageShowType showType)
    {
        
        // Only a single step past either end is refused; both jump methods check the target page
        // range before passing larger deltas.
        if (CurrentPage == 0)
        {
            if (pageDelta == -1)
            {
                return;
            }
        }
        if (CurrentPage == LevelPageDict.Count-1)
        {
            if (pageDelta == 1)
            {
                return;
            }
        }
        var anchoredPos = scrollViewContent.GetComponent<RectTransform>().anchoredPosition;
        if (showType==PageShowType.Move)
        {
            
            isTweening = true;
            // The target x comes from the position at call time, so a move started mid-tween would
            // stop between pages; the click handler checks isTweening to avoid that.
            scrollViewContent.GetComponent<RectTransform>().DOAnchorPosX(anchoredPos.x - 1500 * pageDelta, 0.5f).OnComplete(()=> {
                isTweening = false;
            });
        }else if(showType==PageShowType.Static)
        {
            scrollViewContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(anchoredPos.x - 1500 * pageDelta, anchoredPos.y);
        }
        // Updated immediately, before any tween finishes, so arrows and dots change at the start
        // of the move.
        CurrentPage = CurrentPage + pageDelta;
        UpdateArrowBtn();
        UpdatePagePoint();
    }
    private void UpdateArrowBtn()
    {
        // Each branch sets both arrows, as a jump of several pages can come from either end.
        if (CurrentPage == 0)
        {
            PageMoveLeftBtn.gameObject.SetActive(false);
            // With a single page the right arrow stays hidden, since page 0 is also the last.
            PageMoveRightBtn.gameObject.SetActive(LevelPageDict.Count > 1);
        }else if (CurrentPage == LevelPageDict.Count - 1)
        {
            PageMoveLeftBtn.gameObject.SetActive(true);
            PageMoveRightBtn.gameObject.SetActive(false);
        }
        else
        {
            PageMoveLeftBtn.gameObject.SetActive(true);
            PageMoveRightBtn.gameObject.SetActive(true);
        }
    }
    private void UpdatePagePoint()
    {
        for (int i = 0; i < LevelPageDict.Count; i++)
        {
            if (i==CurrentPage)
            {
                // Relies on each Point prefab having a child named On that marks the active dot.
                PagePoint.transform.Find("Point_"+(i+1)+"/On").gameObject.SetActive(true);
            }
            else
            {
                PagePoint.transform.Find("Point_" + (i + 1) + "/On").gameObject.SetActive(false);
            }
        }
    }
    private void OnLevelClickEvent(LevelVO levelVO)
    {
        OpenLevelInfoWindow(levelVO);
    }
    public void OpenLevelInfoWindow(LevelVO levelVO)
    {
        // A new window is made on each level click; only the latest is kept for disposal in
        // OnDestroy.
        levelInfoWindow =GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Chapter/LevelInfoWindow")).GetComponent<LevelInfoWindow>();
        levelInfoWindow.useTween = false;
        levelInfoWindow.levelVO = levelVO;
        levelInfoWindow.onStartGameEvent += OnStartGameEvent;
    }
    private void OnStartGameEvent(LevelVO levelVO)
    {
        onLevelChooseEvent(levelVO);
    }
    private void OnBtnClickHandler(Button btn)
    {
        Debug.Log(btn.name);
        // Refreshes the ShenMi state first so OpenADWindow checks the current countdown.
        SDKManager_instance_onCountdownEvent(SDKManager.instance.countdown);
        if (btn==DianZiBtn)
        {
            GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Window/DianZi/DianZiWindow"));
        }
        else if (btn == PageMoveLeftBtn)
        {
            if (!isTweening)
            {
                MoveNext(-1, PageShowType.Move);
            }
            
        }
        else if (btn == PageMoveRightBtn)
        {
            if (!isTweening)
            {
                MoveNext(1, PageShowType.Move);
            }
        }else if (btn==ShenMiBtn)
        {
            OpenADWindow();
        }
        // Reported for every button, arrows and ShenMi included, after the local handling.
        onBtnClickEvent(btn.name);
    }
    public ShenMiWindow OpenADWindow()
    {
        ShenMiWindow shenMiWindow = null;
        // Returns null when the ad cannot be shown: no_fill shows an alert first, and any other
        // state besides normal, such as wait, returns silently.
        if (ShenMiBtn.GetComponent<ShenMiButton>().state == "no_fill")
        {
            AlertWindow.Open("小视频正在准备，供应商延迟，请稍后重试");
            return shenMiWindow;
        }
        else if (ShenMiBtn.GetComponent<ShenMiButton>().state != "normal")
        {
            return shenMiWindow;
        }
        shenMiWindow = BaseWindow.Open<ShenMiWindow>(ShenMiWindow.PB_PATH);
        shenMiWindow.type = "Video";
        shenMiWindow.playType = "mfjb";
        shenMiWindow.onAdSuccessShownEvent += () =>
        {
            onAdSuccessShownEvent();
        };
        // Closing the window resets the button state from the current countdown.
        shenMiWindow.onCloseBtnClickEvent +=() => {
            SDKManager_instance_onCountdownEvent(SDKManager.instance.countdown);
        };
        return shenMiWindow;
    }

    private void OnDestroy()
    {
        // Stops the SDKManager singleton from calling into this destroyed view.
        SDKManager.instance.onCountdownEvent -= SDKManager_instance_onCountdownEvent;
        if (levelInfoWindow!=null)
        {
            levelInfoWindow.Dispose();
        }
    }
    public delegate void OnLevelChooseDelegate(LevelVO levelVO);
    public delegate void OnAdSuccessShownDelegate();
    public delegate void OnBtnClickDelegate(string btnName);
}
