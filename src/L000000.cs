/*
 * Runs a one-puzzle level: an intro panel fades in, and the player must dismiss it before clicking
 * m_Mj does anything. Once m_Mj is clicked, it is offered as item B000001. Dragging that item onto
 * the player's "zjdj" child swaps it for "zjdmj", sets m_DoWearMj and starts XSDHit. XSDHit plays
 * the slingshot shot and then ends the level as a win. Finishing the level hands the base class a
 * fixed delay and shows the result window after the caller's own delay.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

/**
 * 保护姑姑
 */
public class L000000 : BaseLogic {

    /// <summary>
    /// Created in Start under mainUI; its button event is routed to StartTry, which unlocks the
    /// level.
    /// </summary>
    public NewGuide newGuid;

    private GameObject m_Player;
    private GameObject m_Xsd;
    private GameObject m_Mj;
    /// <summary>
    /// Set once, on the first successful drag; it blocks any later drag and is read by XSDHit to
    /// decide the win.
    /// </summary>
    private bool m_DoWearMj = false;
    /// <summary>
    /// Stays false until the intro panel's fade-out completes in StartTry, so clicks on m_Mj before
    /// that are ignored.
    /// </summary>
    private bool m_StartToTry;

    private float m_time;
    private int m_speedtime = 1;

    void Start() {
        base.Init();

        // The handler is subscribed before the fade-in coroutine starts, so it is already attached
        // when ShowBtn reveals the button.
        newGuid = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/NewGuide/NewGuidePanel"), mainUI.transform).GetComponent<NewGuide>();
        newGuid.onBtnClickEvent += StartTry;
        StartCoroutine(NewGuideAnim());

        m_Player = CreateTriggerObject("Player");
        m_Xsd = CreateTriggerObject("Xsd", false);
        m_Mj = CreateTriggerObject("mj");
        Transform bgTransform = CreateTriggerObject("Bg", false).transform;
        // Background sprites are looked up by the level id and tiled under the Bg object.
        Sprite[] bgSprites = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + levelData.id);
        DrawTiledTexture(bgSprites, bgTransform);
    }

    protected override void OnPointerClick(GameObject target) {
        base.OnPointerClick(target);
        if (target == m_Mj && m_StartToTry) {
            // Passes a quantity-1 item built from the level's B000001 entry, with m_Mj as the
            // source object.
            OnItemClickCallback(new ItemVO(levelData.allItemDic["B000001"], 1), m_Mj);
        }
    }

    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {
        bool isSucceed = false;
        // All three must hold: the drop hit the player's "zjdj" child, the item is B000001, and
        // nothing is worn yet; otherwise false goes back to the caller.
        if (colliderList.Contains(m_Player.transform.Find("zjdj").gameObject) 
             && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B000001" 
             && m_DoWearMj == false) {
            SoundManager.instance.PlaySound("sfx/Sound/L000000/捡起以及使用大的盾牌");//音效：拿起放大的盾牌
            m_Player.transform.Find("zjdj").gameObject.SetActive(false);
            m_Player.transform.Find("zjdmj").gameObject.SetActive(true);
            m_DoWearMj = true;
            isSucceed = true;
            // Started only after m_DoWearMj is set, so the check inside XSDHit always sees true.
            StartCoroutine(XSDHit());   
        }
        return isSucceed;
    }

    public override void LevelFinish(bool value, string content = "", float delay = 1.5f) {
        // The base call always gets empty content and 1.5 seconds; the caller's content and delay
        // reach only OnLevelFinish.
        base.LevelFinish(value, "", 1.5f);
        StartCoroutine(OnLevelFinish(value, content, delay));
    }

    IEnumerator OnLevelFinish(bool value, string content = "", float delay = 1.5f) {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, content);
    }

    //关卡简介界面动画
    IEnumerator NewGuideAnim() {
        yield return new WaitForSeconds(1.5f);
        // After a 1.5 s wait and a 1.5 s fade, the button appears about 3 seconds after Start.
        newGuid.GetComponent<CanvasGroup>().DOFade(1f, 1.5f).OnComplete(newGuid.ShowBtn);
    }

    //开始关卡动画
    void StartTry(GameObject go) {
        // The flag is set only in the fade's completion callback, so taps during the 0.5 s
        // fade-out do nothing.
        newGuid.GetComponent<CanvasGroup>().DOFade(0f, 0.5f).OnComplete(delegate () {
            newGuid.gameObject.SetActive(false);
            this.m_StartToTry = true;
        });
    }

    //弹弓射击鸡蛋动画
    IEnumerator XSDHit() {
        SoundManager.instance.PlaySound("sfx/Sound/L000000/拉弹弓音效");
        yield return new WaitForSeconds(1f);
        m_Xsd.transform.Find("xsd1").gameObject.SetActive(false);
        m_Xsd.transform.Find("xsd2").gameObject.SetActive(true);
        // The projectile travels for 0.6 s; the 0.7 s wait below hides it just after it arrives.
        m_Xsd.transform.Find("jd").transform.DOLocalMove(new Vector3(-6.41f, 1.11f, -3f), 0.6f);
        SoundManager.instance.PlaySound("sfx/Sound/L000000/发射音效"); //发射音效
        yield return new WaitForSeconds(0.7f);
        m_Xsd.transform.Find("jd").gameObject.SetActive(false);
        if (m_DoWearMj == true) { //保护成功
            m_Xsd.transform.Find("xsd2").gameObject.SetActive(false);//弹弓消失
            m_Xsd.transform.Find("xsdsb").gameObject.SetActive(true);
            m_Player.transform.Find("jdkl").gameObject.SetActive(true);//有忌露出笑容

            SoundManager.instance.PlaySound("sfx/Sound/L000000/鸡蛋命中或不命中音效");  //鸡蛋命中或不命中音效
            LevelFinish(true, "及时拾取窨井盖，挡住了鸡蛋！。");
        }
    }

    void Update() {
    }
}
