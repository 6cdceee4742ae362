/*
 * Runs one timed puzzle level. Start builds the scene, picks one of two entry sides at random and
 * begins idle dialogue. Update advances a clock that starts three events once each, at 4 s, 15 s
 * and m_totalTime. Each event can end in ShiFuThrowJiu, which spawns a thrown object driven by
 * L000024Jiu: its trigger callback fails the level on certain named targets, and its finish
 * callback passes the level. Clicks and item drops set the flags that the events read to choose
 * their path.
 */
using DG.Tweening;
using LevelLogic;
using System.Collections;
using UnityEngine;

public class L000024 : BaseLogic
{
    private GameObject m_Player;
    private GameObject m_ShiFu;
    private GameObject m_Xsd;
    private GameObject m_Door;
    private GameObject m_Frog;
    private GameObject m_Jiu;
    private GameObject m_Wan;
    private GameObject m_WhiteMark;
    private GameObject m_Quiet;
    private GameObject m_PlayerCold;
    private GameObject m_PlayerTouTing;
    private GameObject m_LaoRen;

    private int whereFrom;
    private int xsdDirection;

    private Animator XsdAnimator;
    /// <summary>
    /// Clock value in seconds at which Update starts the final throw toward (-11, 0, -2).
    /// </summary>
    private float m_totalTime = 30;
    int m_timeSpeed = 1;
    private float m_time;
    private float m_curTime;
    private bool m_IsFrogBeCatch;
    private bool m_IsFindPlayer;
    private bool m_StopTalk = false;
    private bool m_IsStartXsdEvent = false;
    private bool m_IsXsdGetFrog = false;
    private bool m_IsStartSneezingEvent = false;
    /// <summary>
    /// Set when the B024003 item is dropped on the player; the cold event only leads to a sneeze
    /// while this is still false.
    /// </summary>
    private bool m_IsPlayerGetJiu = false;
    private bool m_IsStartThrowEvent = false;
    /// <summary>
    /// Set by dropping B024001 on the listening pose; switches the cold event to its dz variant and
    /// blocks a second use.
    /// </summary>
    private bool m_IsPlayerGetQuiet = false;
    private bool m_IsJiuNoHitAnyThing = false;
    private void Start()
    {
        base.Init();

        GameObject bgObj = CreateTriggerObject("Bg", false);
        Sprite[] bgs = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + levelData.id);
        DrawTiledTexture(bgs, bgObj.transform, true);

        // Random.Range with int bounds excludes the max, so whereFrom is 1 or 2; xsdDirection is the
        // matching slide direction, -1 for Xsd_1 and +1 for Xsd_2.
        whereFrom = Random.Range(1, 3);
        if (whereFrom == 1)
        {
            xsdDirection = -1;
        }
        else if (whereFrom == 2)
        {
            xsdDirection = 1;
        }

        m_Player = CreateTriggerObject("Player", true);
        m_ShiFu = CreateTriggerObject("ShiFu", true);
        // The name becomes Xsd_1 or Xsd_2, the same names that JiuHitTriggerEvent tells apart.
        m_Xsd = CreateTriggerObject("Xsd_" + whereFrom, true);
        // Frog and Jiu carry the items B024002 and B024003 that OnItemDragEnded checks for.
        m_Frog = CreateTriggerObject("Frog", true, new ItemVO(levelData.allItemDic["B024002"], 1));
        m_Jiu = CreateTriggerObject("Jiu", true, new ItemVO(levelData.allItemDic["B024003"], 1));
        m_WhiteMark = CreateTriggerObject("WhiteMark", false);
        m_Quiet = CreateTriggerObject("Quite", true);
        m_PlayerCold = CreateTriggerObject("Player/cold", true);
        m_PlayerTouTing = CreateTriggerObject("Player/touting", true);
        m_LaoRen = CreateTriggerObject("laoren_1", true);

        // The white overlay fades to transparent over two seconds and is then hidden.
        m_WhiteMark.transform.GetComponent<SpriteRenderer>().DOFade(0, 2).OnComplete(() =>
        {
            m_WhiteMark.SetActive(false);
        });

        XsdAnimator = m_Xsd.GetComponent<Animator>();

