/*
 * Runs a two-scene level on a BaseLogic host. It builds StageA and StageB on its own GameObject,
 * records which one is current by name, and passes drag-end and tap events to that stage. Much of
 * the flow is a tweened walk of the Player along a waypoint array: a looping footstep sound
 * starts, the Walk animator flag is on for the walk, and both are undone when the walk ends. Scene
 * switches often follow, through ChangeStage. A work loop goes from picking a random dish in
 * StageB to carrying it, handing it over for 2 casts and walking back, after which its state is
 * reset. The drink and dart methods play timed sequences, and several of them end in LevelFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class L000019 : BaseLogic
{

    #region Member

    private L000019Stage.StageA m_StageA;
    private L000019Stage.StageB m_StageB;

    /// <summary>
    /// Holds "StageA" or "StageB". Both curStage and the curStageName setter treat any other value
    /// as StageB.
    /// </summary>
    private string m_curStageName;

    //掷飞标
    public int CastNum;
    public int HasBeenPaidCastNum;
    public int QingNianDrinkNum;

    public bool IsGetFeiPiao;
    public bool IsLaoRenGetFeiPiao;
    private int GetCastByOnce;
    /// <summary>
    /// QingNianMiss tests this only once per 8-second cycle, so clearing it stops the bubble only
    /// after the current cycle ends.
    /// </summary>
    public bool m_IsMissing = true;


    //给掌柜拿菜
    public int CaiIndex;
    public int PlayerWork;
    public bool IsStartToWork;
    public bool IsZhangGuiGetCai;

    public int JiuPrice = 2;
    /// <summary>
    /// DoQingNianDrink compares with ==, so the collapse plays only on the drink that makes
    /// QingNianDrinkNum equal this value (the third, at 3), not on later ones.
    /// </summary>
    public int DrunkNum = 3;

    #endregion

    #region Function

    private void Start()
    {
        base.Init();

        // 初始化舞台
        m_StageA = new L000019Stage.StageA(this.gameObject);
        // The start name is then written to the field directly, not through curStageName, so
        // neither stage's active state is changed at startup.
        m_StageB = new L000019Stage.StageB(this.gameObject);
        // スタートステージを初期化する
        m_curStageName = "StageA";

        // 倒酒协程
        StartCoroutine(QingNianMiss());

        //添加音效
        SoundManager.instance.PlaySound("sfx/Sound/L000019/饭馆内的嘈杂声", true);
    }

    /// <summary>
    /// ステージを切り替え
    /// </summary>
    public string curStageName
    {
        get { return m_curStageName; }
        set
        {
            m_curStageName = value;
            // Only the exact string "StageA" shows StageA; every other value hides it and shows
            // StageB.
            if (value == "StageA")
            {
                m_StageA.gameObject.SetActive(true);
                m_StageB.gameObject.SetActive(false);
            }
            else
            {
                m_StageA.gameObject.SetActive(false);
                m_StageB.gameObject.SetActive(true);
            }
        }
    }

    private IEnumerator QingNianMiss()
    {
        yield return null;
        var qingNianMissQiPao = m_StageA.QingNian.transform.Find("qipao");

        // This loop runs for as long as m_IsMissing stays true. Each pass shows the bubble for 4
        // seconds and hides it for 4.
        while (m_IsMissing)
        {
            qingNianMissQiPao.gameObject.SetActive(true);
            yield return new WaitForSeconds(4f);
            qingNianMissQiPao.gameObject.SetActive(false);
            yield return new WaitForSeconds(4f);
        }

    }
    /// <summary>
    /// 当前添加物体
    /// </summary>
    /// <param name="colliderList">物体列表</param>
    /// <param name="dragTarget">拖拽物体</param>
    /// <returns></returns>
    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
    {
        // Routing follows curStage, so a drag ending during a scene switch goes to whichever stage
        // name was last set.
        return curStage.OnItemDragEnded(colliderList, dragTarget);
    }

    public override void OnItemReward(ItemVO itemVO)
    {
        // The expected id is built from the current dish; for example, CaiIndex 2 gives "B019002".
        // RandomGetCai only returns 1 to 3, so a dish id never equals "B019004".
        if (itemVO.itemId == ("B01900"+ CaiIndex.ToString()))
        {
            PlayerSendCai();
            m_StageA.isGetCai = true;
        }
        else if (itemVO.itemId == "B019004")
        {
            // The counter goes to 1 and is reset to 0 straight after, so every B019004 reward
            // switches back to StageA and starts the return walk.
            GetCastByOnce++;
            if (GetCastByOnce == 1)
            {
                ChangeStage(()=> 
                {
                    curStageName = "StageA";
                    PlayerFinishWorkAndGoToBack();
                });
                GetCastByOnce = 0;
            }
        }
    }

    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        // The base call gets only the result. The dialog and delay go to OnLevelFinish, which
        // waits the delay (1.5 s by default) and then shows the result window.
        base.LevelFinish(value);
        StartCoroutine(OnLevelFinish(value,dialog, delay));
    }
    /// <summary>
    /// プレイヤーのタップを感知（non-Itemのクリック）
    /// </summary>
    /// <param name="target"></param>
    protected override void OnPointerClick(GameObject target)
    {
        // The base handler runs before the current stage sees the tap.
        base.OnPointerClick(target);
        curStage.OnPointerClick(target);
    }

    private IEnumerator OnLevelFinish(bool value,string dialog = "", float delay = 1.5f)
    {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, dialog);
    }
    /// <summary>
    /// 取得当前场景
    /// </summary>
    private IStage curStage
    {
        get
        {
            //"StageA" or "StageB"
            if (m_curStageName == "StageA")
            {
                return m_StageA;
            }
            return m_StageB;
        }
    }

    /// <summary>
    /// Starts a work cycle. CaiIndex 0 means no dish chosen yet, which GetCaiDanFromZhangGui
    /// requires before it picks one.
    /// </summary>
    public void PlayerToGetCaiInfo()
    {
        PlayerWork = 1;
        CaiIndex = 0;
        IsStartToWork = true;
        IsZhangGuiGetCai = false;
        StartCoroutine(DoPlayerToGetCaiInfo());

    }

    private IEnumerator DoPlayerToGetCaiInfo()
    {
        yield return null;
        var tempRunAudio = SoundManager.instance.PlaySound("sfx/Sound/L000019/上下楼梯快速经过脚步的声音", true);
        // The 3-second Catmull-Rom walk starts after 0.5 s. When it ends, the footstep sound
        // handle is removed and the scene switches to StageB.
        m_StageA.Player.transform.DOPath(m_StageA.m_WayPoints,3,PathType.CatmullRom,PathMode.Full3D,10).SetDelay(0.5f).OnStart(delegate () {
            m_StageA.Player.GetComponent<Animator>().SetBool("Walk",true);
        }).OnComplete(delegate () {
            m_StageA.Player.GetComponent<Animator>().SetBool("Walk", false);
            SoundManager.instance.RemoveSound(tempRunAudio);
            ChangeStage(delegate () {
                curStageName = "StageB";
                PlayerTobyCai();
            });
           
        });
    }

    public void PlayerTobyCai()
    {
        // Every child of the StageB player is hidden first, so only the held dish chosen below can
        // be visible.
        for (int i = 0; i < m_StageB.Player.transform.childCount; i++)
        {
            m_StageB.Player.transform.GetChild(i).gameObject.SetActive(false);
        }
        // On the first trip CaiIndex is still 0, so the player arrives empty-handed. After
        // DoPlayerSendCai the matching Cai_n child is shown on both the player and the Cai object.
        if (IsStartToWork&&CaiIndex>0)
        {
            m_StageB.Player.transform.Find("Cai_"+CaiIndex).gameObject.SetActive(true);
            m_StageB.Cai.transform.Find("Cai_" + CaiIndex).gameObject.SetActive(true);
            m_StageB.Cai.SetActive(true);
        }
    }

    public void PlayerGoToXiaoEr()
    {
        var tempRunAudio = SoundManager.instance.PlaySound("sfx/Sound/L000019/上下楼梯快速经过脚步的声音", true);
        PlayerWork = 1;
        // IsGetToPlace is false for the whole walk and is set true only when the tween completes,
        // so other code can use it as an arrival flag.
        m_StageA.IsGetToPlace = false;
        IsStartToWork = true;
        m_StageA.Player.transform.DOPath(m_StageA.m_WayPoints_2,3,PathType.CatmullRom, PathMode.Full3D,10).SetDelay(0.5f).OnStart(delegate () {
                m_StageA.Player.GetComponent<Animator>().SetBool("Walk",true);

        }).OnComplete(delegate () {
                m_StageA.Player.GetComponent<Animator>().SetBool("Walk", false);
                SoundManager.instance.RemoveSound(tempRunAudio);
                m_StageA.IsGetToPlace = true;
        });
    }

    public void PlayerSendCai()
    {
        StartCoroutine(DoPlayerSendCai());
    }

    private IEnumerator DoPlayerSendCai()
    {
        // Arrival is cleared before the one-frame wait, so the flag is already false when the
        // coroutine returns to its caller.
        m_StageA.IsGetToPlace = false;
        yield return null;
        var tempRunAudio = SoundManager.instance.PlaySound("sfx/Sound/L000019/上下楼梯快速经过脚步的声音", true);
        m_StageA.Player.transform.DOPath(m_StageA.m_WayPoints_3,3,PathType.CatmullRom, PathMode.Full3D,10).SetDelay(0.4f).OnStart(delegate () {
            m_StageA.Player.GetComponent<Animator>().SetBool("Walk",true);
            // The dish child is shown when the walk actually starts, after the 0.4 s delay, not
            // when the coroutine begins.
            m_StageA.Player.transform.Find("Cai_" + CaiIndex).gameObject.SetActive(true);
        }).OnComplete(delegate () {
            m_StageA.Player.GetComponent<Animator>().SetBool("Walk", false);
            SoundManager.instance.RemoveSound(tempRunAudio);
            m_StageA.IsGetToPlace = true;
            ChangeStage(delegate () {
                curStageName = "StageB";
                PlayerTobyCai();
            });
           
        });
    }

    public void PlayerFinishWorkAndGoToBack()
    {
        var tempRunAudio = SoundManager.instance.PlaySound("sfx/Sound/L000019/上下楼梯快速经过脚步的声音", true);
        m_StageA.Player.transform.DOPath(m_StageA.m_WayPoints_1,3,PathType.CatmullRom, PathMode.Full3D,10).SetDelay(0.4f).OnStart(delegate () {
            m_StageA.Player.GetComponent<Animator>().SetBool("Walk",true);
            // This lookup runs when the walk starts and uses the CaiIndex that is still set. The
            // reset to 0 happens only on completion, so the order of these steps matters.
            m_StageA.Player.transform.Find("Cai_" + CaiIndex).gameObject.SetActive(false);
            m_StageA.Player.transform.Find("KongPan").gameObject.SetActive(true);
        }).OnComplete(delegate () {
            m_StageA.Player.GetComponent<Animator>().SetBool("Walk", false);
            SoundManager.instance.RemoveSound(tempRunAudio);
            m_StageA.Player.transform.Find("KongPan").gameObject.SetActive(false);
            m_StageA.IsGetToPlace = true;
            // Clears all work state so that PlayerToGetCaiInfo and GetCaiDanFromZhangGui can start
            // a new cycle.
            PlayerWork = 0;
            CaiIndex = 0;
            m_StageA.isGetCai = false;
            IsStartToWork = false;
        });
    }

    public void GeiLaoRenFeiBiaoResult(bool result)
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000019/飞镖", false);
        // The dart sound plays for either result. StoryResult has steps only for a true result.
        StartCoroutine(StoryResult(result));
    }

    private IEnumerator StoryResult(bool result)
    {
        if (result)
        {
            // Timing for success: 1 s, a talk bubble, 1 s, the three characters are swapped for
            // AllLeave, 2 s, then a 2-second move to local x 12. LevelFinish then adds its own 1.5
            // s before the result window.
            yield return new WaitForSeconds(1f);
            ToolTip.Instance.ShowToolTip("T019001", UITPTYPE.TALK, m_StageA.LaoRen, "这把刀老夫认得，年轻人，虽老夫一同走吧！", 0.3f, 3f);
            yield return new WaitForSeconds(1f);
            m_StageA.LaoRen.SetActive(false);
            m_StageA.NvHai.SetActive(false);
            m_StageA.QingNian.SetActive(false);
            m_StageA.AllLeave.SetActive(true);
            ToolTip.Instance.DisposeOneUnit("T019001");
            ToolTip.Instance.ShowToolTip("T019002", UITPTYPE.TALK, m_StageA.AllLeave, "嫁出去的女儿，仍出去的飞镖，飞镖换女儿，公平！", 0.3f, 3f);
            yield return new WaitForSeconds(2f);
            var tempMove = SoundManager.instance.PlaySound("sfx/Sound/L000019/人物移动的跑步声", true);
            m_StageA.AllLeave.transform.DOLocalMoveX(12,2).OnStart(delegate () {
            }).OnComplete(delegate () {
                SoundManager.instance.RemoveSound(tempMove);
                LevelFinish(true,"青年与老人走了，从此和女孩过起了没羞没臊的生活！");
            });
        }
    }

    public void NianQingRenLostFeiBiao()
    {
        StartCoroutine(NianQingRenLeave());
    }

    private IEnumerator NianQingRenLeave()
    {
        // After 10 s the check runs once. If IsLaoRenGetFeiPiao was set within that time, nothing
        // happens.
        yield return new WaitForSeconds(10f);
        if (!IsLaoRenGetFeiPiao)
        {
            m_StageA.QingNian.SetActive(false);
            // QingNianLeave becomes visible only when its tween starts. The fixed 2 s wait that
            // follows matches the tween length before the level is lost.
            m_StageA.QingNianLeave.transform.DOLocalMoveX(10.8f, 2).OnStart(delegate () {
                m_StageA.QingNianLeave.SetActive(true);
            });
            yield return new WaitForSeconds(2f);
            LevelFinish(false,"女人如衣服，飞镖如兄弟，衣服和兄弟都没了，唉！");
        }
    }

    public void XiaoErDrink()
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000019/倒酒", false);
        StartCoroutine(DoXiaoErDrink());
    }

    private IEnumerator DoXiaoErDrink()
    {
        // The two children are swapped for 1.2 s and then restored. This drink does not end the
        // level.
        m_StageA.XiaoEr.transform.Find("xiaoer").gameObject.SetActive(false);
        m_StageA.XiaoEr.transform.Find("xiaoerhejiu").gameObject.SetActive(true);
        ToolTip.Instance.ShowToolTip("T019003", UITPTYPE.TALK, m_StageA.XiaoEr, "酒逢知己千杯少，少侠再赐一杯!", 0.3f, 3f);
        yield return new WaitForSeconds(1.2f);
        SoundManager.instance.PlaySound("sfx/Sound/L000019/喝酒", false);
        m_StageA.XiaoEr.transform.Find("xiaoer").gameObject.SetActive(true);
        m_StageA.XiaoEr.transform.Find("xiaoerhejiu").gameObject.SetActive(false);
    }

    public void NvHaiDrink()
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000019/倒酒", false);
        StartCoroutine(DoNvHaiDrink());
    }

    private IEnumerator DoNvHaiDrink()
    {
        // Pouring for this character always loses the level: 4 s until the drink, then 1.5 s until
        // LevelFinish, plus LevelFinish's own delay.
        yield return new WaitForSeconds(4f);
        SoundManager.instance.PlaySound("sfx/Sound/L000019/喝酒", false);
        m_StageA.NvHai.transform.Find("nvhai").gameObject.SetActive(false);
        m_StageA.NvHai.transform.Find("meizihezui").gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        SoundManager.instance.PlaySound("sfx/Sound/L000019/跪地", false);
        LevelFinish(false, "小女子我不胜酒力，并且心中已有心爱之人，这位大侠你还是找别人吧。");
    }

    public void LaoRenDrink()
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000019/倒酒", false);
        StartCoroutine(DoLaoRenDrink());
    }

    private IEnumerator DoLaoRenDrink()
    {
        // Same timing as DoNvHaiDrink: 4 s, a child swap, 1.5 s, then a lost level.
        yield return new WaitForSeconds(4f);
        SoundManager.instance.PlaySound("sfx/Sound/L000019/喝酒", false);
        m_StageA.LaoRen.transform.Find("LaoRen_0").gameObject.SetActive(false);
        m_StageA.LaoRen.transform.Find("laotouzuile").gameObject.SetActive(true);

        yield return new WaitForSeconds(1.5f);
        SoundManager.instance.PlaySound("sfx/Sound/L000019/跪地", false);
        LevelFinish(false, "那么大岁数还要我喝酒，你这是要害死老汉啊……");
    }

    public void BirdFly()
    {
        StartCoroutine(DoBirdFly());
    }

    private IEnumerator DoBirdFly()
    {
        ToolTip.Instance.ShowToolTip("T019004", UITPTYPE.TALK, m_StageA.Bird, "天气预报说的雨转多云。", 0.3f, 2f);
        yield return new WaitForSeconds(2.3f);
        m_StageA.Bird.transform.Find("xiaoniao").gameObject.SetActive(false);
        m_StageA.Bird.transform.Find("xiaoniaofei").gameObject.SetActive(true);


        Vector3[] birdflyWays = new Vector3[]{
                 new Vector3(5.34f, 4.65f , -1),
                 new Vector3(7.84f, 4.28f, -1),
                 new Vector3(11, 5.48f, -1)};
        // The bird flies through three fixed world points over 2 s. Nothing hides it or checks
        // this tween afterwards.
        m_StageA.Bird.transform.DOPath(birdflyWays, 2, PathType.CatmullRom, PathMode.Full3D);
    }

    public void QingNianDrink()
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000019/倒酒", false);
        StartCoroutine(DoQingNianDrink());
    }

    private IEnumerator DoQingNianDrink()
    {
        yield return new WaitForSeconds(4f);
        // Hiding the bubble here does not stop QingNianMiss, which keeps toggling it while
        // m_IsMissing is true.
        m_StageA.QingNian.transform.Find("qipao").gameObject.SetActive(false);
        // HeJiu is set to 1 for each drink and to 2 once the count reaches DrunkNum, 2 s after the
        // last drink.
        m_StageA.QingNian.GetComponent<Animator>().SetInteger("HeJiu", 1);
        QingNianDrinkNum++;
        ToolTip.Instance.ShowToolTip("T019005", UITPTYPE.TALK, m_StageA.QingNian, "好酒，再来，再来!", 0.3f, 2f);
        SoundManager.instance.PlaySound("sfx/Sound/L000019/喝酒", false);
        if (QingNianDrinkNum == DrunkNum)
        {
            yield return new WaitForSeconds(2f);
            SoundManager.instance.PlaySound("sfx/Sound/L000019/跪地", false);
            m_StageA.QingNian.GetComponent<Animator>().SetInteger("HeJiu", 2);
            
        }
    }

    public void GetCaiDanFromZhangGui()
    {
        // Acts only during a cycle and before a dish is picked. Once CaiIndex is 1 to 3, later
        // calls do nothing until PlayerFinishWorkAndGoToBack resets it.
        if (IsStartToWork&&CaiIndex == 0)
        {
            StartCoroutine(DoGetCaiDanFromZhangGui());
        }
    }

    IEnumerator DoGetCaiDanFromZhangGui()
    {
        yield return null;
        CaiIndex = RandomGetCai();
        m_StageB.Cai.transform.Find("Cai_"+ CaiIndex.ToString()).gameObject.SetActive(true);
        m_StageB.Cai.SetActive(true);

        // The dish is flashed for 0.5 s, then hidden for 0.5 s before switching to StageA. The
        // walk to PlayerGoToXiaoEr starts on a fixed 0.5 s timer, not on ChangeStage's callback.
        yield return new WaitForSeconds(0.5f);
        m_StageB.Cai.transform.Find("Cai_" + CaiIndex.ToString()).gameObject.SetActive(false);
        m_StageB.Cai.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        ChangeStage(delegate () {
            curStageName = "StageA";
        });
        yield return new WaitForSeconds(0.5f);
        PlayerGoToXiaoEr();
    }

    public int RandomGetCai()
    {
        int[] allCai = new int[3]{1,2,3};
        // The integer Random.Range leaves out its upper bound, so the index is 0, 1 or 2, and each
        // of 1, 2 and 3 is equally likely.
        return allCai[Random.Range(0, 3)];
    }

    public void GiveCaiToZhangGui()
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000019/获得与交出任务道具", false);
        StartCoroutine(DoGiveCaiToZhangGui());
    }

    private IEnumerator DoGiveCaiToZhangGui()
    {
        // The handed-over dish is hidden on the player and on the Cai object. CaiIndex itself
        // stays set until the return walk completes.
        m_StageB.Player.transform.Find("Cai_" + CaiIndex).gameObject.SetActive(false);
        m_StageB.Cai.transform.Find("Cai_" + CaiIndex).gameObject.SetActive(false);
        m_StageB.Cai.SetActive(false);

        yield return new WaitForSeconds(0.5f);
        CastNum += 2;
        SoundManager.instance.PlaySound("sfx/Sound/L000019/付钱与收钱音效", false);
        // Gives two of item B019004. In OnItemReward, that id switches to StageA and starts
        // PlayerFinishWorkAndGoToBack.
        OnItemClickCallback(new ItemVO(levelData.allItemDic["B019004"], 2),null);
    }
    #endregion
}
