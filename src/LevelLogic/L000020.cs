/*
 * Runs a rock-paper-scissors style duel between the player and a villain, with a VSBar for HP and
 * rage (nq) and a SkillBar for choosing skills. A click in OnClick draws a random villain skill.
 * ComparisonSkill scores the pair and schedules rage changes, and PlayFight animates both lunges
 * before starting the loser's HP loss. Clicking a bystander throws stones through L000020Stone.
 * The first stone costs the player 100 HP. The duel is won once the villain drops to 50 HP or
 * below, and lost when player HP reaches 0. Flags block input while a round plays and stop a
 * second ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

///白飘飘与张有忌的打斗
public class L000020 : BaseLogic
{
    VSBar vsBar;
    SkillBar skillBar;     
    GameObject m_Player;
    GameObject m_BaiPiaoPiao;
    GameObject m_Luren_1;
    GameObject m_Luren_2;
    GameObject m_HuiCheng;
    /// <summary>
    /// True from the start of PlayFight until the villain's forward lunge completes, about 0.9s
    /// later. OnClick ignores skills meanwhile.
    /// </summary>
    bool m_IsFighting;
    bool m_playerInjured;
    /// <summary>
    /// Set when villain HP falls to 50 or below. It starts PlayerWin, and after that OnClick only
    /// stops the villain's tweens.
    /// </summary>
    bool m_moTouInjured;
    /// <summary>
    /// Set once the player has lost, by a duel hit or a stone. It blocks new rounds and a second
    /// losing ending.
    /// </summary>
    bool m_isPlayerLose;
    /// <summary>
    /// True while a throw is in progress. It is reset only when Stone_1 lands and the player
    /// survives, so bystander clicks cannot stack throws.
    /// </summary>
    bool m_IsLurenThrow;
   
    /// <summary>
    /// Base damage values: player basic hit 5, villain basic hit 10, player bisha 10, villain bisha
    /// 15, stone 100. MoTouLossHp and PlayerLossHp change them for some skill pairs.
    /// </summary>
    float playerAttack = 5;
    float moTouAttack = 10;
    float playerBiSha = 10;
    float motouBiSha = 15;
    float m_StoneAttack = 100;

    AudioSource tempHitBoss;

    void Start()
    {
        base.Init();
        GameObject bg = CreateTriggerObject("Bg");
        Sprite[] bgSprites = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + levelData.id);
        DrawTiledTexture(bgSprites, bg.transform, false);

        m_Player = CreateTriggerObject("Player");
        m_BaiPiaoPiao = CreateTriggerObject("BaiPiaoPiao");
        m_Luren_1 = CreateTriggerObject("lurenxiaohuo", true);
        m_Luren_2 = CreateTriggerObject("xiaoshidi", true);
        m_HuiCheng = CreateTriggerObject("huicheng_3");
        //create vs bar
        vsBar = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/VSBar"), m_mainUI.transform).GetComponent<VSBar>();
        // Places the VS bar near the top: DisplayManager.cy, less half the bar's height, less the
        // top bar's height.
        vsBar.transform.localPosition = new Vector3(0, DisplayManager.cy - vsBar.sizeHeight / 2.0f - m_mainUI.topBar.sizeDelta.y);

        vsBar.LHpData = new HpData();
        vsBar.LHpData.name = "张有忌";
        vsBar.LHpData.headImagePath = "UI/Level/HpBar/hp_bar_icon";
        vsBar.RHpData = new HpData();
        vsBar.RHpData.name = "大魔头白飘飘";
        vsBar.RHpData.headImagePath = "UI/Level/HpBar/damowang";

        vsBar.LNqData = new NqData();
        vsBar.RNqData = new NqData();

        //create skill bar

        skillBar = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/SkillBar"), m_mainUI.transform).GetComponent<SkillBar>();
        // Mirrors that placement below the centre, offset by the height of the bottom bar's
        // Advertisement area.
        skillBar.transform.localPosition = new Vector3(0, -(DisplayManager.cy-skillBar.sizeHeight*0.5f-m_mainUI.bottomBar.transform.Find("Advertisement").GetComponent<RectTransform>().sizeDelta.y), 0);

        // Every skill button reports here, and the clicked GameObject's name is taken as the skill
        // name.
        skillBar.onClickHandler = OnClick;
    }

   
    void OnClick(GameObject go)
    {
        if (m_IsFighting==true)
        {
            return;
        }

        if (m_moTouInjured==true)
        {
            // Once the villain is beaten, a click only kills the villain's running tweens.
            m_BaiPiaoPiao.transform.DOKill();
            return;
        }

        if (m_isPlayerLose==true)
        {
            return;
        }
        
        // Block needs at least 1 rage and bisha needs at least 3. With too little rage a tooltip
        // appears and no round is played.
        if (vsBar.LNqData.nq < 1 && go.name == "gedang")
        {
            ToolTip.Instance.ShowToolTip("T020001", UITPTYPE.TALK, m_Player, "还差点怒气", 0, 1.0f);
            return;
        }
        if (vsBar.LNqData.nq <3 && go.name == "bisha" )
        {
            ToolTip.Instance.ShowToolTip("T020002", UITPTYPE.TALK, m_Player, "怒气攒到3点就能放必杀了", 0, 1.0f);
            return;
        }

        int playerSkill = SkillNameToInt(go.name);

        int motouSkill = MoTouRandomSkill();

        if (m_isPlayerLose==false)
        {
            // ComparisonSkill already schedules rage changes, so the rage bars update about 0.2s
            // in, while HP changes wait for the player's lunge to finish.
            int result = ComparisonSkill(playerSkill, motouSkill);

            StartCoroutine(PlayFight(playerSkill, motouSkill, result));

        }

    }

    protected override void OnPointerClick(GameObject target)
    {
        base.OnPointerClick(target);
        if (target==m_Luren_1||target==m_Luren_2)
        {
            if (m_IsLurenThrow==false)
            {
                m_IsLurenThrow = true;
                StartCoroutine(LuRenHitPlayer(target));
            }
       

        }
    }

    IEnumerator LuRenHitPlayer(GameObject lurenGo)
    {
        // Stones spawn 0.4s after the click, and the throw pose shows for 0.3s before both
        // bystanders return to their idle sprites.
        yield return new WaitForSeconds(0.4f);

        SoundManager.instance.PlaySound("sfx/Sound/L000020/投掷声");
        m_Luren_1.transform.Find("lurenxiaohuo").gameObject.SetActive(false);
        m_Luren_1.transform.Find("lurenxiaohuo_ren").gameObject.SetActive(true);
        m_Luren_2.transform.Find("xiaoshidi").gameObject.SetActive(false);
        m_Luren_2.transform.Find("xiaoshidi_ren").gameObject.SetActive(true);

        // Each stone is parented to its thrower, starts at that thrower's "stone" marker and
        // targets the player. L000020Stone moves it under Effect in its Start.
        GameObject stone_1 = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/"+ levelData.id + "/stone"), m_Luren_1.transform);
        stone_1.name = "Stone_1";
        stone_1.AddComponent<LevelLogic.L000020Stone>();
        stone_1.GetComponent<LevelLogic.L000020Stone>().Pos= m_Luren_1.transform.Find("stone").position;
        stone_1.GetComponent<LevelLogic.L000020Stone>().Target = m_Player;
        stone_1.GetComponent<LevelLogic.L000020Stone>().parentTran = gameObject.transform.Find("Effect").transform;
        // Only Stone_1's callback deals damage. Stone_2's callback only shows a hit effect.
        stone_1.GetComponent<LevelLogic.L000020Stone>().onStoneFlyEvent += StoneFlyOverA;
        GameObject stone_2 = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/" + levelData.id + "/stone"), m_Luren_2.transform);
        stone_2.name = "Stone_2";
        stone_2.AddComponent<LevelLogic.L000020Stone>();
        stone_2.GetComponent<LevelLogic.L000020Stone>().Pos = m_Luren_2.transform.Find("stone").position;
        stone_2.GetComponent<LevelLogic.L000020Stone>().Target = m_Player;
        stone_2.GetComponent<LevelLogic.L000020Stone>().parentTran = gameObject.transform.Find("Effect").transform;
        stone_2.GetComponent<LevelLogic.L000020Stone>().onStoneFlyEvent += StoneFlyOverB;
        stone_1.SetActive(true);
        stone_2.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        m_Luren_1.transform.Find("lurenxiaohuo").gameObject.SetActive(true);
        m_Luren_1.transform.Find("lurenxiaohuo_ren").gameObject.SetActive(false);
        m_Luren_2.transform.Find("xiaoshidi").gameObject.SetActive(true);
        m_Luren_2.transform.Find("xiaoshidi_ren").gameObject.SetActive(false);
    }
    void StoneFlyOverA(GameObject other)
    {
        GameObject effect = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/SmallHitPOW"));
        effect.transform.localPosition = new Vector3(other.transform.position.x, other.transform.position.y);
        effect.transform.SetParent(gameObject.transform.Find("Effect").transform);
        SoundManager.instance.PlaySound("sfx/Sound/L000020/命中音效");
        vsBar.LHpData.hp -= m_StoneAttack;
        vsBar.UpdateLBarHpView();
        // The m_isPlayerLose guard keeps this path from calling LevelFinish a second time if the
        // duel has already been lost, and m_moTouInjured keeps it out once the win has started.
        if (vsBar.LHpData.hp <= 0 && m_isPlayerLose == false && m_moTouInjured == false)
        {
            m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
            m_Player.transform.Find("Player_lose").gameObject.SetActive(true);
            m_isPlayerLose = true;
            LevelFinish(false, "你看我，让你看我，你再看我，我就拿更大的石头砸你，哼哼知道吃瓜群众的厉害了吧。", 1.5f);
        }
        else if(vsBar.LHpData.hp > 0)
        {
            m_IsLurenThrow = false;
        }


    }

    void StoneFlyOverB(GameObject other)
    {
        GameObject effect = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/SmallHitPOW"));
        effect.transform.localPosition = new Vector3(other.transform.position.x, other.transform.position.y);
        effect.transform.SetParent(gameObject.transform.Find("Effect").transform);
    }

    int MoTouRandomSkill()
    {
        List<string> skillList;
        skillList = new List<string>() { "cijian","pijian","liaojian" };
        // Rage unlocks the villain's extra choices: block at 1 or more, bisha at 3 or more. With
        // nq 3 the list has five entries, so each skill has a 1/5 chance.
        if (vsBar.RNqData.nq >= 1)
        {
            skillList.Add("gedang");

        }else if (vsBar.RNqData.nq < 1 && skillList.Contains("gedang") == true)
        {
            skillList.Remove("gedang");
        }

        if (vsBar.RNqData.nq >= 3)
        {
            skillList.Add("bisha");
        }
        else if (vsBar.RNqData.nq < 3 && skillList.Contains("bisha") == true)
        {
            skillList.Remove("bisha");
        }
        // The int overload of Random.Range excludes its upper bound, so every list index can be
        // picked.
        return SkillNameToInt(skillList[Random.Range(0, skillList.Count)]);
        
    }


    IEnumerator PlayFight(int ps,int ms,int whowin)
    {
        m_IsFighting = true;
        string pSkillName = IntToSkillName(ps);
        string mSkillName = IntToSkillName(ms);
        // Poses appear after 0.2s, both fighters lunge 0.3s later, and the outcome is applied when
        // the player's 0.4s lunge ends.
        yield return new WaitForSeconds(0.2f);
       
        m_Player.transform.Find("Player_" + pSkillName).gameObject.SetActive(true);
        m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
        m_BaiPiaoPiao.transform.Find("dmw_" + mSkillName).gameObject.SetActive(true);
        m_BaiPiaoPiao.transform.Find("damowang").gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        // Fixed home X positions that the fighters tween back to after the lunge.
        float oldPlayerPosX = -3.69f;
        float oldMtPosX = 4.37f;
        if (ps==4)
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000020/必杀声效");
        }
        // The looping run sound is kept so it can be removed when the player's return tween ends.
        AudioSource tempMove = SoundManager.instance.PlaySound("sfx/Sound/L000020/人物移动的跑步声",true);
        SoundManager.instance.PlaySound("sfx/Sound/L000020/刀剑挥舞声");
        m_Player.transform.DOLocalMoveX(-1.28f, 0.4f).OnComplete(() => {

            CameraShake();
                   
            GameObject effect = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/HitBAM"));
            effect.transform.SetParent(gameObject.transform.Find("Effect").transform);
            effect.transform.localPosition = new Vector3(0.9f, 0, -5);
            m_Player.transform.DOLocalMoveX(oldPlayerPosX, 0.4f).OnComplete(() =>
            SoundManager.instance.RemoveSound(tempMove)
            );
            m_Player.transform.Find("Player_" + pSkillName).gameObject.SetActive(false);
            if (whowin == 1)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000020/武器碰撞声");
                SoundManager.instance.PlaySound("sfx/Sound/L000020/刺中敌人");
                m_Player.transform.Find("zhujiao").gameObject.SetActive(true);

            }
            else if (whowin == 2)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000020/白飘飘被打音效");
                // The extra hit sound plays for a winning bisha, which can only have beaten a
                // basic move.
                if (ps==4&&ms!=5)
                {
                    SoundManager.instance.PlaySound("sfx/Sound/L000020/命中音效");
                }
                m_Player.transform.Find("zhujiao").gameObject.SetActive(true);
                StartCoroutine(MoTouLossHp(ps, ms));
            }
            else if (whowin == 3)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000020/张无忌被命中");
                m_Player.transform.Find("zhujiao").gameObject.SetActive(true);
                StartCoroutine(PlayerLossHp(ps, ms));

            }



            });

        // m_IsFighting is cleared when the villain's forward move completes, before either fighter
        // is back home.
        m_BaiPiaoPiao.transform.DOLocalMoveX(2f, 0.4f).OnComplete(()=> { m_BaiPiaoPiao.transform.DOLocalMoveX(oldMtPosX , 0.4f);
            m_BaiPiaoPiao.transform.Find("dmw_" + mSkillName).gameObject.SetActive(false);
            m_BaiPiaoPiao.transform.Find("damowang").gameObject.SetActive(true);
            m_IsFighting = false;
        });
       
       
    }

    int ComparisonSkill(int pSkill,int mSkill)
    {
        //result
        //1 draw
        //2 player win
        //3 motou win

        int finallResult = 0;
        // When bisha (4) or block (5) meets a basic move, the basic move is treated as 3, and the
        // side that used 4 or 5 has its rage cost scheduled. Example: player bisha against villain
        // liaojian 2 makes mSkill 3 and costs the player 3 rage. Then 4-3 = 1 is a player win,
        // which adds 1 rage back.
        if (pSkill > 2 || mSkill > 2)
        {
            if (pSkill<= 2)
            {
                pSkill = 3;
                StartCoroutine(MoTouNQChange(false, mSkill));
            }
            if (mSkill<=2)
            {
                mSkill = 3;
                StartCoroutine(PlayerNQChange(false,pSkill));
            }
           
        }

        if (pSkill - mSkill==0)
        {
            finallResult = 1;
            Debug.Log("玩家出:" + IntToSkillZhName(pSkill) + ",魔头出：" + IntToSkillZhName(mSkill) + " ==== 平局");
        }

        // For basic moves, a difference of 1 or -2 means the player wins: pijian beats cijian,
        // liaojian beats pijian, cijian beats liaojian. Block beats bisha (5-4 = 1). Block loses
        // to a basic move either way (5-3 = 2, or 3-5 = -2).
        if (pSkill - mSkill==1 || pSkill - mSkill ==-2)
        {
            finallResult = 2;
            StartCoroutine(PlayerNQChange(true,pSkill));
            Debug.Log("玩家出:" + IntToSkillZhName(pSkill) + ",魔头出：" + IntToSkillZhName(mSkill) + " ==== 玩家赢");
        }

        if (pSkill - mSkill == -1 || pSkill - mSkill == 2)
        {
            finallResult = 3;
            StartCoroutine(MoTouNQChange(true,mSkill));
            Debug.Log("玩家出:" + IntToSkillZhName(pSkill) + ",魔头出：" + IntToSkillZhName(mSkill) + " ==== 玩家输");
        }

        return finallResult;
    }

    /// <summary>
    /// The player's damage taken. It is halved when the player's block loses to a basic move, and
    /// it is 0 when the player's bisha loses to the villain's block. Reaching 50 HP or below sets
    /// m_playerInjured. HP is clamped at 0, and PlayerLose starts only once.
    /// </summary>
    IEnumerator PlayerLossHp(int ps,int ms)
    {
        yield return null;
        float attack = moTouAttack;
        if (m_playerInjured==true)
        {
            attack = moTouAttack;
        }

        // A villain bisha beating a basic move hits for 15.
        if (ms==4 && ps<3)
        {
            attack = motouBiSha;
        }

        if (ms==5 && ps==4)
        {
            attack = 0;
        }

        if (ms<3 && ps == 5)
        {
            attack = moTouAttack * 0.5f;
        }

        // Example: player block 5 loses to villain pijian 1, so attack is 10 * 0.5 = 5.
        vsBar.LHpData.hp -= attack;

        if (vsBar.LHpData.hp<=50)
        {
            m_playerInjured = true;
        }

        if (vsBar.LHpData.hp <= 0 && m_isPlayerLose==false)
        {
            vsBar.LHpData.hp = 0;
            m_isPlayerLose = true;

                StartCoroutine(PlayerLose());

            
        }

        vsBar.UpdateLBarHpView();
    }

    IEnumerator MoTouLossHp(int ps,int ms)
    {
        yield return null;

        // Uses the same case rules as PlayerLossHp with the player's values: 5 for a basic win, 10
        // for bisha over a basic move, 0 for a block that beats the villain's bisha, and 2.5 when
        // a basic move beats the villain's block.
        float attack = playerAttack;
      

        if (ps == 4 && ms<3)
        {
            attack = playerBiSha;
        }

        if (ps==5 && ms==4)
        {
            attack = 0;
        }

        if (ps < 3 && ms == 5)
        {
            attack = playerAttack * 0.5f;
        }

        vsBar.RHpData.hp -= attack;

        if (vsBar.RHpData.hp <= 0)
        {
            vsBar.RHpData.hp = 0;
        }

        // The win triggers at 50 HP or below, so duel hits never have to bring the villain to 0.
        // PlayerWin sets the HP to 0 later.
        if (vsBar.RHpData.hp <= 50)
        {
            m_moTouInjured = true;

            StartCoroutine(PlayerWin());

        }

        vsBar.UpdateRBarHpView();
    }

    IEnumerator PlayerWin()
    {
        // The bystanders run in, a looping sound plays while huicheng_3 is shown, and about 1.5s
        // after the start the villain shows its lose sprite and the level ends in a win.
        yield return new WaitForSeconds(0.5f);
        // Hiding the skill bar stops further skill clicks.
        skillBar.gameObject.SetActive(false);
        m_Luren_1.transform.DOLocalMove(new Vector3(5.59f, -0.83f,-1), 0.5f).OnStart(()=> m_Luren_2.transform.DOLocalMove(new Vector3(5.31f, -1.83f, -1), 0.5f)).OnComplete(() => {
            tempHitBoss = SoundManager.instance.PlaySound("sfx/Sound/L000020/小孩子打boss", true);
            m_HuiCheng.SetActive(true);
        });
        yield return new WaitForSeconds(1f);
        SoundManager.instance.RemoveSound(tempHitBoss);
        m_BaiPiaoPiao.transform.Find("damowang").gameObject.SetActive(false);
        m_BaiPiaoPiao.transform.Find("dmw_lose").gameObject.SetActive(true);
        vsBar.RHpData.hp = 0;
        vsBar.UpdateRBarHpView();
        m_HuiCheng.SetActive(false);
        LevelFinish(true, "了不得，了不得，居然还有这种操作，吃瓜群众抢人头啊！", 1f);
    }

    IEnumerator PlayerLose()
    {
        yield return new WaitForSeconds(0.2f);
        m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
        m_Player.transform.Find("Player_lose").gameObject.SetActive(true);
        LevelFinish(false, "张有忌用尽了最后一点内力，仍旧不敌白飘飘。",1.5f);
    }

    IEnumerator PlayerNQChange(bool gain,int skillid=0)
    {
        // Rage rules: a win adds 1, a spent block costs 1 and a spent bisha costs 3. The result is
        // clamped to 0..5 before the bar refreshes. Example: nq 2 minus 3 becomes 0.
        yield return new WaitForSeconds(0.2f);

        if (gain==true)
        {
            vsBar.LNqData.nq ++;
        }
        else
        {
            if (skillid==5)
            {
                vsBar.LNqData.nq --;
            }

            if (skillid == 4)
            {
                vsBar.LNqData.nq -= 3;
            }
        }

        if (vsBar.LNqData.nq <= 0)
        {
            vsBar.LNqData.nq = 0;
        }

        if (vsBar.LNqData.nq >=5)
        {
            vsBar.LNqData.nq = 5;
        }
        vsBar.UpdateLBarNqView();
    }

    IEnumerator MoTouNQChange(bool gain, int skillid = 0)
    {
        // Applies the same rules as PlayerNQChange to the villain's rage bar.
        yield return new WaitForSeconds(0.2f);
        if (gain == true)
        {
            vsBar.RNqData.nq++;
        }
        else
        {
            if (skillid == 5)
            {
                vsBar.RNqData.nq--;
            }
            if (skillid == 4)
            {
                vsBar.RNqData.nq -= 3;
            }
        }

        if (vsBar.RNqData.nq <= 0)
        {
            vsBar.RNqData.nq = 0;
        }

        if (vsBar.RNqData.nq >= 5)
        {
            vsBar.RNqData.nq = 5;
        }
        vsBar.UpdateRBarNqView();
    }

    int SkillNameToInt(string str)
    {
        // Maps names to ids 0, 1, 2, 4 and 5. Id 3 is not produced here and is the value
        // ComparisonSkill gives a basic move facing bisha or block. An unknown name maps to 0, the
        // same as cijian.
        int finallNum = 0;
        switch (str)
        {
            case "cijian":
                finallNum = 0;
                break;
            case "pijian":
                finallNum = 1;
                break;
            case "liaojian":
                finallNum = 2;
                break;           
            case "bisha":
                finallNum = 4;
                break;
            case "gedang":
                finallNum = 5;
                break;
        }

        return finallNum;

    }

    string IntToSkillZhName(int skillId)
    {
        // Chinese display names for the same ids, used only in ComparisonSkill's debug logs. An
        // unknown id gives an empty string.
        string skillName = string.Empty;
        switch (skillId)
        {
            case 0:
                skillName = "刺剑";

                break;
            case 1:
                skillName = "劈剑";
                break;
            case 2:
                skillName = "撩剑";
                break;
            case 4:
                skillName = "必杀";
                break;
            case 5:
                skillName = "格挡";
                break;
        }

        return skillName;

    }

    string IntToSkillName(int skillId)
    {
        // Inverse of SkillNameToInt. PlayFight uses the result to build child names such as
        // Player_bisha and dmw_bisha.
        string skillName = string.Empty;
        switch (skillId)
        {
            case 0:
                skillName = "cijian";
                break;
            case 1:
                skillName = "pijian";
                break;
            case 2:
                skillName = "liaojian";
                break;
            case 4:
                skillName = "bisha";
                break;
            case 5:
                skillName = "gedang";
                break;
        }

        return skillName;

    }

    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        base.LevelFinish(value, string.Empty, 1.5f);
        StartCoroutine(OnLevelFinish(value, dialog, delay));
    }

    IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, dialog);
    }
}

namespace LevelLogic
{
    /// <summary>
    /// Flies a thrown stone on an arc toward Target and reports the hit through onStoneFlyEvent.
    /// </summary>
    public class L000020Stone : MonoBehaviour
    {
        public const float G = 9.8f;
        public GameObject Target;
        public float VerticalSpeed;
        public float Speed = 10f;
        public StoneFlyDelegate onStoneFlyEvent;
        public Transform parentTran;
        private Vector3 m_pos;
        /// <summary>
        /// Setting Pos also moves the stone to that world position at once.
        /// </summary>
        public Vector3 Pos
        {
            get
            {
                return m_pos;
            }

            set
            {
                m_pos = value;
                transform.position = m_pos;
            }
        }
        float time;
        public delegate void StoneFlyDelegate(GameObject other);
        void Start()
        {
            // Start runs after the thrower has set Target and parentTran. Flight time is
            // straight-line distance over Speed, and the upward speed is chosen to fall to zero at
            // half that time. Example: distance 10 and Speed 10 give 1s, so VerticalSpeed is 9.8 *
            // 0.5 = 4.9.
            transform.SetParent(parentTran);
            float distance = Vector3.Distance(transform.position , Target.transform.position);
            float tempTime = distance/ Speed;
            float halfTime = tempTime * 0.5f;
            VerticalSpeed = G* halfTime;
           
        }

        void Update()
        {
            // Each frame moves the stone along its negative right axis at Speed and vertically by
            // vy, which drops by G per second of flight.
            time += Time.deltaTime;
            float vy=VerticalSpeed - G * time;

            transform.Translate(-1 * transform.right * Speed * Time.deltaTime, Space.Self);
            transform.Translate(transform.up * vy * Time.deltaTime, Space.Self);
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            // Only a collider tagged Collision and named Player fires the callback. The stone is
            // destroyed right after, so it reports at most once.
            if (other.tag == "Collision" && other.gameObject.name == "Player")
            {
                onStoneFlyEvent(other.gameObject);
                Destroy(gameObject);
            }
        }



    }
}
