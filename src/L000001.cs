/*
 * Runs a timed level in which actions change how fast the clock runs. While levelState is waiting,
 * Update advances two timers scaled by m_timeSpeed: a fire is added every 8 scaled seconds, and
 * the level is lost at 88. Clicking the player first undresses him, which resets timers and fires;
 * later clicks raise the speed. Using the book also raises the speed. Several scene objects lose
 * the level at once, and the first push on the left door wins it. Every branch that ends the level
 * first sets levelState to progress, which stops Update.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

/**
 * 玉女心经
 */
public class L000001 : BaseLogic {

    private GameObject m_Player;
    private GameObject m_DoorLeft;
    private GameObject m_DoorRight;
    private GameObject m_Book;

    private GameObject m_FireContainer;
    private GameObject m_DropClothes;
    private GameObject m_Wind;

    private GameObject FoXiangHead;
    private GameObject Fire;
    private GameObject Zuo;
    private GameObject ShuZhi;

    /// <summary>
    /// Scaled seconds since the last fire was added; set back to 0 each time it reaches 8.
    /// </summary>
    private float m_fireTime;
    /// <summary>
    /// Scaled elapsed time compared with m_totalTime; only RemoveALLFire sets it back to 0.
    /// </summary>
    private float m_curTime;
    private float m_totalTime = 88f; // 一分28秒后走火入魔
    /// <summary>
    /// Count of fires placed; sets the next fire's angle and the face tint.
    /// </summary>
    private int m_curFire;

    /// <summary>
    /// Counts left-door pushes; only a count of 1 opens the door.
    /// </summary>
    private int m_leftDoorClickCount;
    private bool m_isLeftDoorOpen;
    private bool m_isLeftDoorShaking;
    private bool isUseBook;
    private bool m_isClothesDrop;
    /// <summary>
    /// Multiplier on deltaTime for both timers; at 3, the 88-second limit is reached in about 29.3
    /// real seconds.
    /// </summary>
    private int m_timeSpeed = 1;

    void Start() {
        base.Init();

        m_Player = CreateTriggerObject("Player");
        m_DoorLeft = CreateTriggerObject("DoorLeft");
        m_DoorRight = CreateTriggerObject("DoorRight");
        m_Book = CreateTriggerObject("Book", true, new ItemVO(levelData.allItemDic["B001001"], 1));
        m_Wind = CreateTriggerObject("Wind");

        m_FireContainer = CreateTriggerObject("FireContainer", false);
        FoXiangHead = CreateTriggerObject("FoXiangHead");
        Fire = CreateTriggerObject("Fire", false);
        Zuo = CreateTriggerObject("Zuo");
        ShuZhi = CreateTriggerObject("ShuZhi");

        Transform bgTransform = CreateTriggerObject("Bg", false).transform;
        Sprite[] bgSprites = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + levelData.id);
        DrawTiledTexture(bgSprites, bgTransform);

