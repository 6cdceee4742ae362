/*
 * Runs an escape level with an internal-force bar that door pushes drain. Each push on the door
 * takes costHp from the bar after 0.2 s: 10 at first, 20 once the book has been used. The level is
 * lost when the bar reaches 0. Clicking the bones reveals the hidden book, which can be dragged
 * onto the player. Clicking the mat wins; clicking the wall, spider area or stool area loses;
 * other clicks only play a sound or show a tooltip.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

/**
 * 辟邪
 */
public class L000002 : BaseLogic {

    private GameObject m_Player;
    private GameObject m_Bones;
    private GameObject m_Book;
    private GameObject m_Door;
    private GameObject m_Mat;
    private GameObject m_Burrows;
    private GameObject m_Wall;
    private GameObject m_PlayerStand;

    private GameObject ZhiZhuArea;
    private GameObject DengZiArea;
    private GameObject Rope;
    private GameObject m_Mouse;
    private GameObject m_BrokenWall;

    /// <summary>
    /// Built in Start; it holds the HpData that RightDoorClick drains and redraws.
    /// </summary>
    private HpBar hpBar;
    private bool m_isRightDoorShaking;
    /// <summary>
    /// Force drained per door push: 10 before the book is used, 20 after. It also selects which
    /// tooltip the push shows.
    /// </summary>
    private float costHp = 10;

    void Start() {
        base.Init();

        m_Player = CreateTriggerObject("Player");
        m_Bones = CreateTriggerObject("Bones");
        m_Book = CreateTriggerObject("Book",true, new ItemVO(levelData.allItemDic["B002001"], 1));
        m_Door = CreateTriggerObject("Door");
        m_Mat = CreateTriggerObject("Mat");
        m_Burrows = CreateTriggerObject("Burrows",false);
        m_Wall = CreateTriggerObject("Wall");
        m_PlayerStand = CreateTriggerObject("PlayerStand", false);
        ZhiZhuArea = CreateTriggerObject("ZhiZhuArea");
        DengZiArea = CreateTriggerObject("DengZiArea");
        Rope = CreateTriggerObject("Rope", false);
        m_Mouse = CreateTriggerObject("Mouse");
        m_BrokenWall = CreateTriggerObject("BrokenWall");
        Transform bgTransform = CreateTriggerObject("Bg", false).transform;
        Sprite[] bgSprites = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + levelData.id);
        DrawTiledTexture(bgSprites, bgTransform);

        // The book starts hidden and appears only through the bones click.
        m_Book.SetActive(false);
        m_Burrows.SetActive(false);
        m_PlayerStand.SetActive(false);

        // Positioned relative to the display's centre: half its own width plus 100 in from the
        // left edge, and below the top bar with a 40-unit gap.
        hpBar = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/HpBar"), m_mainUI.transform).GetComponent<HpBar>();
        hpBar.transform.localPosition = new Vector2(-DisplayManager.cx + hpBar.sizeWidth / 2 + 100, DisplayManager.cy - hpBar.sizeHeight / 2 - m_mainUI.topBar.sizeDelta.y - 40);
        hpBar.scale = 0.8f;
        hpBar.hpData = new HpData();
        hpBar.hpData.name = "张有忌";
        hpBar.hpData.hpName = "内力";

