/*
 * Runs a sword duel level: the player picks a skill from the skill bar, the boss picks one at
 * random, and ComparisonSkill settles the round. It does so by starting delayed coroutines that
 * change HP and rage, while PlayFight animates both fighters. Skills are coded 0–2 for the three
 * plain strikes, 4 for bisha and 5 for gedang, with 3 used internally for a plain strike that
 * meets a special one. When the boss's HP falls to 5 or below, the skill bar gives way to a choice
 * bar: killing him loses, and sparing him leads to a sneak attack that ends in a win only if item
 * B022001 has been fetched from XiaoPang and dropped on the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class L000022 : BaseLogic
{
    private VSBar vsBar;
    private SkillBar skillBar;
    private ChoiceBar choiceBar;

    private GameObject m_Player;
    private GameObject m_BaiPiaoPiao;
    private GameObject m_Bpp_QiuRao;
    private GameObject m_Bpp_TouXi;
    private GameObject m_Luren, m_FeiBiao, m_JunXiaoPang, m_AnQi;
    private GameObject m_BaiPiaoPiaoTalk;

    /// <summary>
    /// Damage per lost exchange: the player's plain win deals 20 and bisha 10, while the boss deals
    /// 1 either way. Right HP starts at 18, so a single plain win by the player already reaches the
    /// choice threshold.
    /// </summary>
    float playerAttack = 20f;
    float moTouAttack = 1f;

    float playerBiSha = 10f;
    float motouBiSha = 1f;

    /// <summary>
    /// Set by PlayFight and cleared when the boss's lunge completes. OnClick drops input while it
    /// is true, and WhichPlayerChoice waits for it to clear.
    /// </summary>
    private bool m_IsFighting = false;
    private bool m_playerInjured = false;
    private bool m_moTouInjured = false;
    /// <summary>
    /// True once item B022001 is dropped on the player; TouXi reads it to pick the ending.
    /// </summary>
    private bool m_IsHadHuXinJing = false;
    /// <summary>
    /// Keeps XiaoPang from handing out the item more than once.
    /// </summary>
    private bool m_IsGetHuXinJing = false;
    /// <summary>
    /// 0 means no bubble pair is shown, 1 means the JiBi pair and 2 means the FangGuo pair.
    /// </summary>
    private int m_HoveredChoice = 0;
    /// <summary>
    /// Lets only the first click on the choice bar take effect.
    /// </summary>
    private bool m_IsOnClickChoiseBtn = false;
    /// <summary>
    /// Keeps the begging loop in WhichPlayerChoice running until OnChoiceClick clears it.
    /// </summary>
    private bool m_IsQiuRao = true;

    void Start()
    {
        base.Init();
        GameObject bg = CreateTriggerObject("Bg");
        // Loads every sprite stored under this level id's background path and tiles them under bg.
        Sprite[] sp = Resources.LoadAll<Sprite>("Level/Common/Texture/" + "Bg_" + levelData.id);
        DrawTiledTexture(sp, bg.transform);

        m_Player = CreateTriggerObject("Player", true);
        m_BaiPiaoPiao = CreateTriggerObject("BaiPiaoPiao");
        m_Luren = CreateTriggerObject("LuRen");
        m_JunXiaoPang = CreateTriggerObject("LuRen/XiaoPang", true);
        m_AnQi = CreateTriggerObject("anqi");

        m_Bpp_QiuRao = CreateTriggerObject("BaiPiaoPiao/QiuRao");
        m_Bpp_TouXi = CreateTriggerObject("BaiPiaoPiao/TouXi");
        m_FeiBiao = CreateTriggerObject("BaiPiaoPiao/TouXi/anqi");
        m_BaiPiaoPiaoTalk = CreateTriggerObject("BaiPiaoPiao/BaiPiaoPiaoTalk");

        GameObject vsBarItem = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/VSBar"), m_mainUI.transform);
        vsBar = vsBarItem.GetComponent<VSBar>();
        // Places the bar below the top bar, offset from DisplayManager.cy by half its own height.
        vsBarItem.transform.localPosition = new Vector3(0, DisplayManager.cy - vsBar.sizeHeight / 2 - m_mainUI.topBar.sizeDelta.y, 0);
        vsBar.LHpData = new HpData();
        vsBar.LHpData.name = "张有忌";
        // Left HP is 30 against the boss's 18. At 1 damage per lost exchange, the player can lose
        // 30 rounds, while the boss drops to 5 or less after one plain loss.
        vsBar.LHpData.hp = 30;
        vsBar.LHpData.headImagePath = "UI/Level/HpBar/hp_bar_icon";
        vsBar.RHpData = new HpData();
        vsBar.RHpData.name = "大魔头白飘飘";
        vsBar.RHpData.hp = 18;
        vsBar.RHpData.headImagePath = "UI/Level/HpBar/damowang";

        vsBar.LNqData = new NqData();
        vsBar.RNqData = new NqData();

        GameObject skillBarItem = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/SkillBar"), m_mainUI.transform);
        skillBar = skillBarItem.GetComponent<SkillBar>();
        // Places the skill bar at the bottom, above the bottom bar's Advertisement child.
        skillBarItem.transform.localPosition = new Vector3(0, -(DisplayManager.cy - skillBar.sizeHeight * 0.5f - m_mainUI.bottomBar.Find("Advertisement").GetComponent<RectTransform>().sizeDelta.y));
        skillBar.onClickHandler = OnClick;

        GameObject choiceBarItem = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/ChoiceBar"), m_mainUI.transform);
        choiceBar = choiceBarItem.GetComponent<ChoiceBar>();
        // Stays hidden until WhichPlayerChoice swaps it in for the skill bar.
        choiceBarItem.transform.localPosition = new Vector3(0, -(DisplayManager.cy - skillBar.sizeHeight * 0.5f - m_mainUI.bottomBar.GetComponent<RectTransform>().sizeDelta.y));
        choiceBar.onClickHandler = OnChoiceClick;
        choiceBar.onEnterHandler = OnChoiceEnter;
        choiceBar.onExitHandler = OnChoiceExit;
        choiceBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Previews the endings by having the bystanders speak when the pointer enters a choice button:
    /// JiBi shows lines urging mercy and FangGuo shows lines against it.
    /// </summary>
    private void OnChoiceEnter(GameObject go)
    {
        // m_HoveredChoice stops the bubbles from being shown again while the pointer stays on a button.
        // OnChoiceExit resets it. Each branch hides the opposing pair of bubbles first.
        if (go.name.Equals("JiBi") && m_HoveredChoice == 0)
        {
            m_HoveredChoice = 1;
            m_Luren.GetComponent<Animator>().SetBool("Quite", false);
            ToolTip.Instance.DisposeOneUnit("T022003");
            ToolTip.Instance.DisposeOneUnit("T022004");
            ToolTip.Instance.ShowToolTip("T022001", UITPTYPE.TALK, m_Luren.transform.Find("lurenxiaohuo").gameObject, "他已真心求饶，何不放他一马", 0f, 2f);
            ToolTip.Instance.ShowToolTip("T022002", UITPTYPE.TALK, m_JunXiaoPang, "要不然放了他吧，他干这行也不容易", 0f, 2f);
        }

        if (go.name.Equals("FangGuo") && m_HoveredChoice == 0)
        {
            m_HoveredChoice = 2;
            m_Luren.GetComponent<Animator>().SetBool("Quite", false);
            ToolTip.Instance.DisposeOneUnit("T022001");
            ToolTip.Instance.DisposeOneUnit("T022002");
            ToolTip.Instance.ShowToolTip("T022003", UITPTYPE.TALK, m_Luren.transform.Find("lurenxiaohuo").gameObject, "卑鄙小人，死有余辜！", 0f, 2f);
            ToolTip.Instance.ShowToolTip("T022004", UITPTYPE.TALK, m_JunXiaoPang, "真要放了他吗，你这是在养虎为患，虎大要伤人！", 0f, 2f);
        }

    }

    private void OnChoiceExit(GameObject go)
    {
        // Clearing the guard lets the next OnChoiceEnter show a bubble pair again. The bubbles
        // themselves are not disposed here.
        m_HoveredChoice = 0;
        m_Luren.GetComponent<Animator>().SetBool("Quite", true);
    }

    private void OnClick(GameObject go)
    {
        Debug.Log(m_IsFighting);
        // Rounds cannot overlap: a click during an exchange is dropped.
        if (m_IsFighting)
        {
            return;
        }
        // Rage gates: gedang needs 1 point and bisha needs 3, the same amounts PlayerNQChange
        // deducts when the skill is spent.
        if (vsBar.LNqData.nq < 1 && go.name.Equals("gedang"))
        {
            ToolTip.Instance.ShowToolTip("T022005", UITPTYPE.TALK, m_Player, "还差点怒气", 0f, 1f);
            return;
        }
        if (vsBar.LNqData.nq < 3 && go.name.Equals("bisha"))
        {
            ToolTip.Instance.ShowToolTip("T022006", UITPTYPE.TALK, m_Player, "怒气攒到3点就能放必杀了", 0f, 1f);
            return;
        }

        int pSkill = SkillNameToInt(go.name);
        int ms = MoTouRandomSkill();

        // ComparisonSkill must run first. Its coroutines change HP after 0.2 s, while PlayFight
        // refreshes the HP bars after 0.5 s, so the bars show the new values.
        ComparisonSkill(pSkill, ms);

        StartCoroutine(PlayFight(pSkill, ms));
    }

    /// <summary>
    /// 游戏终章
    /// </summary>
    private void OnChoiceClick(GameObject go)
    {
        // Ends the begging loop in WhichPlayerChoice at its next check.
        m_IsQiuRao = false;
        //激毙
        if (go.name.Equals("JiBi") && !m_IsOnClickChoiseBtn)
        {
            m_IsOnClickChoiseBtn = true;
            SoundManager.instance.PlaySound("sfx/Sound/L000022/刀剑挥舞声");
            m_Player.transform.DOLocalMoveX(1.36f, 0.5f).OnComplete(() =>
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000022/命中音效");
                m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
                m_Player.transform.Find("Player_pijian").gameObject.SetActive(true);
                m_Bpp_QiuRao.transform.Find("dmw_qiurao_1").gameObject.SetActive(true);
                m_Bpp_QiuRao.transform.Find("dmw_qiurao_2").gameObject.SetActive(false);
            });
            // Killing the begging boss counts as a loss. LevelFinish is called right away, not
            // from the tween callback, and the result window follows 1.5 s later.
            LevelFinish(false, "由于开发者是一个善良的人，直接击毙，过于心狠手辣！", 1.5f);
        }
        //放过
        if (go.name.Equals("FangGuo") && !m_IsOnClickChoiseBtn)
        {
            m_IsOnClickChoiseBtn = true;

            // Sparing him triggers the sneak attack, whose outcome depends on m_IsHadHuXinJing.
            StartCoroutine(TouXi());

        }

    }

    /// <summary>
    /// Plays the boss's throw as three frames 0.1 s apart, then branches. With the mirror worn, the
    /// dart flies to the mirror, bounces off toward (6.5, 6.5) and the player strikes back for a
    /// win. Without it, the dart flies to the player's position and the level is lost.
    /// </summary>
    private IEnumerator TouXi()
    {
        m_Bpp_QiuRao.SetActive(false);
        m_Bpp_TouXi.transform.Find("dmw_touxi").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        m_Bpp_TouXi.transform.Find("dmw_touxi").gameObject.SetActive(false);
        m_Bpp_TouXi.transform.Find("dmw_touxi_1").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        m_Bpp_TouXi.transform.Find("dmw_touxi_1").gameObject.SetActive(false);
        m_Bpp_TouXi.transform.Find("dmw_touxi_2").gameObject.SetActive(true);
        m_FeiBiao.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        if (m_IsHadHuXinJing)
        {
            // The position is read before the extra 0.4 s wait, so the dart aims where the mirror
            // was at that moment.
            Vector3 huxinjingpos = m_Player.transform.Find("zhujiao/huxinjing").transform.position;
            yield return new WaitForSeconds(0.4f);
            SoundManager.instance.PlaySound("sfx/Sound/L000022/投掷声");
            m_FeiBiao.transform.DOMove(new Vector3(huxinjingpos.x, huxinjingpos.y, -5), 0.5f);
            yield return new WaitForSeconds(0.5f);
            SoundManager.instance.PlaySound("sfx/Sound/L000022/飞镖射入固体的颤声");
            GameObject feibiaoHit = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/FeiBiaoHit"), null, true);
            feibiaoHit.transform.SetParent(transform.Find("Effect").transform);
            feibiaoHit.transform.localPosition = huxinjingpos;
            m_FeiBiao.transform.DOMove(new Vector3(6.5f, 6.5f, -5), 0.5f);
            yield return new WaitForSeconds(0.2f);
            SoundManager.instance.PlaySound("sfx/Sound/L000022/刀剑挥舞声");
            m_Player.transform.DOLocalMoveX(1.36f, 0.5f).OnComplete(() =>
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000022/命中音效");
                m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
                m_Player.transform.Find("Player_pijian").gameObject.SetActive(true);
                LevelFinish(true, "白飘飘，你这几年在江湖算是白混了，受死吧！", 1.5f);
            });
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
            SoundManager.instance.PlaySound("sfx/Sound/L000022/投掷声");
            m_FeiBiao.transform.DOMove(new Vector3(m_Player.transform.position.x, m_Player.transform.position.y, -5), 0.5f).OnComplete(() =>
            {
                // Reparents the dart under the Player_lose pose at a fixed offset, so it appears
                // stuck in the defeated sprite.
                m_FeiBiao.transform.SetParent(m_Player.transform.Find("Player_lose"));
                m_FeiBiao.transform.localPosition = new Vector3(-1.16f, -0.46f, 0);
                SoundManager.instance.PlaySound("sfx/Sound/L000022/飞镖");
            });
            yield return new WaitForSeconds(0.5f);
            m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
            m_Player.transform.Find("Player_lose").gameObject.SetActive(true);
            LevelFinish(false, "张有忌还是太年轻，老谋深算的白飘飘暗器得手！", 1.5f);
        }
    }

    protected override void OnPointerClick(GameObject target)
    {
        base.OnPointerClick(target);
        if (target.Equals(m_JunXiaoPang))
        {
            // XiaoPang gives the item only while the skill bar is inactive, which happens once
            // WhichPlayerChoice hides it for the choice phase.
            if (skillBar.isActiveAndEnabled)
            {
                return;
            }
            if (!m_IsGetHuXinJing)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000022/获得物品");
                // Hands item B022001 from this level's item table to the item handler. The flag
                // set afterwards limits this to once.
                OnItemClickCallback(new ItemVO(levelData.allItemDic["B022001"]), null);
                m_IsGetHuXinJing = true;
            }
        }
    }


    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
    {
        bool result = false;
        // Succeeds only when item B022001 is released over the player; any other item or drop
        // target returns false.
        if (colliderList.Contains(m_Player) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B022001")
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000022/穿上护心镜");
            m_Player.transform.Find("zhujiao/huxinjing").gameObject.SetActive(true);
            m_IsHadHuXinJing = true;
            result = true;
        }
        return result;
    }

    /// <summary>
    /// 随机魔头技能
    /// </summary>
    private int MoTouRandomSkill()
    {
        // The boss picks uniformly from the plain strikes plus whatever his rage allows. At rage 0
        // each of three skills has a 1/3 chance; at rage 3 or more each of five has 1/5.
        List<string> newSkillList = new List<string>() { "cijian", "pijian", "liaojian" };
        if (vsBar.RNqData.nq >= 1)
        {
            newSkillList.Add("gedang");
        }
        else if (vsBar.RNqData.nq < 1 && newSkillList.Contains("gedang"))
        {
            newSkillList.Remove("gedang");
        }

        if (vsBar.RNqData.nq >= 3)
        {
            newSkillList.Add("bisha");
        }
        else if (vsBar.RNqData.nq < 3 && newSkillList.Contains("bisha"))
        {
            newSkillList.Remove("bisha");
        }

        // Random.Range with int arguments excludes the upper bound, so every index in the list can
        // be drawn.
        string skillName = newSkillList[Random.Range(0, newSkillList.Count)];
        return SkillNameToInt(skillName);
    }

    private IEnumerator PlayFight(int ps, int ms)
    {
        m_IsFighting = true;
        string pSkillName = IntToSkillName(ps);
        string mSkillName = IntToSkillName(ms);
        // Shows both attack poses after 0.2 s; the lunges start 0.3 s later.
        yield return new WaitForSeconds(0.2f);
        m_Player.transform.Find("Player_" + pSkillName).gameObject.SetActive(true);
        m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
        m_BaiPiaoPiao.transform.Find("dmw_" + mSkillName).gameObject.SetActive(true);
        m_BaiPiaoPiao.transform.Find("damowang").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        // Fixed resting x positions both fighters return to after their lunge; they are not read
        // from the current transforms.
        float oldPlayerPosX = -3.69f;
        float oldMtPosX = 4.37f;
        m_Player.transform.DOLocalMoveX(-1.28f, 0.4f).OnComplete(() =>
        {
            //player
            m_Player.transform.DOLocalMoveX(oldPlayerPosX, 0.4f);
            m_Player.transform.Find("Player_" + pSkillName).gameObject.SetActive(false);
            m_Player.transform.Find("zhujiao").gameObject.SetActive(true);
            CameraShake();
            GameObject hitBAM = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/HitBAM"), null, true);
            hitBAM.transform.SetParent(transform.Find("Effect").transform);
            hitBAM.transform.localPosition = new Vector3(0.9f, 0, -5);
            SoundManager.instance.PlaySound("sfx/Sound/L000022/武器碰撞声");
            SoundManager.instance.PlaySound("sfx/Sound/L000022/刺中敌人");
        });
        // m_IsFighting is cleared when the boss reaches the middle, before the 0.4 s return tweens
        // finish, so the next click can start while both are still walking back.
        m_BaiPiaoPiao.transform.DOLocalMoveX(2f, 0.4f).OnComplete(() =>
        {
            //motou
            m_BaiPiaoPiao.transform.DOLocalMoveX(oldMtPosX, 0.4f);
            m_BaiPiaoPiao.transform.Find("dmw_" + mSkillName).gameObject.SetActive(false);
            m_BaiPiaoPiao.transform.Find("damowang").gameObject.SetActive(true);
            m_IsFighting = false;
        });
        // Runs 0.5 s into the round, after the 0.2 s HP coroutines from ComparisonSkill have
        // applied damage.
        vsBar.UpdateLBarHpView();
        vsBar.UpdateRBarHpView();
    }

    private void ComparisonSkill(int pSkill, int mSkill)
    {
        // When a special skill meets a plain strike, the plain one is recoded as 3 and the special
        // user's rage is charged. Example: player bisha (4) against boss liaojian (2) makes mSkill
        // 3, charges the player 3 rage, and 4 - 3 = 1 is a player win. When both sides pick
        // specials, nothing is recoded or charged here.
        if (pSkill > 2 || mSkill > 2)
        {
            if (pSkill <= 2)
            {
                pSkill = 3;
                StartCoroutine(MoTouNQChange(false, mSkill));
            }
            if (mSkill <= 2)
            {
                mSkill = 3;
                StartCoroutine(PlayerNQChange(false, pSkill));
            }
        }
        //刺剑0，劈剑1，撩剑2，必杀4，格挡5 
        if (pSkill - mSkill == 0)
        {
            Debug.Log("玩家出:" + IntToSkillZhName(pSkill) + ",魔头出：" + IntToSkillZhName(mSkill) + " ==== 平局");
        }

        // A difference of 1 or -2 is a player win: pijian beats cijian, liaojian beats pijian, and
        // cijian beats liaojian (0 - 2). With specials, bisha beats a plain strike (4 - 3), gedang
        // beats bisha (5 - 4), and a plain strike beats gedang (3 - 5). The winner gains one rage
        // point.
        if (pSkill - mSkill == 1 || pSkill - mSkill == -2)
        {
            StartCoroutine(MoTouLossHp(pSkill, mSkill));
            StartCoroutine(PlayerNQChange(true, pSkill));
            Debug.Log("玩家出:" + IntToSkillZhName(pSkill) + ",魔头出：" + IntToSkillZhName(mSkill) + " ==== 玩家赢");
        }
        else if (pSkill - mSkill == -1 || pSkill - mSkill == 2)
        {
            StartCoroutine(PlayerLossHp(pSkill, mSkill));
            StartCoroutine(MoTouNQChange(true, mSkill));
            Debug.Log("玩家出:" + IntToSkillZhName(pSkill) + ",魔头出：" + IntToSkillZhName(mSkill) + " ==== 玩家输");
        }
    }
    /// <summary>
    /// 玩家扣血
    /// </summary>
    /// <param name="ps"></param>
    /// <param name="ms"></param>
    private IEnumerator PlayerLossHp(int ps, int ms)
    {
        // Boss damage is 1 in most cases. Bisha against a plain strike uses motouBiSha, also 1.
        // Gedang winning over the player's bisha deals 0, and a plain strike beating the player's
        // gedang deals 0.5.
        float attack = moTouAttack;
        yield return new WaitForSeconds(0.2f);
        if (m_playerInjured)
            attack = moTouAttack;
        if (ms == 4 && ps == 3)
            attack = motouBiSha;
        if (ms == 5 && ps == 4)
            attack = 0f;
        if (ms == 3 && ps == 5)
            attack = (moTouAttack * 0.5f);

        // The clamp runs before the subtraction. The zero check at the end compares for equality
        // with the value left after subtracting.
        if (vsBar.LHpData.hp <= 0)
        {
            vsBar.LHpData.hp = 0;
        }
        vsBar.LHpData.hp -= attack;

        if (vsBar.LHpData.hp <= 50)
        {
            m_playerInjured = true;
        }
        if (vsBar.LHpData.hp == 0)
        {
            LevelFinish(false);
        }

    }
    /// <summary>
    /// 魔头扣血
    /// </summary>
    /// <param name="ps"></param>
    /// <param name="ms"></param>
    private IEnumerator MoTouLossHp(int ps, int ms)
    {
        float attack = playerAttack;
        yield return new WaitForSeconds(0.2f);
        if (ps == 4 && ms == 3)
            attack = playerBiSha;
        if (ps == 5 && ms == 4)
            attack = 0f;
        // Example: a plain strike against a block halves 20 to 10, and bisha against a plain strike
        // deals playerBiSha, also 10. A block against bisha deals 0.
        if (ps == 3 && ms == 5)
            attack = (playerAttack * 0.5f);
        // Clamped after subtracting. Example: a plain win takes 18 to -2, which becomes 0 and
        // starts the choice phase below.
        vsBar.RHpData.hp -= attack;
        if (vsBar.RHpData.hp <= 0)
        {
            vsBar.RHpData.hp = 0;
        }
        // Bisha or a half-damage win takes 18 to 8, so it needs a second win, which clamps to 0,
        // before the choice phase starts.
        if (vsBar.RHpData.hp <= 5)
        {
            StartCoroutine(WhichPlayerChoice());
        }
    }

    private IEnumerator WhichPlayerChoice()
    {
        // Waits for the current exchange to finish, so the skill bar is not hidden mid-animation.
        yield return new WaitUntil(() =>
        {
            return m_IsFighting == false;
        });
        skillBar.gameObject.SetActive(false);
        m_BaiPiaoPiao.transform.Find("damowang").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        choiceBar.gameObject.SetActive(true);
        // m_IsQiuRao is only cleared by OnChoiceClick. The begging loop checks it once every 2
        // seconds, so the last cycle may still run after a choice is made.
        while (m_IsQiuRao)
        {
            m_Bpp_QiuRao.transform.Find("qiurao_1").gameObject.SetActive(true);
            m_Bpp_QiuRao.transform.Find("qiurao_2").gameObject.SetActive(false);
            ToolTip.Instance.ShowToolTip("T022007", UITPTYPE.TALK, m_BaiPiaoPiaoTalk, "大侠，饶小的一条狗命！", 0f, 1f);
            yield return new WaitForSeconds(2);
            m_Bpp_QiuRao.transform.Find("qiurao_1").gameObject.SetActive(false);
            m_Bpp_QiuRao.transform.Find("qiurao_2").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A gain adds 1. A spend removes 1 for gedang (5) or 3 for bisha (4), and other ids change
    /// nothing. The result is clamped to 0..5 and pushed to the bar. Example: at rage 3, a winning
    /// bisha against a plain strike runs both a spend and a gain; in either order the rage ends at
    /// 1.
    /// </summary>
    private IEnumerator PlayerNQChange(bool gain, int skillid = 0)
    {
        yield return new WaitForSeconds(0.2f);
        if (gain)
        {
            vsBar.LNqData.nq += 1;
        }
        else
        {
            if (skillid == 5)
                vsBar.LNqData.nq -= 1;
            if (skillid == 4)
                vsBar.LNqData.nq -= 3;
        }
        if (vsBar.LNqData.nq <= 0)
        {
            vsBar.LNqData.nq = 0;
        }
        if (vsBar.LNqData.nq >= 5)
            vsBar.LNqData.nq = 5;
        vsBar.UpdateLBarNqView();
    }

    /// <summary>
    /// Same rules as PlayerNQChange, applied to the boss's rage, which MoTouRandomSkill reads to
    /// unlock gedang at 1 and bisha at 3.
    /// </summary>
    private IEnumerator MoTouNQChange(bool gain, int skillid = 0)
    {
        yield return new WaitForSeconds(0.2f);
        if (gain)
        {
            vsBar.RNqData.nq += 1;
        }
        else
        {
            if (skillid == 5)
                vsBar.RNqData.nq -= 1;
            if (skillid == 4)
                vsBar.RNqData.nq -= 3;
        }
        if (vsBar.RNqData.nq <= 0)
        {
            vsBar.RNqData.nq = 0;
        }
        if (vsBar.RNqData.nq >= 5)
            vsBar.RNqData.nq = 5;
        vsBar.UpdateRBarNqView();
    }

    /// <summary>
    /// Maps skill button names to the codes ComparisonSkill compares. Code 3 is never produced, and
    /// an unknown name falls back to 0, the same as cijian.
    /// </summary>
    private int SkillNameToInt(string str)
    {
        int re = 0;
        switch (str)
        {
            case "cijian":
                re = 0;
                break;
            case "pijian":
                re = 1;
                break;
            case "liaojian":
                re = 2;
                break;
            case "bisha":
                re = 4;
                break;
            case "gedang":
                re = 5;
                break;
        }
        return re;
    }

    /// <summary>
    /// Chinese skill names for the log lines; code 3 and unknown codes give an empty string.
    /// </summary>
    private string IntToSkillZhName(int skill)
    {
        string re = "";
        switch (skill)
        {
            case 0:
                re = "刺剑";
                break;
            case 1:
                re = "劈剑";
                break;
            case 2:
                re = "撩剑";
                break;
            case 4:
                re = "必杀";
                break;
            case 5:
                re = "格挡";
                break;
        }
        return re;
    }
    /// <summary>
    /// Inverse of SkillNameToInt, used to build the Player_ and dmw_ pose child names in PlayFight.
    /// PlayFight receives the skills before ComparisonSkill recodes them, so code 3 never reaches
    /// it.
    /// </summary>
    private string IntToSkillName(int skill)
    {
        string re = "";
        switch (skill)
        {
            case 0:
                re = "cijian";
                break;
            case 1:
                re = "pijian";
                break;
            case 2:
                re = "liaojian";
                break;
            case 4:
                re = "bisha";
                break;
            case 5:
                re = "gedang";
                break;
        }
        return re;
    }

    /// <summary>
    /// Passes only the win flag to the base class, then shows the result window with the dialog
    /// after delay, leaving time for the closing animation.
    /// </summary>
    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        base.LevelFinish(value);
        StartCoroutine(OnLevelFinish(value, dialog, delay));
    }

    private IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, dialog);
    }



}