        // Kept hidden until Zuo is clicked; m_Wind stays hidden until the left door opens.
        Fire.SetActive(false);
        m_Wind.SetActive(false);
    }

    protected override void OnPointerClick(GameObject target) {
        base.OnPointerClick(target);
        if (target.Equals(m_Player)) {
            // The first click undresses the player and resets the clock; every click after that
            // speeds it up.
            if (m_isClothesDrop == false) {
                SoundManager.instance.PlaySound("sfx/Sound/L000001/脱衣服");
                ToolTip.Instance.ShowToolTip("T001001", UITPTYPE.TALK, m_Player, "练功好热好热，脱掉衣服好凉快！！！", 0, 2f);
                DropClothes();
            } else {
                // Has no upper bound; each extra click makes the timers run faster.
                m_timeSpeed++;
                ToolTip.Instance.ShowToolTip("T001002", UITPTYPE.TALK, m_Player, "姑姑叫俺好好练功，俺要加油撸！好热好热！", 0, 2f);
            }
        } else if (target.Equals(m_DropClothes)) {

        } else if (target.Equals(m_DoorLeft)) {
            if (m_isLeftDoorOpen == false) {
                // The shaking flag blocks a new push until LeftDoorClickCount clears it after 0.2
                // s.
                if (m_isLeftDoorShaking == false) {
                    SoundManager.instance.PlaySound("sfx/Sound/L000001/推石门");
                    m_isLeftDoorShaking = true;
                    m_DoorLeft.transform.Find("DoorClose").GetComponent<Animator>().Play("DoorShake");
                    StartCoroutine(LeftDoorClickCount());
                }
            }
        } else if (target.Equals(m_DoorRight)) {
            SoundManager.instance.PlaySound("sfx/Sound/L000001/推石门");
            // The right door only shakes; it changes no state.
            m_DoorRight.transform.Find("DoorClose").GetComponent<Animator>().Play("DoorShake");
        }else if (target == FoXiangHead) {
            SoundManager.instance.PlaySound("sfx/Sound/L000001/巨石落下声");
            levelState = LevelState.progress;
            FoXiangHead.transform.DOLocalRotate(new Vector3(0, 0, -90), 1f);
            // The loss is triggered when the 0.5 s move completes, while the 1 s rotation is still
            // running.
            FoXiangHead.transform.DOLocalMove(new Vector3(5.31f, -2.09f, FoXiangHead.transform.localPosition.z), 0.5f).OnComplete(delegate () {
                SoundManager.instance.PlayDelayedSound("sfx/Sound/L000001/走火入魔声效", false,1f);
                LevelFinish(false, "张有忌被这突然奇来的声音吓了一大跳，心智混乱导致功法出错，走火入魔……");
            });
        } else if (target == Zuo) {
            SoundManager.instance.PlaySound("sfx/Sound/L000001/烧火声");
            levelState = LevelState.progress;
            Fire.SetActive(true);
            ToolTip.Instance.ShowToolTip("T001003", UITPTYPE.TALK, "火火火火火！！！",
                new Vector3(m_Player.transform.position.x, m_Player.transform.position.y + 1.2f, m_Player.transform.position.z),
                0, 2f, null, null);
            // Uses a 2 s result delay, unlike the default 1.5 s.
            LevelFinish(false, "唉，姑姑特意帮我做的草堆都被烧了个窟窿，这次要被姑姑训了。", 2f);
        } else if (target == ShuZhi) {
            SoundManager.instance.PlaySound("sfx/Sound/L000001/木头折断音效");
            levelState = LevelState.progress;
            ShuZhi.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(resPath + "Texture/zheduandeshuzhi");
            SoundManager.instance.PlayDelayedSound("sfx/Sound/L000001/走火入魔声效", false, 1f);
            LevelFinish(false, "被吓到了，心智混乱，走火入魔而死！");
        } else if (target == m_Book) {
            SoundManager.instance.PlaySound("sfx/Sound/L000001/获得纸张");
        }
    }

    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {
        bool isSucceed = false;
        // Plays on every drag end, including drops that fail the check below.
        SoundManager.instance.PlaySound("sfx/Sound/L000001/使用玉女心经音效");
        if (colliderList.Contains(m_Player) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B001001") { 
            m_Player.transform.Find("book").gameObject.SetActive(true);
            isUseBook = true;
            // Speeds up the clock; after any later RemoveALLFire the speed is 2 rather than 1,
            // because isUseBook stays true.
            m_timeSpeed++;
            isSucceed = true;
            ToolTip.Instance.ShowToolTip("T001004", UITPTYPE.TALK, m_Player, "姑姑的玉女心经！哈哈哈！", 0, 2f);
        }
        return isSucceed;
    }

    public override void LevelFinish(bool value, string content = "", float delay = 1.5f) {
        base.LevelFinish(value, "", 1.5f);
        StartCoroutine(OnLevelFinish(value, content, delay));
    }

    IEnumerator OnLevelFinish(bool value, string content = "", float delay = 1.5f) {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, content);
    }


    void Update() {
        if (levelState == LevelState.waiting) {
            
            // Example: with m_timeSpeed 2, the 88-second limit is reached after about 44 real
            // seconds.
            m_curTime += Time.deltaTime * m_timeSpeed;
            if (m_curTime >= m_totalTime) {
                levelState = LevelState.progress;
                m_Player.transform.Find("redEye").gameObject.SetActive(true);
                ToolTip.Instance.ShowToolTip("T001005", UITPTYPE.TALK, m_Player, "啊啊啊啊啊，好难过！", 0, 2f);
                SoundManager.instance.PlayDelayedSound("sfx/Sound/L000001/走火入魔声效", false,1f);
                LevelFinish(false, "张有忌还是没能依靠功法压制住内热，走火入魔了，年轻人果然是阳火旺盛啊。", 2f);
            } else {
                // The fire timer only advances in this else branch, so no fire is added on the
                // frame the level is lost.
                m_fireTime += Time.deltaTime* m_timeSpeed;
                // At speed 1 this is 8 real seconds; at speed 2 it is 4.
                if (m_fireTime >= 8f) {//真实时间8秒
                    // Reset to 0 instead of subtracting 8, so any excess past 8 is dropped.
                    m_fireTime = 0;
                    AddFire();
                }
            }
        } 
    }

    //增加火焰
    void AddFire() {
        // Parented to m_FireContainer so that RemoveALLFire can find and destroy it.
        GameObject go = GameManager.instance.Instantiate(Resources.Load<GameObject>(resPath + "Fire"), m_FireContainer.transform); 
        float radius = 3;
        // Angles step 20° clockwise from 180°. Fire 0 sits at (-3, 0), fire 4 at 100° ≈ (-0.52,
        // 2.95), and fire 9 at 0° = (3, 0). At speed 1, roughly ten fires (indices 0 to 9) are
        // placed before the 88-second limit.
        float radian = (180 - 20 * m_curFire) * Mathf.PI / 180; //360 / 9  = 20 起始角度 180
        float x = radius * Mathf.Cos(radian);
        float y = radius * Mathf.Sin(radian);
        go.transform.localPosition = new Vector3(x, y, 0);


        // Uses the count before incrementing. Fire 0 leaves the face white; fire 9 gives rate 1,
        // so green and blue drop to 0.5 for a red tint.
        float rate = m_curFire / 9f;
        m_Player.transform.Find("face").GetComponent<SpriteRenderer>().color = new Color(1, 1 - rate / 2, 1 - rate /2, 1);
        m_curFire++;
    }

    //移除所有火焰
    void RemoveALLFire() {
        // Unity's Destroy takes effect at the end of the frame, so childCount and the indices stay
        // stable during this loop.
        for (int i = 0; i < m_FireContainer.transform.childCount; i++) {
            GameObject g = m_FireContainer.transform.GetChild(i).gameObject;
            Destroy(g);
        }
        // Resets both timers, which gives the player a full 88 scaled seconds again.
        m_curTime = 0;
        m_fireTime = 0;
        m_curFire = 0;
        // Any speed added by extra player clicks is discarded: the speed falls back to 2 if the
        // book was used, otherwise to 1.
        if (isUseBook) {
            m_timeSpeed = 2;
        } else {
            m_timeSpeed = 1;
        }
        m_Player.transform.Find("face").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    //脱掉衣服
    void DropClothes() {
        // Set first, so later player clicks take the speed-up branch.
        m_isClothesDrop = true;
        m_Player.transform.Find("body").gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(resPath + "Texture/Player/body_naked");
        RemoveALLFire();
        // The clothes object is created at runtime under this level and given a listener routed to
        // OnTrigger, so it can receive clicks.
        m_DropClothes = GameManager.instance.Instantiate(Resources.Load<GameObject>(resPath + "DropClothes"), this.gameObject.transform);
        m_DropClothes.transform.localPosition = new Vector3(0, 0, -3);
        m_DropClothes.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        m_DropClothes.AddComponent<EventTriggerListener>().onTrigger = OnTrigger;
        Vector3[] path = new Vector3[]{
            new Vector3( 3.47f, -0.28f, -3f),
            new Vector3( 5.02f, -2.49f, -3f)
         };
        // The clothes fly along a 2-point Catmull-Rom path over 0.8 s.
        m_DropClothes.transform.DOPath(path, 0.8f, PathType.CatmullRom, PathMode.Ignore, 5);
    }

    IEnumerator LeftDoorClickCount() {
        // Counted before the wait. The m_isLeftDoorOpen check in OnPointerClick stops later
        // pushes, so only the first push leads here with a count of 1.
        m_leftDoorClickCount++;

        yield return new WaitForSeconds(0.2f);
        m_isLeftDoorShaking = false;

        if (m_leftDoorClickCount == 1) {
            SoundManager.instance.PlaySound("sfx/Sound/L000001/风声");
            levelState = LevelState.progress;
            m_isLeftDoorOpen = true;

            m_DoorLeft.transform.Find("DoorClose").GetComponent<SpriteRenderer>().DOFade(0, 0.8f);
            m_DoorLeft.transform.Find("DoorOpen").gameObject.SetActive(true);

            m_Wind.SetActive(true);
            m_Wind.transform.DOLocalMove(new Vector3(0,0,-3), 1f).SetEase(Ease.OutExpo);

            // Clears the fires and face tint before the win is reported.
            RemoveALLFire();
            m_Player.transform.Find("face").gameObject.SetActive(true);
            LevelFinish(true, "张有忌利用意念推开了石门，一阵凉风袭来，带走了他身上的热气，顿时感觉胯下一阵凉爽。");
        }
    }

    IEnumerator DoOpenLeftDoor() {
        yield return null;
    }
}
