/*
 * Runs one three-scene level: clicks and drag-drops are forwarded to whichever of StageA, StageB
 * or StageC is current, and the stages call back into the public Show/Confirm methods here. Each
 * stage B monk object maps to a HeShangData entry, and clue coroutines read it to reveal a
 * matching detail for one second. The confirm prompt, XTGo and isGetJiaBook together decide
 * whether an accusation gives the book item or fails the level. StageB must be built before
 * SetHeShangData reads its monk fields, and m_curStageName must be set before the stage A bubble
 * loop starts, because that loop checks it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using L000017Stage;
public class L000017 : BaseLogic {

    /// <summary>
    /// Frog click count at which the hint tooltip is shown; only the click that reaches it exactly
    /// gets the hint.
    /// </summary>
    public int QingWaClickNum = 6;
    private StageA m_StageA;
    private StageB m_StageB;
    private StageC m_StageC;
    private string m_curStageName;
    /// <summary>
    /// Keys are stage B monk objects. Dictionary.Add throws on a duplicate key, so SetHeShangData
    /// can only run once per instance.
    /// </summary>
    public Dictionary<GameObject, HeShangData> HeShangDataDict = new Dictionary<GameObject, HeShangData>();
    /// <summary>
    /// Handle to the looping street sound. While it is set, entering StageB does not start a second
    /// loop, and leaving for A or C uses it to remove the sound.
    /// </summary>
    private AudioSource m_StageBJieTou;
    public int CurQingWaClickNum = 0;
    /// <summary>
    /// Monk picked in ShowConfirmXiaoTouUI, waiting for ConfirmXiaoTou's answer; only a rejection
    /// clears it.
    /// </summary>
    private GameObject XTGo = null;
	public bool isGetJiaBook = false;
    /// <summary>
    /// Start writes the field rather than the curStageName property, so no stage objects are
    /// toggled and no sound starts at launch.
    /// </summary>
    void Start() {
        base.Init();
        m_StageA = new StageA(gameObject);
        m_StageB = new StageB(gameObject);
        m_StageC = new StageC(gameObject);
        m_curStageName = "StageA";
        StartCoroutine(DoStageAHeShaoQiPao());
        SetHeShangData();
    }
    public string curStageName {
        get { return m_curStageName; }
        // Any value other than the three stage names is stored without toggling anything, and
        // curStage then resolves to StageC.
        set {
            m_curStageName = value;
            if (value == "StageA") {
                m_StageA.gameObject.SetActive(true);
                m_StageB.gameObject.SetActive(false);
                m_StageC.gameObject.SetActive(false);
                if (m_StageBJieTou != null) SoundManager.instance.RemoveSound(m_StageBJieTou);
            }
            else if (value == "StageB") {
                m_StageA.gameObject.SetActive(false);
                m_StageB.gameObject.SetActive(true);
                m_StageC.gameObject.SetActive(false);
                if (m_StageBJieTou == null) m_StageBJieTou = SoundManager.instance.PlaySound("sfx/Sound/L000017/街头", true);
            }
            else if (value == "StageC") {
                m_StageA.gameObject.SetActive(false);
                m_StageB.gameObject.SetActive(false);
                m_StageC.gameObject.SetActive(true);
                if (m_StageBJieTou != null) SoundManager.instance.RemoveSound(m_StageBJieTou);
            }
        }
    }
    protected override void OnPointerClick(GameObject target) {
        base.OnPointerClick(target);
        // The base handler runs first, then the current stage's own click logic.
        curStage.OnPointerClick(target);
    }
    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {
        return curStage.OnItemDragEnded(colliderList, dragTarget);
    }
    /// <summary>
    /// Any name other than StageA or StageB falls through to StageC.
    /// </summary>
    private IStage curStage {
        get {
            if (m_curStageName == "StageA") {
                return m_StageA;
            }
            else if (m_curStageName == "StageB") {
                return m_StageB;
            }
            else {
                return m_StageC;
            }
        }
    }
    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f) {
        // The base gets an empty dialog and a fixed 1.5 s delay; the caller's dialog and delay are
        // used only for the result window shown later.
        base.LevelFinish(value, string.Empty, 1.5f);
        StartCoroutine(OnLevelFinish(value, dialog, delay));
    }
    IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5f) {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, dialog);
    }
    public void SetHeShangData() {
        // Color's constructor takes 0..1 floats, so the dark blue robe's bytes (0, 74, 146) are
        // divided by 255; the white entries clamp to 1.
        HeShangData data_one = new HeShangData(2, new Color(0f, 74f / 255f, 146f / 255f, 1f), false, true, 1);
        HeShangDataDict.Add(m_StageB.HeShao_1, data_one);

        HeShangData data_two = new HeShangData(5, new Color(0f, 74f / 255f, 146f / 255f, 1f), false, true, 1);
        HeShangDataDict.Add(m_StageB.HeShao_2, data_two);

        HeShangData data_three = new HeShangData(5, new Color(255, 255, 255, 255), false, false, 1);
        HeShangDataDict.Add(m_StageB.HeShao_3, data_three);

        HeShangData data_four = new HeShangData(3, new Color(0, 74f / 255f, 146f / 255f, 1f), false, false, 1);
        HeShangDataDict.Add(m_StageB.HeShao_4, data_four);

        HeShangData data_five = new HeShangData(5, new Color(255, 255, 255, 255), true, false, 2);
        HeShangDataDict.Add(m_StageB.HeShao_5, data_five);

        HeShangData data_six = new HeShangData(2, new Color(255, 255, 255, 255), false, false, 1);
        HeShangDataDict.Add(m_StageB.HeShao_6, data_six);

        HeShangData data_seven = new HeShangData(4, new Color(0f, 74f / 255f, 146f / 255f, 1f), false, true, 1);
        HeShangDataDict.Add(m_StageB.HeShao_7, data_seven);
    }
    /// <summary>
    /// Starts another bubble loop; it ends at once unless the current stage is StageA.
    /// </summary>
    public void StageAHeShaoQiPao() {
        StartCoroutine(DoStageAHeShaoQiPao());
    }
    /// <summary>
    /// Shows the bubble for 4 s, then hides it for 4 s, and repeats. If the bubble is already
    /// active, it waits one frame and checks again. The stage name is read only at the top of each
    /// pass, so after leaving StageA the loop can run up to 8 s more.
    /// </summary>
    IEnumerator DoStageAHeShaoQiPao() {
        while (m_curStageName == "StageA") {
            if (m_StageA.QiPao.activeInHierarchy == false) {
                m_StageA.QiPao.SetActive(true);
                yield return new WaitForSeconds(4);
                if (m_StageA.QiPao.activeInHierarchy == true) m_StageA.QiPao.SetActive(false);
                yield return new WaitForSeconds(4);
            }
            else {
                yield return null;
            }
        }
    }
    /// <summary>
    /// Each sprite fades in over 0.5 s, then fades out over 0.5 s after a 0.3 s delay, about 1.3 s
    /// in all. The entrance arrow appears after 1 s.
    /// </summary>
    public void StageAFindShoePrint() {
        SpriteRenderer[] xieyin = m_StageA.XieYin.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in xieyin) {
            sr.DOFade(1, 0.5f).OnComplete(() => { sr.DOFade(0, 0.5f).SetDelay(0.3f); });
        }
        StartCoroutine(DoShowArrow(m_StageA.Entrance));
    }
    IEnumerator DoShowArrow(GameObject arrowGo) {
        yield return new WaitForSeconds(1);
        arrowGo.SetActive(true);
    }
    public void ShowJiaoYinTips(GameObject targetGo) {
        SoundManager.instance.PlaySound("sfx/Sound/L000017/使用玻璃", false);
        StartCoroutine(DoShowJiaoYinTips(targetGo));
    }
    /// <summary>
    /// Monks with no dictionary entry get nothing. The tip sits above the monk's centre by half its
    /// renderer height plus 0.5: a monk 2 units tall puts it 1.5 units up. After 1 s every child
    /// and the container are hidden, so the next call starts from a clean state.
    /// </summary>
    IEnumerator DoShowJiaoYinTips(GameObject targetGo) {
        if (HeShangDataDict.ContainsKey(targetGo)) {
            int xieyinIndex = HeShangDataDict[targetGo].JiaoYinIndex;
            m_StageB.JiaoYinTips.transform.Find("xy_" + xieyinIndex).gameObject.SetActive(true);
            Transform pos = targetGo.transform;
            float offsetY = targetGo.GetComponent<Renderer>().bounds.size.y * 0.5f + 0.5f;
            m_StageB.JiaoYinTips.transform.position = new Vector3(pos.position.x, pos.position.y + offsetY, pos.position.z);
            m_StageB.JiaoYinTips.SetActive(true);
            yield return new WaitForSeconds(1);
            for (int i = 0; i < m_StageB.JiaoYinTips.transform.childCount; i++) {
                m_StageB.JiaoYinTips.transform.GetChild(i).gameObject.SetActive(false);
            }
            m_StageB.JiaoYinTips.SetActive(false);
        }
    }
    public void ShowNeiYi(GameObject targetGo) {
        StartCoroutine(DoShowNeiYi(targetGo));
    }
    /// <summary>
    /// Tints the "&lt;name&gt;_1/neiyi" child with the monk's NeiYiColor and shows it and its
    /// parent for 1 s.
    /// </summary>
    IEnumerator DoShowNeiYi(GameObject targetGo) {
        if (HeShangDataDict.ContainsKey(targetGo)) {
            Color color = HeShangDataDict[targetGo].NeiYiColor;
            targetGo.transform.Find(targetGo.name + "_1/neiyi").GetComponent<SpriteRenderer>().color = color;
            targetGo.transform.Find(targetGo.name + "_1/neiyi").gameObject.SetActive(true);
            targetGo.transform.Find(targetGo.name + "_1").gameObject.SetActive(true);
            yield return new WaitForSeconds(1);
            targetGo.transform.Find(targetGo.name + "_1/neiyi").gameObject.SetActive(false);
            targetGo.transform.Find(targetGo.name + "_1").gameObject.SetActive(false);
        }
    }
    public void ShowXiangLian(GameObject targetGo) {
        StartCoroutine(DoShowXiangLian(targetGo));
    }
    /// <summary>
    /// The "guazhui" child is set to the monk's IsHaveXiangLian value. A monk without one just
    /// keeps it hidden, and after 1 s it is turned off if it is showing.
    /// </summary>
    IEnumerator DoShowXiangLian(GameObject targetGo) {
        if (HeShangDataDict.ContainsKey(targetGo)) {
            bool isHaveXiangLian = HeShangDataDict[targetGo].IsHaveXiangLian;
            targetGo.transform.Find("guazhui").gameObject.SetActive(isHaveXiangLian);
            yield return new WaitForSeconds(1);
            if (targetGo.transform.Find("guazhui").gameObject.activeInHierarchy) targetGo.transform.Find("guazhui").gameObject.SetActive(false);
        }
    }
    public void ShowYeXingYi(GameObject targetGo) {
        StartCoroutine(DoShowYeXingYi(targetGo));
    }
    /// <summary>
    /// Shows the "heiyin/heiying_&lt;HeiYingIndex&gt;" child and its parent for 1 s, then hides
    /// both.
    /// </summary>
    IEnumerator DoShowYeXingYi(GameObject targetGo) {
        if (HeShangDataDict.ContainsKey(targetGo)) {
            int heiying = HeShangDataDict[targetGo].HeiYingIndex;
            targetGo.transform.Find("heiyin/heiying_" + heiying).gameObject.SetActive(true);
            targetGo.transform.Find("heiyin").gameObject.SetActive(true);
            yield return new WaitForSeconds(1);
            targetGo.transform.Find("heiyin/heiying_" + heiying).gameObject.SetActive(false);
            targetGo.transform.Find("heiyin").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Only dictionary monks open the prompt. It is placed half the monk's height plus 1.5 above
    /// its centre, with z fixed at -9.
    /// </summary>
    public void ShowConfirmXiaoTouUI(GameObject targetGo) {
        if (HeShangDataDict.ContainsKey(targetGo)) {
            XTGo = targetGo;
            Transform pos = targetGo.transform;
            float offsetY = targetGo.GetComponent<Renderer>().bounds.size.y * 0.5f + 1.5f;
            m_StageB.QuRenXiaoTou.transform.position = new Vector3(pos.position.x, pos.position.y + offsetY, -9);
            m_StageB.QuRenXiaoTou.SetActive(true);
        }
    }
    public void ConfirmXiaoTou(bool confirmed) {
        StartCoroutine(DoFindXiaoTou(confirmed));
    }
    /// <summary>
    /// The prompt is hidden first, whatever the answer. Confirming acts on XTGo after a 0.2 s
    /// pause.
    /// </summary>
    IEnumerator DoFindXiaoTou(bool confirmed) {
        m_StageB.QuRenXiaoTou.SetActive(false);
        if (confirmed) {
            if (XTGo!=null&&HeShangDataDict.ContainsKey(XTGo)) {
                bool isXT = HeShangDataDict[XTGo].IsBad;
                yield return new WaitForSeconds(0.2f);
                // isGetJiaBook makes the book reward happen once; a second accusation of the thief
                // afterwards does nothing, and only an innocent monk fails the level.
                if (isXT&&isGetJiaBook==false) {
                    // Gives item B017005, sets the flag, shows the returned-book tooltip after 1.5
                    // s, and shows the stage B arrow about 1 s after that.
                    SoundManager.instance.PlaySound("sfx/Sound/L000017/胜利音效", false);
                    OnItemClickCallback(new ItemVO(levelData.allItemDic["B017005"], 1),null);
					isGetJiaBook=true;
					yield return new WaitForSeconds(1.5f);
					ToolTip.Instance.ShowToolTip("T017001",UITPTYPE.TALK,XTGo,"少侠，经书还你了，给老方丈，他肯定会奖励你！",0f,3f);
					StartCoroutine(DoShowArrow(m_StageB.Entrance));
                }
                else if (!isXT) {
                    LevelFinish(false, "出家人不打诳语，施主的眼力真不行啊，我是一个好人啊，我的脸上写满了正义与真诚！");
                }
            }
        }
        else {
            XTGo = null;
        }
    }
    public void QingWaTalk() {
        StartCoroutine(DoClickQingWa());
    }
    /// <summary>
    /// Every call swaps the frog to its talking sprite for 1.5 s and counts the click. With
    /// QingWaClickNum 6, clicks 1 to 5 get the croak tooltip, click 6 gets the hint, and clicks
    /// from 7 on only animate.
    /// </summary>
    IEnumerator DoClickQingWa() {
        m_StageB.QingWa.transform.Find("qingwa_1").gameObject.SetActive(false);
        m_StageB.QingWa.transform.Find("qingwa_2").gameObject.SetActive(true);
        CurQingWaClickNum++;
        if (CurQingWaClickNum == QingWaClickNum) {
            ToolTip.Instance.ShowToolTip("T017002", UITPTYPE.TALK, m_StageB.QingWa.transform.Find("qingwa_2").gameObject, "呱呱,不要以为我不会说话，小偷是个头最大的和尚",0f,1.5f);
        }
        else if (CurQingWaClickNum < QingWaClickNum) {
            ToolTip.Instance.ShowToolTip("T017003", UITPTYPE.TALK, m_StageB.QingWa.transform.Find("qingwa_2").gameObject, "呱，呱，呱.....", 0f, 1.5f);
        }
        yield return new WaitForSeconds(1.5f);
        m_StageB.QingWa.transform.Find("qingwa_2").gameObject.SetActive(false);
        m_StageB.QingWa.transform.Find("qingwa_1").gameObject.SetActive(true);
    }
    /// <summary>
    /// A wrong hand-in hides HeShao_5 before the failure window is queued.
    /// </summary>
    public void LaoFangZhangGetBook(bool isRight) {
        if (isRight) {
            LevelFinish(true,"真是万分感谢，老衲对少侠的敬仰之情犹如那黄河水，滔滔不绝，连绵不断，你真是我们寺的大恩人！");
        }
        else {
            m_StageB.HeShao_5.SetActive(false);
            LevelFinish(false,"少侠，你还是太年轻了，这本经书是假的，真经还在小偷身上！");
        }
    }
}
namespace L000017Stage {
    /// <summary>
    /// Holds the first scene's clickable objects and answers the clicks and drops that L000017
    /// forwards to it while StageA is current.
    /// </summary>
    public class StageA : IStage {
        public L000017 l000017;
        public GameObject gameObject;
        public GameObject Entrance;

        public GameObject Bg;
        public GameObject Player;
        public GameObject QiPao;
        public GameObject JingPian;
        public GameObject XieYin;
        public GameObject XiaoHeShao;
        public GameObject ShuiMoZi;
        public GameObject DengLong;

        public GameObject HuaPing;
        public GameObject MaoBi;

        public string name = "StageA";
        /// <summary>
        /// Finds the "StageA" child of the given object and builds every trigger under it by path.
        /// The background sprites come from Resources, found by level id and stage name, and are
        /// tiled across Bg. JingPian carries item B017001.
        /// </summary>
        public StageA(GameObject blackBoard) {
            this.gameObject = blackBoard.transform.Find("StageA").gameObject;
            this.l000017 = blackBoard.GetComponent<L000017>();
            Bg = l000017.CreateTriggerObject(name + "/Bg", false);
            Sprite[] BgArray = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + l000017.levelData.id + "_" + name);
            l000017.DrawTiledTexture(BgArray , Bg.transform, false);
            Entrance = l000017.CreateTriggerObject(name + "/Arrow", true);
            Player = l000017.CreateTriggerObject(name + "/zhujiao", true);
            QiPao = l000017.CreateTriggerObject(name + "/qipao", false);
            JingPian = l000017.CreateTriggerObject(name + "/jingpian", true, new ItemVO(l000017.levelData.allItemDic["B017001"], 1));
            XieYin = l000017.CreateTriggerObject(name + "/xieyin", true);
            XiaoHeShao = l000017.CreateTriggerObject(name + "/heshang", true);
            ShuiMoZi = l000017.CreateTriggerObject(name + "/ShuiMoZi", true);
            DengLong = l000017.CreateTriggerObject(name + "/DengLong", true);
            HuaPing = l000017.CreateTriggerObject(name + "/HuaPing", true);
            MaoBi = l000017.CreateTriggerObject(name + "/MaoBi", true);
        }

        /// <summary>
        /// Objects not matched here fall through silently; each matched one plays its sound and/or
        /// shows a tooltip keyed by its own id.
        /// </summary>
        public void OnPointerClick(GameObject target) {
            if (target == Entrance) {
                // The stage switch runs inside ChangeStage's callback. Setting the property
                // activates stage B and starts the street loop, and the bubble loop stops at its
                // next check because the name is no longer StageA.
                l000017.ChangeStage(delegate () {
                    l000017.curStageName = "StageB";
                });
            }
            else if (target == JingPian) {
                SoundManager.instance.PlaySound("sfx/Sound/L000017/获得透镜",false);
            }
            else if (target == Player) {
                ToolTip.Instance.ShowToolTip("T017004",UITPTYPE.THINK,Player, "必须尽快找出失窃的经书，否则武林必将有一场劫难！",0f,3f);
            }
            else if(target == XiaoHeShao) {
                SoundManager.instance.PlaySound("sfx/Sound/L000017/叹气声", false);
                ToolTip.Instance.ShowToolTip("T017005", UITPTYPE.THINK, XiaoHeShao, "经书丢了，难道老天一定要给我一次还俗的机会吗！",0f,3f);
            }
            else if (target == ShuiMoZi) {
                SoundManager.instance.PlaySound("sfx/Sound/L000017/查看春宫图后的音效", false);
                ToolTip.Instance.ShowToolTip("T017006", UITPTYPE.THINK, ShuiMoZi, "初级春宫图画法", 0f, 1f);
            }
            else if(target == DengLong) {
                SoundManager.instance.PlaySound("sfx/Sound/L000017/触发画卷灯笼的音效", false);
                ToolTip.Instance.ShowToolTip("T017007", UITPTYPE.THINK, DengLong, "这个灯笼好奇怪啊，福字不应该倒过来写嘛？", 0f, 3f);
            }
            else if(target == HuaPing) {
                SoundManager.instance.PlaySound("sfx/Sound/L000017/点击花瓶的音效", false);
                ToolTip.Instance.ShowToolTip("T017008", UITPTYPE.THINK, HuaPing, "这个花瓶好大啊，里面可以躲个人了吧", 0f, 3f);
            }
            else if(target == MaoBi) {
                SoundManager.instance.PlaySound("sfx/Sound/L000017/点击花瓶的音效", false);
                ToolTip.Instance.ShowToolTip("T017009", UITPTYPE.THINK, MaoBi, "伴随着毛笔的一阵抽搐，你觉得眼前的一切都变得索然无味。", 0f, 3f);
            }
        }

        /// <summary>
        /// Returns false in every case. Any drop that touches XieYin plays the lens sound and
        /// starts the shoe-print reveal, whatever item was dropped.
        /// </summary>
        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {
            bool result = false;
            if (colliderList.Contains(XieYin)) {
                SoundManager.instance.PlaySound("sfx/Sound/L000017/使用玻璃", false);
                l000017.StageAFindShoePrint();
            }
            return result;
        }
    }
}
