/*
 * Runs a restaurant scene in which six quarrelling diners speed up on a scaled clock until a brawl
 * breaks out, unless the player buys everyone a meal first. Clicking the player once hands over
 * the wallet item, and dropping it on the waiter runs QingKe, which swaps sprites and reports a
 * win. Clicking the waiter without dropping it reports a loss. Clicking a diner shows a taunt,
 * raises the clock rate and records that diner. Update starts Fighting when the clock reaches
 * m_TotalTime, or FightLittle once three distinct diners are recorded, and m_IsFight stops any
 * second brawl from starting. Both brawls move chentu along a path whose waypoint callbacks end in
 * a loss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class L000018 : BaseLogic
{
    //人物
    private GameObject m_Player;
    //小二
    private GameObject m_XiaoEr;
    //掌柜
    private GameObject m_ZhangGui;
    //人
    private GameObject m_Persion_1;
    private GameObject m_Persion_2;
    private GameObject m_Persion_3;
    private GameObject m_Persion_4;
    private GameObject m_Persion_5;
    private GameObject m_Persion_6;
    //钱袋
    private GameObject m_Wallet;
    //吃饭
    private GameObject m_ChiFan;
    //争吵动效
    private GameObject m_ZhengChao;
    //陈涂吐血
    private GameObject m_ChenTu;
    /// <summary>
    /// Brawl group, shown only when a brawl starts; FightLittle first destroys its children named
    /// after the clicked diners.
    /// </summary>
    private GameObject m_Fight;
    //时间
    private float m_CurTime;
    //时间总长度(s)
    private float m_TotalTime = 20; 
    //是否已经开始打斗
    private bool m_IsFight;
    //争吵速度
    private float m_ZhengChaoSpeed = 0.2f;
    /// <summary>
    /// Multiplier on m_CurTime. It starts at 0.5 and gains 0.2 per diner click, repeats included.
    /// With no clicks, the 20-unit limit takes 40 real seconds; after three clicks the rate is 1.1.
    /// </summary>
    private float m_TimeSpeed = 0.5f;
    /// <summary>
    /// Distinct diners the player has clicked, with no duplicates; a count of 3 triggers
    /// FightLittle.
    /// </summary>
    private List<GameObject> m_ClickPerson = new List<GameObject>();
    private int m_WayChangNum;
    /// <summary>
    /// Holds the clip path played last. Every diner click flips it to the other path and plays the
    /// new value, so clicks alternate between the two clips whichever diner is clicked.
    /// </summary>
    private string m_PersionSound = "sfx/Sound/L000018/喘气声";

    /// <summary>
    /// Latch so the wallet is handed over only on the first player click.
    /// </summary>
    private bool isGetMoney;

    //围观群众出场
    private List<GameObject> m_PersionList = new List<GameObject>();

    void Start()
    {
        base.Init();

        GameObject bg = CreateTriggerObject("Bg", false);
        // Loads every sprite under the level-specific background path and tiles them under the Bg
        // object.
        Sprite[] bgs = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + levelData.id);
        DrawTiledTexture(bgs, bg.transform, false);

        m_Player = CreateTriggerObject("Player", true);
        m_XiaoEr = CreateTriggerObject("XiaoEr", true);
        m_ZhangGui = CreateTriggerObject("ZhangGui", false);
        m_Persion_1 = CreateTriggerObject("ZhengChao/jiroushazi", true);
        m_Persion_2 = CreateTriggerObject("ZhengChao/xiangjiaonan", true);
        m_Persion_3 = CreateTriggerObject("ZhengChao/dashetou", true);
        m_Persion_4 = CreateTriggerObject("ZhengChao/huailaotou", true);
        m_Persion_5 = CreateTriggerObject("ZhengChao/sipangzi", true);
        m_Persion_6 = CreateTriggerObject("ZhengChao/zihainan", true);
        m_Wallet = CreateTriggerObject("Player/wallet", false);
        m_ChiFan = CreateTriggerObject("ChiFan", false);
        m_ZhengChao = CreateTriggerObject("ZhengChao",false);
        m_ChenTu = CreateTriggerObject("chentu", false);
        m_Fight = CreateTriggerObject("chentu/Fight", false);

        // Only these six objects get their animator speed driven and are moved away when a brawl
        // starts.
        m_PersionList.Add(m_Persion_1);
        m_PersionList.Add(m_Persion_2);
        m_PersionList.Add(m_Persion_3);
        m_PersionList.Add(m_Persion_4);
        m_PersionList.Add(m_Persion_5);
        m_PersionList.Add(m_Persion_6);

        SoundManager.instance.PlaySound("sfx/Sound/L000018/饭馆内的嘈杂声",true);
        UpdateZhengChaoSuDu(0.5f);
    }

    /// <summary>
    /// With a target, only that diner's Animator speed changes; otherwise every diner in
    /// m_PersionList changes. Each object reached here must carry an Animator.
    /// </summary>
    private void UpdateZhengChaoSuDu(float speed, GameObject target = null)
    {
        if (target != null)
        {
            target.GetComponent<Animator>().speed = speed;
        }
        else
        {
            foreach (GameObject persion in m_PersionList)
            {
                persion.GetComponent<Animator>().speed = speed;
            }
        }
    }

    protected override void OnPointerClick(GameObject target)
    {
        base.OnPointerClick(target);
        if (target == m_Player)
        {
            if (!isGetMoney)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000018/获得钱袋音效");
                // Grants one B018001 item, the wallet that OnItemDragEnded later checks for when
                // it is dropped on the waiter.
                OnItemClickCallback(new ItemVO(levelData.allItemDic["B018001"], 1), m_Wallet);
                ToolTip.Instance.ShowToolTip("T018001",UITPTYPE.TALK,m_Player.transform.Find("zhujiao").gameObject,"小二，点菜！", 1f, 3f);
                isGetMoney = true;
            }
        }
        else
        {
            if (target == m_Persion_1)
            {
                // Assigns inside the conditional, so the stored path and the played path are the
                // same; the other five diner branches repeat this toggle.
                SoundManager.instance.PlaySound((m_PersionSound == "sfx/Sound/L000018/喘气声" ? (m_PersionSound = "sfx/Sound/L000018/愤怒音效") : (m_PersionSound = "sfx/Sound/L000018/喘气声")));
                ToolTip.Instance.ShowToolTip("T018002", UITPTYPE.TALK, m_Persion_1.GetComponent<BoxCollider2D>(), "小样，比不上路边被狗洒过尿的口香糖", 0f, 2f);
                // Each click, even on a diner already recorded, brings the brawl closer by
                // speeding the clock.
                m_TimeSpeed += 0.2f;
                SoundManager.instance.PlaySound("sfx/Sound/L000018/饭馆内的嘈杂声");
                // Recording is deduplicated, so only three different diners reach the FightLittle
                // trigger.
                if(!m_ClickPerson.Contains(m_Persion_1))
                {
                    m_ClickPerson.Add(m_Persion_1);
                }
            }
            else if (target == m_Persion_2)
            {
                SoundManager.instance.PlaySound((m_PersionSound == "sfx/Sound/L000018/喘气声" ? (m_PersionSound = "sfx/Sound/L000018/愤怒音效") : (m_PersionSound = "sfx/Sound/L000018/喘气声")));
                ToolTip.Instance.ShowToolTip("T018003", UITPTYPE.TALK, m_Persion_2.GetComponent<BoxCollider2D>(), "是畏惧我了吗。你还不快滚蛋吗", 0f, 2f);
                m_TimeSpeed += 0.2f;
                SoundManager.instance.PlaySound("sfx/Sound/L000018/饭馆内的嘈杂声");
                if (!m_ClickPerson.Contains(m_Persion_2))
                {
                    m_ClickPerson.Add(m_Persion_2);
                }

            }
            else if (target == m_Persion_3)
            {
                SoundManager.instance.PlaySound((m_PersionSound == "sfx/Sound/L000018/喘气声" ? (m_PersionSound = "sfx/Sound/L000018/愤怒音效") : (m_PersionSound = "sfx/Sound/L000018/喘气声")));
                ToolTip.Instance.ShowToolTip("T018004", UITPTYPE.TALK, m_Persion_3.GetComponent<BoxCollider2D>(), "那是你的脸？长的跟芝麻饼似的，满脸麻子", 0f, 2f);
                m_TimeSpeed += 0.2f;
                SoundManager.instance.PlaySound("sfx/Sound/L000018/饭馆内的嘈杂声");
                if (!m_ClickPerson.Contains(m_Persion_3))
                {
                    m_ClickPerson.Add(m_Persion_3);
                }
            }
            else if (target == m_Persion_4)
            {
                SoundManager.instance.PlaySound((m_PersionSound == "sfx/Sound/L000018/喘气声" ? (m_PersionSound = "sfx/Sound/L000018/愤怒音效") : (m_PersionSound = "sfx/Sound/L000018/喘气声")));
                ToolTip.Instance.ShowToolTip("T018005", UITPTYPE.TALK, m_Persion_4.GetComponent<BoxCollider2D>(), "鳖孙， 你哪里来的？脸长的跟矿泉水瓶让人踹瘪了似的。", 0f, 2f);
                m_TimeSpeed += 0.2f;
                SoundManager.instance.PlaySound("sfx/Sound/L000018/饭馆内的嘈杂声");
                if (!m_ClickPerson.Contains(m_Persion_4))
                {
                    m_ClickPerson.Add(m_Persion_4);
                }
            }
            else if (target == m_Persion_5)
            {
                SoundManager.instance.PlaySound((m_PersionSound == "sfx/Sound/L000018/喘气声" ? (m_PersionSound = "sfx/Sound/L000018/愤怒音效") : (m_PersionSound = "sfx/Sound/L000018/喘气声")));
                ToolTip.Instance.ShowToolTip("T018006", UITPTYPE.TALK, m_Persion_5.GetComponent<BoxCollider2D>(), "你说你，爷爷我教你练刀，你练剑，你还上剑不练，练下贱！金剑不练，练银剑！", 0f, 2f);
                m_TimeSpeed += 0.2f;
                SoundManager.instance.PlaySound("sfx/Sound/L000018/饭馆内的嘈杂声");
                if (!m_ClickPerson.Contains(m_Persion_5))
                {
                    m_ClickPerson.Add(m_Persion_5);
                }
            }
            else if (target == m_Persion_6)
            {
                SoundManager.instance.PlaySound((m_PersionSound == "sfx/Sound/L000018/喘气声" ? (m_PersionSound = "sfx/Sound/L000018/愤怒音效") : (m_PersionSound = "sfx/Sound/L000018/喘气声")));
                ToolTip.Instance.ShowToolTip("T018007", UITPTYPE.TALK, m_Persion_6.GetComponent<BoxCollider2D>(), "长得跟前列线似的,尿尿都分叉了,赶快去治治吧!! ", 0f, 2f);
                m_TimeSpeed += 0.2f ;
                SoundManager.instance.PlaySound("sfx/Sound/L000018/饭馆内的嘈杂声");
                if (!m_ClickPerson.Contains(m_Persion_6))
                {
                    m_ClickPerson.Add(m_Persion_6);
                }
            }
            else if (target == m_XiaoEr)
            {
                // Clicking the waiter loses the level directly; this branch does not check whether
                // the wallet was collected.
                LevelFinish(false, "瞅啥瞅，没钱你想咋滴？吃白饭呐？来人，把这位客观请出去！", 0.5f);
            }

        }
    }

    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
    {
        bool isConsume = false;
        // Needs both the waiter under the drop and the wallet item. Any other drop returns false,
        // and the item is not consumed.
        if (colliderList.Contains(m_XiaoEr) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B018001")
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000018/扔了一大袋子钱");
            StartCoroutine(QingKe());
            // The treat ends the quarrel, so no brawl starts while the win plays out.
            m_IsFight = true;
            isConsume = true;
        }
        return isConsume;
    }

    /// <summary>
    /// 小二请客
    /// </summary>
    /// <returns></returns>
    IEnumerator QingKe()
    {
        // Waits one frame before the tooltip and sprite changes start.
        yield return null;
        ToolTip.Instance.DisposeOneUnit("T018001");
        ToolTip.Instance.ShowToolTip("T018008",UITPTYPE.TALK,m_XiaoEr.transform.Find("xiaoer_2").gameObject,"大豪客张有忌请各位喝酒吃肉啦，还打个屁哦", 0f, 3f);
        m_XiaoEr.transform.Find("xiaoer").gameObject.SetActive(false);
        m_XiaoEr.transform.Find("xiaoer_2").gameObject.SetActive(true);
        m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
        // The scene changes in two 0.5 s steps: first the waiter and player, then the crowd and
        // the keeper.
        yield return new WaitForSeconds(0.5f);
        m_ZhengChao.SetActive(false);
        m_ChiFan.SetActive(true);
        m_ZhangGui.transform.Find("zhanggui_1").gameObject.SetActive(false);
        m_ZhangGui.transform.Find("zhanggui_2").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        ToolTip.Instance.ShowToolTip("T018009",UITPTYPE.TALK, m_Player.transform.Find("zhujiaoyizishang").gameObject, "大家吃好喝好，一切费用不用担心", 0f, 3f);
        // Win with a 3 s delay before the result window opens.
        LevelFinish(true, "没有吃吃喝喝解决不了的事，如果有，就再来一顿。",3);


    }

    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        // The base call always receives an empty dialog and 1.5 s. The caller's dialog and delay
        // go only to OnLevelFinish; from QingKe, for example, the window shows 3 s later with its
        // text.
        base.LevelFinish(value, string.Empty, 1.5f);
        StartCoroutine(OnLevelFinish(value, dialog, delay));
    }

    IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, dialog);


    }

    /// <summary>
    /// Full brawl, started when the clock runs out: every diner leaves the scene and chentu starts
    /// its path.
    /// </summary>
    IEnumerator Fighting()
    {
        yield return null;
        foreach (GameObject item in m_PersionList)
        {
            item.GetComponent<Animator>().speed = 0;
            // Each diner slides to the path's first point over 0.4 s and is hidden when it
            // arrives. The lambda captures that iteration's item.
            item.transform.DOLocalMove(new Vector3(0.07f, 1.38f), 0.4f).OnComplete(() =>
            {
                item.SetActive(false);
            });
        }

        // Matches the 0.4 s slide, so the brawl group appears once the diners are gone.
        yield return new WaitForSeconds(0.4f);

        m_Fight.SetActive(true);

        Vector3[] waypoints = new[]
        {
            new Vector3(0.07f,1.38f,-8),
            new Vector3(3.39f,1.12f,-8),
            new Vector3(2.91f,-1.5f,-8),
            new Vector3(-1.31f,-1.34f,-8),
            new Vector3(-3.88f,-0.8f,-8),
            new Vector3(-2.88f,1.83f,-8)
        };

        // The looping clip is kept so that the path's OnComplete can remove it.
        AudioSource tempFight = SoundManager.instance.PlaySound("sfx/Sound/L000018/打架声",true);
        // Four-second Catmull-Rom path; ChenTuMoveCallBack gets the waypoint index as it changes.
        m_ChenTu.transform.DOPath(waypoints,4,PathType.CatmullRom).OnWaypointChange(ChenTuMoveCallBack).OnComplete(()=>
        {
            SoundManager.instance.RemoveSound(tempFight);
        });


    }

    /// <summary>
    /// Brawl started by three clicks. Only the clicked diners leave, and their copies are removed
    /// from the brawl group before it shows.
    /// </summary>
    IEnumerator FightLittle()
    {
        yield return null;
        foreach (GameObject item in m_PersionList)
        {
            item.GetComponent<Animator>().speed = 0;
            // Unclicked diners stay where they are with frozen animators.
            if (m_ClickPerson.Contains(item))
            {
                item.transform.DOLocalMove(new Vector3(0.07f, 1.38f), 0.4f).OnComplete(() =>
                {
                    item.SetActive(false);
                });
                // Looks up the child of m_Fight with the same name as the diner; the destroy runs
                // before m_Fight is activated 0.4 s later.
                Destroy(m_Fight.transform.Find(item.name).gameObject);
            }
        }

        yield return new WaitForSeconds(0.4f);
        AudioSource tempFight = SoundManager.instance.PlaySound("sfx/Sound/L000018/打架声",true);
        m_Fight.SetActive(true);

        Vector3[] waypoints = new[]
       {
            new Vector3(0.07f,1.38f,-8),
            new Vector3(3.39f,1.12f,-8),
            new Vector3(2.91f,-1.5f,-8),
            new Vector3(-1.31f,-1.34f,-8),
            new Vector3(-3.88f,-0.8f,-8),
            new Vector3(-2.88f,1.83f,-8)
      };

        m_ChenTu.transform.DOPath(waypoints, 4, PathType.CatmullRom).OnWaypointChange(ChenTuMoveCallBack).OnComplete(()=>{
            SoundManager.instance.RemoveSound(tempFight);
        });
    }

    /// <summary>
    /// Swaps the player sprites as the path progresses: index 1 shows the hit pose and hides the
    /// wallet, index 2 shows the bleeding pose, and index 5 ends the level.
    /// </summary>
    void ChenTuMoveCallBack(int waypointIndex)
    {
        if (waypointIndex == 1)
        {
            m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
            m_Player.transform.Find("wallet").gameObject.SetActive(false);
            m_Player.transform.Find("zhujiao_2").gameObject.SetActive(true);
        }
        else if (waypointIndex == 2)
        {
            m_Player.transform.Find("zhujiao_2").gameObject.SetActive(false);
            m_Player.transform.Find("zhujiao_tuxue").gameObject.SetActive(true);
        }
        else if (waypointIndex == 5)
        {
            // A brawl always ends in a loss once chentu's path reaches index 5.
            LevelFinish(false, "在一旁围观的吃瓜群众：张有忌，莫名奇妙的陷入了这场乱斗之中，身中数拳，口吐鲜血。");
        }
    }


    /// <summary>
    /// 时间到，开打;多人围观提前开打
    /// 而且围观速度越来越快
    /// </summary>
    void Update()
    {
        if (levelState == LEVEL_STATE.INIT)
        {
            float deltaTime = Time.deltaTime;
            // Scaled clock: real frame time times m_TimeSpeed. It advances only while the level is
            // in INIT.
            m_CurTime += deltaTime * m_TimeSpeed;
            // Until a brawl starts, the animator speed follows the scaled clock itself and is
            // capped at 10, so the quarrel keeps speeding up. The 0.2 initial value and the 0.5 set in Start are
            // overwritten on the first INIT frame.
            m_ZhengChaoSpeed = m_CurTime;
            if (m_ZhengChaoSpeed >= 10)
                m_ZhengChaoSpeed = 10;
            if (!m_IsFight) UpdateZhengChaoSuDu(m_ZhengChaoSpeed);

            if (!m_IsFight)
            {
                // The timeout is checked first, so a full brawl takes precedence over the
                // three-click brawl in the same frame.
                if (m_CurTime >= m_TotalTime)
                {
                    StartCoroutine(Fighting());
                    m_IsFight = true;
                }
                else if (m_CurTime < m_TotalTime && m_ClickPerson.Count == 3)
                {
                    StartCoroutine(FightLittle());
                    m_IsFight = true;
                }
            }
        }
    }

}