        // A duration of float.MaxValue keeps this hint on screen indefinitely.
        ToolTip.Instance.ShowToolTip("T002006", UITPTYPE.TALK, m_Mouse, "仿佛在这茅草堆下隐藏着什么秘密。", 0, float.MaxValue);
    }

    protected override void OnPointerClick(GameObject target) {
        base.OnPointerClick(target);
        if (target.Equals(m_Wall)) {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/指血书墙壁");
            ToolTip.Instance.ShowToolTip("T002001", UITPTYPE.TALK, m_Wall, "墙上留有血书：“我阳某人身怀绝技，却葬身于此！”。", 0, 2f);
            m_Player.transform.Find("FaceCry").gameObject.SetActive(true);
            SoundManager.instance.PlayDelayedSound("sfx/Sound/L000002/哭", false,0.7f);
            LevelFinish(false, "当张有忌看到身怀绝技的高人前辈都困于死地，心里一阵哀鸣，吐血而亡。", 2f);
        } else if (target.Equals(m_Player)) {
            ToolTip.Instance.ShowToolTip("T002002", UITPTYPE.TALK, m_Player, "困在这里20年了，我的青春啊！！！咋出去呢？", 0, 2f);
        }else if (target.Equals(m_Bones)) {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/骷髅");
            // The book starts inactive, so the first bones click takes the else branch and reveals
            // it. Once it is active or gone, clicks only show the first tooltip.
            if (m_Book == null || m_Book.activeSelf == true) {
                ToolTip.Instance.ShowToolTip("T002003", UITPTYPE.TALK, "骨头你也想要？", new Vector3(m_Bones.transform.position.x, m_Bones.transform.position.y + 1f, m_Bones.transform.position.z), 0, 2f, null, null);
            } else {
                ToolTip.Instance.ShowToolTip("T002004", UITPTYPE.TALK, "我去，死人骨头你也碰？好吧，你胆子大，送你密籍一本，骚年。", new Vector3(m_Bones.transform.position.x, m_Bones.transform.position.y + 1f, m_Bones.transform.position.z), 0, 2f, null, null);
                m_Book.SetActive(true);
                m_Book.transform.DOLocalMove(new Vector3(-4.73f, -2.12f, -1f), 0.5f).SetEase(Ease.OutExpo);
            }
        }else if (target.Equals(m_Door)) {
            // Prevents a second push from draining force until RightDoorClick clears the flag
            // after 0.2 s.
            if (m_isRightDoorShaking == false) {
                m_isRightDoorShaking = true;
                // The shake animation depends on whether the player's Book child is showing, which
                // OnItemDragEnded turns on.
                if (m_Player.transform.Find("Book").gameObject.activeSelf) {
                    m_Door.transform.Find("DoorClose").GetComponent<Animator>().Play("DoorShake2");
                } else {
                    m_Door.transform.Find("DoorClose").GetComponent<Animator>().Play("DoorShake1");
                }
                StartCoroutine(RightDoorClick());
            }
        } else if (target.Equals(m_Mat)) {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/点击草堆的音效");
            SoundManager.instance.PlayDelayedSound("sfx/Sound/L000002/跳起来的声音", false,0.5f);
            ToolTip.Instance.ShowToolTip("T002005", UITPTYPE.TALK, m_PlayerStand, "我了个去，居然是我拉粑粑的地方。", 0, 2f);
            m_PlayerStand.SetActive(true);
            // The standing sprite replaces the player and the held book is hidden, after which the
            // burrow is shown.
            m_Player.transform.Find("Book").gameObject.SetActive(false);
            m_Player.SetActive(false);
            m_Mat.GetComponent<SpriteRenderer>().DOFade(0, 0.8f);
            m_Burrows.SetActive(true);
            LevelFinish(true, "张有忌找到了出口，居然在他拉屎的地方，这20年下面会不会……", 2f);
        } else if (target == ZhiZhuArea) {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/吃");
            m_Player.transform.Find("FaceCry").gameObject.SetActive(true);
            m_Player.transform.Find("FaceCry").GetComponent<SpriteRenderer>().DOColor(Color.green, 2f);
            LevelFinish(false, "虽然蜘蛛也是鸡肉味，嘎嘣脆，但是有毒啊，张有忌付出了他年轻的生命。", 2f);

        } else if (target == DengZiArea) {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/踏上木凳子");
            // The rope rises for 0.5 s and the face turns red when it stops; LevelFinish is called
            // right away without waiting for it.
            Rope.transform.DOLocalMoveY(3.61f, 0.5f).OnComplete(delegate() {
                m_Player.transform.Find("FaceCry").gameObject.SetActive(true);
                m_Player.transform.Find("FaceCry").GetComponent<SpriteRenderer>().DOColor(Color.red, 2f);
            });
            LevelFinish(false, "该人设只要看到板凳，就会触发上吊而死！", 2f);
        } else if (target == m_Book) {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/获得纸张");
        } else if (target == m_Mouse) {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/老鼠叫");
        }else if (target == m_BrokenWall) {
            ToolTip.Instance.ShowToolTip("T002007", UITPTYPE.TALK, m_BrokenWall, "这是一个破碎不堪的墙壁，仿佛可以打碎。", 0, 2f);
        }
    }

    IEnumerator RightDoorClick() {
        SoundManager.instance.PlaySound("sfx/Sound/L000002/推石门");
        // An exact float comparison is enough here, because costHp is only ever 10 or 20.
        if (costHp == 10) {
            ToolTip.Instance.ShowToolTip("T002008", UITPTYPE.TALK, m_Player, "嘿哈！", 0, 2f);
        } else {
            ToolTip.Instance.ShowToolTip("T002009", UITPTYPE.TALK, m_Player, "嘿嘿哈哈！", 0, 2f);
        }

        yield return new WaitForSeconds(0.2f);
        m_isRightDoorShaking = false;
        // Clamped at 0 so the equality check below works. Example: hp 15 with costHp 20 gives -5,
        // which is clamped to 0 and loses.
        hpBar.hpData.hp -= costHp;
        if (hpBar.hpData.hp <= 0) {
            hpBar.hpData.hp = 0;
        }
        hpBar.UpdateView();

        if (hpBar.hpData.hp == 0) {
            m_Player.transform.Find("FaceCry").gameObject.SetActive(true);
            LevelFinish(false, "张有忌用尽了身上最后一滴的内力也无法打开石门，体力不支，重重地摔倒在了地上。",1f);
        }
    }

    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {
        bool isSucceed = false;
        // Unlike the previous level, the sound plays only on a successful drop.
        if (colliderList.Contains(m_Player) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B002001") {
            SoundManager.instance.PlaySound("sfx/Sound/L000002/使用技能书");
            m_Player.transform.Find("Book").gameObject.SetActive(true);
            isSucceed = true;
            // Doubles the drain per push. A door push after this shows the other tooltip and plays
            // "DoorShake2".
            costHp = 20;
            ToolTip.Instance.ShowToolTip("T002010", UITPTYPE.TALK, m_Player, "乾坤大挪移？？？哈哈哈！！！这下可以出去了。", 0, 2f);
        }
        return isSucceed;
    }

    public override void LevelFinish(bool value, string content = "", float delay = 1.5f) {
        // The base call always gets empty content and 1.5 s; the caller's content and delay only
        // control when the result window appears.
        base.LevelFinish(value, "", 1.5f);
        StartCoroutine(OnLevelFinish(value, content, delay));
    }

    IEnumerator OnLevelFinish(bool value, string content = "", float delay = 1.5f) {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, content);
    }
}