        StartCoroutine(ShifuTalk());
    }
    IEnumerator XsdEvent()
    {
        m_Xsd.SetActive(true);

        // Slides to x = -7.5 when whereFrom is 1, or to +7.5 when it is 2, over one second, then
        // sets animator step 1.
        m_Xsd.transform.DOLocalMoveX(7.5f * xsdDirection, 1).OnComplete(() =>
        {
            XsdAnimator.SetInteger("Step", 1);
        });
        // The player has four seconds from the start of the slide to give Xsd the frog. Without it
        // the level fails with zero delay; otherwise a throw is aimed at Xsd half a second later.
        yield return new WaitForSeconds(4);
        if (!m_IsXsdGetFrog)
        {
            LevelFinish(false, "师兄，你站在门外干什么呢？师傅跟师叔都在里面呢！哦，我懂了你在偷听？听啥呢？让我一起来听听看。", 0f);
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(ShiFuThrowJiu(m_Xsd.transform.position));
        }
    }

    protected override void OnPointerClick(GameObject target)
    {
        base.OnPointerClick(target);
        if (target.Equals(m_Frog))
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000024/蛤蟆叫");
            m_IsFrogBeCatch = true;
        }
        else if (target == m_Jiu)
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000024/获得酒");
        }
        else if (target.Equals(m_Quiet))
        {
            // The B024001 item can only be taken once the cold event has started at 15 s; earlier
            // clicks do nothing.
            if (m_IsStartSneezingEvent)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000024/获得纸张");
                OnItemClickCallback(new ItemVO(levelData.allItemDic["B024001"], 1), m_Quiet);
            }
        }
        else if (target == m_Xsd)
        {
            ToolTip.Instance.ShowToolTip("T024001", UITPTYPE.TALK, m_Xsd, "小师弟是个大嗓门，赶紧给他喜欢的东西。不然他就要喊了！");
        }
    }
    IEnumerator FrogSound()
    {
        // Repeats the frog tooltip every eight seconds until the frog is clicked.
        while (!m_IsFrogBeCatch)
        {
            ToolTip.Instance.ShowToolTip("T024002", UITPTYPE.TALK, m_Frog, "呱呱呱...！");
            yield return new WaitForSeconds(8);
        }
    }
    IEnumerator ShifuTalk()
    {
        while (!m_StopTalk)
        {
            // Both speakers' tooltips are shown every six seconds; m_StopTalk is checked only
            // between rounds.
            ToolTip.Instance.ShowToolTip("T024003", UITPTYPE.TALK, m_ShiFu.transform.Find("shifu").gameObject, "…………", 0, 1);
            ToolTip.Instance.ShowToolTip("T024004", UITPTYPE.TALK, m_LaoRen, "………………", 1, 1);
            yield return new WaitForSeconds(6);
        }
        yield return new WaitUntil(() => m_StopTalk);
    }
    IEnumerator PlayerColdEvent()
    {

        Vector3 dzPos = m_Player.transform.Find("dz").transform.position;
        if (m_IsPlayerGetQuiet)
        {
            m_Player.transform.GetComponent<Animator>().SetInteger("Step", 4);
            ToolTip.Instance.ShowToolTip("T024005", UITPTYPE.THINK, "冷得都静不下来了,有什么可以暖暖身子的就好了！", new Vector3(dzPos.x + 1.2f, dzPos.y + 1.8f), 0, 1);
        }
        else
        {
            m_Player.transform.GetComponent<Animator>().SetInteger("Step", 1);
            ToolTip.Instance.ShowToolTip("T024006", UITPTYPE.THINK, "天气是越来越冷了,有什么可以暖暖身子的就好了！", new Vector3(m_Player.transform.position.x + 1.2f, m_Player.transform.position.y + 1.8f), 0, 1);
        }
        // The player has three seconds to drop the wine on the player; if it arrives in time, this
        // event ends here.
        yield return new WaitForSeconds(3);
        if (!m_IsPlayerGetJiu)
        {
            if (m_IsPlayerGetQuiet)
            {
                m_Player.transform.GetComponent<Animator>().SetInteger("Step", 5);
                SoundManager.instance.PlayDelayedSound("sfx/Sound/L000024/打喷嚏", false, 0.3f);
                ToolTip.Instance.ShowToolTip("T024007", UITPTYPE.TALK, "啊。啊。啊。阿嚏！！！", new Vector3(dzPos.x + 1.2f, dzPos.y + 1.8f), 0.7f, 1f);
                // The throw is aimed at the player child that matches the current pose: ddzd2 when
                // dz is used, sneezing otherwise. JiuHitTriggerEvent fails the level for either
                // name.
                StartCoroutine(ShiFuThrowJiu(m_Player.transform.Find("ddzd2").transform.position));
            }
            else
            {
                m_Player.transform.GetComponent<Animator>().SetInteger("Step", 2);
                SoundManager.instance.PlayDelayedSound("sfx/Sound/L000024/打喷嚏", false, 1.5f);
                ToolTip.Instance.ShowToolTip("T024008", UITPTYPE.TALK, "啊。啊。啊。阿嚏！！！", new Vector3(m_Player.transform.position.x + 1.2f, m_Player.transform.position.y + 1.8f), 2f, 1f);
                StartCoroutine(ShiFuThrowJiu(m_Player.transform.Find("sneezing").transform.position));
            }
        }
    }
    IEnumerator ShiFuThrowJiu(Vector3 targetPos)
    {
        m_StopTalk = true;
        ToolTip.Instance.ShowToolTip("T024009", UITPTYPE.TALK, m_ShiFu.transform.Find("shifu").gameObject, "道兄，门外好像有人偷听");
        yield return new WaitForSeconds(2);
        SoundManager.instance.PlaySound("sfx/Sound/L000024/拿起酒杯");
        m_ShiFu.transform.GetComponent<Animator>().SetInteger("Step", 1);

        yield return new WaitForSeconds(0.5f);
        SoundManager.instance.PlaySound("sfx/Sound/L000024/投掷声");
        // The projectile appears 2.5 s after the call, parented to this level object.
        GameObject wine = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/" + levelData.id + "/Wine"), this.transform);
        wine.AddComponent<L000024Jiu>();
        wine.name = "Wine";
        // Both values must be set in this frame, because L000024Jiu reads TargetPos only in its
        // Start, which runs later.
        wine.GetComponent<L000024Jiu>().Pos = new Vector3(-2.18f, 0.71f, -2f);
        wine.GetComponent<L000024Jiu>().TargetPos = targetPos;
        wine.GetComponent<L000024Jiu>().onJiuFlyTriggerEvent += JiuHitTriggerEvent;
        wine.GetComponent<L000024Jiu>().onJiuFlyFinish += JiuFlyFinish;
    }

    /// <summary>
    /// Called for each trigger contact tagged Collision; the branch is chosen by the name of the
    /// object that was hit.
    /// </summary>
    public void JiuHitTriggerEvent(GameObject other, GameObject selfGo)
    {
        // A hit on the listening pose fails the level, with a message that depends on whether the
        // 15 s cold event has begun.
        if (other.name == "touting")
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000024/命中音效");
            SoundManager.instance.PlayDelayedSound("sfx/Sound/L000024/人体倒地", false, 0.3f);
            SoundManager.instance.PlayDelayedSound("sfx/Sound/L000024/受伤", false, 0.3f);
            m_Player.transform.GetComponent<Animator>().SetInteger("Step", 4);
            if (m_IsStartSneezingEvent)
            {
                LevelFinish(false, "我的天哪，师傅居然如此的机警，果真是一代高人啊，对环境的感知能力远在我之上啊，佩服佩服！");
            }
            else
            {
                LevelFinish(false, "哎哟，我的小师弟呀，这次你可把我害惨了，都怨你，我要被师傅关禁闭了。");
            }
            // DOKill stops the flight tween without completing it, so JiuFlyFinish never reports
            // success for this throw.
            selfGo.transform.DOKill();
        }
        else if (other.name == "Xsd_2")
        {
            // Xsd_2 is knocked to x = 12, and m_Jiu is activated.
            XsdAnimator.SetInteger("Step", 3);
            m_Xsd.transform.DOLocalMoveX(12, 0.4f);
            m_Jiu.SetActive(true);
            selfGo.transform.DOKill();
        }
        else if (other.name == "Xsd_1")
        {
            selfGo.transform.DOKill();
        }
        else if (other.name == "sneezing" || other.name == "ddzd2")
        {
            LevelFinish(false, "唉，真倒霉，居然打喷嚏了，想不到我张有忌也会有身体不好的时候。人果然要服老呀！");
            selfGo.transform.DOKill();
        }
        // Every contact that reaches here, including names that no branch matched, spawns the hit
        // effect, resets the ShiFu animator and destroys the projectile.
        GameObject eff = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/FeiBiaoHit"));
        eff.transform.SetParent(gameObject.transform.Find("Effect").transform);
        eff.transform.localPosition = other.transform.position;
        SoundManager.instance.PlaySound("sfx/Sound/L000024/飞镖");
        m_ShiFu.transform.GetComponent<Animator>().SetInteger("Step", 0);
        if (selfGo != null)
        {
            Destroy(selfGo);
        }

    }

    /// <summary>
    /// Reached only when the flight tween completes without a hit killing it, so the level is
    /// passed.
    /// </summary>
    public void JiuFlyFinish(GameObject selfGo)
    {
        m_IsJiuNoHitAnyThing = true;
        LevelFinish(true, "哈哈，我张有忌果然是一表人才，人中之龙啊，能够这么顺利的躲开师傅的暗器，连我都佩服我自己，老铁门赶紧双击一波6666啊。");
        if (selfGo != null)
        {
            Destroy(selfGo);
        }
    }

    /// <summary>
    /// Returns true only when the dropped item's id matches the target. The chain tests Xsd, the
    /// cold pose, dz and the listening pose in that order, and checks only the first of them found
    /// in colliderList.
    /// </summary>
    public override bool OnItemDragEnded(System.Collections.Generic.List<GameObject> colliderList, GameObject dragTarget)
    {
        bool result = false;
        if (colliderList.Contains(m_Xsd))
        {
            if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B024002")
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000024/蛤蟆叫");
                XsdAnimator.SetInteger("Step", 2);
                // XsdEvent reads this four seconds after Xsd starts to slide in.
                m_IsXsdGetFrog = true;
                result = true;
            }

        }
        else if (colliderList.Contains(m_PlayerCold))
        {
            if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B024003")
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000024/喝水");
                m_IsPlayerGetJiu = true;
                m_Player.transform.GetComponent<Animator>().SetInteger("Step", 0);
                result = true;
            }
        }
        else if (colliderList.Contains(m_Player.transform.Find("dz").gameObject))
        {
            if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B024003")
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000024/喝水");
                m_IsPlayerGetJiu = true;
                // Same effect as the cold-pose branch above, but with animator step 41.
                m_Player.transform.GetComponent<Animator>().SetInteger("Step", 41);
                result = true;
            }
        }
        else if (colliderList.Contains(m_PlayerTouTing))
        {
            if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B024001" && !m_IsPlayerGetQuiet)
            {
                m_IsPlayerGetQuiet = true;
                SoundManager.instance.PlaySound("sfx/Sound/L000024/使用静字符");
                SoundManager.instance.PlayDelayedSound("sfx/Sound/L000024/坐下音效", false, 0.5f);
                m_Player.transform.GetComponent<Animator>().SetInteger("Step", 3);
                result = true;
            }
        }
        return result;
    }

    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5F)
    {
        // The base call always receives an empty dialog and 1.5 s; OnLevelFinish shows the given
        // dialog after the given delay, so XsdEvent's 0 opens the result window with no extra
        // wait.
        base.LevelFinish(value, string.Empty, 1.5F);
        StartCoroutine(OnLevelFinish(value, dialog, delay));
    }

    IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5F)
    {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, dialog);
    }
    private void Update()
    {
        if (levelState == LevelState.RUNNING)
        {
            // The timer is game time scaled by m_timeSpeed.
            m_curTime += Time.deltaTime * m_timeSpeed;

            // The else-if chain starts at most one event per frame, and each flag keeps its event
            // from starting twice. From 4 s the first branch fires once, and later frames fall
            // through to the 15 s test.
            if (m_curTime >= 4 && !m_IsStartXsdEvent)
            {
                m_IsStartXsdEvent = true;
                StartCoroutine(XsdEvent());
            }
            else if (m_curTime >= 15 && !m_IsStartSneezingEvent)
            {
                m_IsStartSneezingEvent = true;
                StartCoroutine(PlayerColdEvent());
            }
            else if (m_curTime >= m_totalTime && !m_IsStartThrowEvent)
            {
                m_IsStartThrowEvent = true;
                StartCoroutine(ShiFuThrowJiu(new Vector3(-11, 0, -2)));
            }
        }

    }
}
