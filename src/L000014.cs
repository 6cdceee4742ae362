/*
 * Runs a single-scene duel level. The player drags items onto their character to throw them at
 * ShiFu, who throws back. Start builds the scene objects and two AnQi projectiles whose trigger
 * callbacks decide the outcome: colliding projectiles are reset, a projectile reaching ShiFu wins
 * and one reaching the player loses. Flags shared by the click, drag, coroutine and collision code
 * gate each step, such as whether the frog was picked up, handed to XiaoShiDi at the door or
 * thrown, and whether ShiFu's counterattack has begun. Every ending goes through LevelFinish,
 * which delays the result window.
 */
using System;
using System.Collections;
using UnityEngine;
using LevelLogic;
using DG.Tweening;

public class L000014 : BaseLogic
{
    //主角
    private GameObject m_Player;
    //师傅
    private GameObject m_ShiFu;
    //小师弟
    private GameObject m_XiaoShiDi;

    //门
    private GameObject m_Door;
    //窗户
    private GameObject m_Windows;
    //草地
    private GameObject m_CaoDi;
    //青蛙
    private GameObject m_QingWa;

    //器物
    private GameObject m_ShaLe;
    private GameObject m_ShiTou;
    private GameObject m_ShiZi;

    //苹果树
    private GameObject m_PingGuoShu;

    private GameObject m_PlayerAnQi;
    private GameObject m_ShiFuAnQi;

    private GameObject m_Effect;

    /// <summary>
    /// Set only while XiaoShiDiKaiMen holds the door open, so repeated door clicks cannot start
    /// overlapping open and close sequences.
    /// </summary>
    private bool m_IsDoorOpen = false;
    /// <summary>
    /// Set when the frog item is dropped at the door. It makes ShiFuThrowAnQi take the window
    /// branch instead of throwing back.
    /// </summary>
    private bool m_IsShiDiGetQingWa = false;
    /// <summary>
    /// Guards the grass click so the frog item is granted only once.
    /// </summary>
    private bool m_IsGetFrog = false;
    /// <summary>
    /// Counts drops accepted on the player. It is incremented as each throw starts and is shown in
    /// the defeat message.
    /// </summary>
    private int m_CurPlayerThrowNumber = 0;
    //师傅反击第x次
    private int m_ShiFuRandomAttackBackNum ;
    /// <summary>
    /// Start positions handed to each AnQi, which applies them in its own Start.
    /// </summary>
    private Vector3 m_PlayerAnQiOriginPoint = new Vector3(2.55f, 0.62f, -5f);
    private Vector3 m_ShiFuAnQiOriginPoint = new Vector3(-4.34f, 0.62f, -5f);
    /// <summary>
    /// Once set, this flag and m_isShiFuFanJi both block further throws in OnItemDragEnded. Neither
    /// is cleared anywhere in this class.
    /// </summary>
    private bool m_isKillQingWa = false;
    private bool m_isShiFuFanJi = false;
    
    void Start()
    {
        base.Init();

        
        GameObject bg = this.CreateTriggerObject("Bg",false);
        Sprite[] bgTexture = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + this.levelData.id);
        this.DrawTiledTexture(bgTexture, bg.transform);

        m_Player = this.CreateTriggerObject("Player");
        m_ShiFu = this.CreateTriggerObject("ShiFu");
        m_XiaoShiDi = this.CreateTriggerObject("XiaoShiDi");
        m_Door = this.CreateTriggerObject("Door");
        m_Windows = this.CreateTriggerObject("Windows");
        m_CaoDi = this.CreateTriggerObject("caodi");
        m_ShaLe = this.CreateTriggerObject("shale", true, new ItemVO(this.levelData.allItemDic["B014004"],1));
        m_ShiTou = this.CreateTriggerObject("shitou", true, new ItemVO(this.levelData.allItemDic["B014005"], 1));
        m_ShiZi = this.CreateTriggerObject("shizi", true, new ItemVO(this.levelData.allItemDic["B014006"], 1));
        m_PingGuoShu = this.CreateTriggerObject("PingGuo");

        // The AnQi fields are set right after AddComponent. The component's Start runs later,
        // before its first update, so it applies the OriginPoint and IsTrigger values set here.
        m_PlayerAnQi = this.CreateTriggerObject("PlayerAnQi",false);
        m_PlayerAnQi.AddComponent<AnQi>();
        m_PlayerAnQi.GetComponent<AnQi>().TriggerEnter += onPlayerAnQiEvent;
        m_PlayerAnQi.GetComponent<AnQi>().OriginPoint = m_PlayerAnQiOriginPoint;
        m_PlayerAnQi.GetComponent<AnQi>().IsTrigger = true;

        m_ShiFuAnQi = this.CreateTriggerObject("ShiFuAnQi", false);
        m_ShiFuAnQi.AddComponent<AnQi>();
        m_ShiFuAnQi.GetComponent<AnQi>().TriggerEnter += onShiFuAnQiEvent;
        m_ShiFuAnQi.GetComponent<AnQi>().OriginPoint = m_ShiFuAnQiOriginPoint;
        m_ShiFuAnQi.GetComponent<AnQi>().IsTrigger = true;
        
        m_Effect = this.CreateTriggerObject("Effect",false);
        
        m_QingWa = this.CreateTriggerObject("qingwa", false);
        
        // The integer overload of Random.Range excludes its upper bound, so this gives 2, 3, 4 or
        // 5.
        m_ShiFuRandomAttackBackNum = UnityEngine.Random.Range(2, 6);
    }
    
    protected override void OnPointerClick(GameObject target)
    {
        base.OnPointerClick(target);
        // The apple tree has no once-only flag, so each click plays the animation and grants
        // another B014002 item.
        if(target == m_PingGuoShu)
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000014/获得苹果");
            m_PingGuoShu.GetComponent<Animation>().Play("PingGuo");
            this.OnItemClickCallback(new ItemVO(this.levelData.allItemDic["B014002"], 1));           
        }
        else if(target == m_Door)
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000014/开门声");
            // The sound plays on every click, but XiaoShiDiKaiMen does nothing while the door is
            // already open.
            this.StartCoroutine(this.XiaoShiDiKaiMen());
        }
        else if(target == m_CaoDi)
        {
            if(!this.m_IsGetFrog)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000014/获取青蛙的音效以及青蛙受击音效");
                this.OnItemClickCallback(new ItemVO(this.levelData.allItemDic["B014003"], 1));
                // The frog object stays hidden until a thrown frog is hit in onPlayerAnQiEvent.
                m_QingWa.SetActive(false);
                this.m_IsGetFrog = true;
            }
        }
    }

    public override bool OnItemDragEnded(System.Collections.Generic.List<GameObject> colliderList, GameObject dragTarget)
    {
        bool isConsume = false;
        if(colliderList.Contains(m_Player))
        {
            // A throw starts only when the player's projectile is not in hand, the frog has not
            // been killed and ShiFu is not counterattacking. Otherwise the item is left
            // unconsumed.
            if(!m_PlayerAnQi.GetComponent<AnQi>().IsHand && !this.m_isKillQingWa && !this.m_isShiFuFanJi)
            {
                isConsume = true;
                // The item id picks which child of the player's AnQi is shown, so the dropped item
                // becomes the projectile. This includes the frog item B014003.
                this.StartCoroutine(this.PlayerThrowAnQi(dragTarget.GetComponent<UIDragItem>().itemVO.itemId));
                this.m_CurPlayerThrowNumber++;
                // ShiFu's reply starts together with the player's throw. Its branch depends on
                // whether XiaoShiDi already holds the frog.
                this.StartCoroutine(this.ShiFuThrowAnQi());
            }
        }
        else if(colliderList.Contains(m_Door.transform.Find("xiaoshidianzhongguancha").gameObject))
        {
            // Only the frog item B014003 is accepted at the door's child object. Accepting it sets
            // the flag that ShiFuThrowAnQi checks.
            if(dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B014003")
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000014/蛤蟆叫");
                SoundManager.instance.PlayDelayedSound("sfx/Sound/L000014/物品进背包声效", delay:0.4f);
                this.m_IsShiDiGetQingWa = true;
                isConsume = true;
            }
        }
        return isConsume;
    }

    /// <summary>
    /// Shows the chosen projectile and a line of dialogue, then waits one second. It then moves the
    /// projectile to local x 3.55 over 0.1 s while swapping the player's pose sprites. After 0.2 s
    /// more it sends the projectile toward ShiFu's world x over 0.3 s, and collisions on the way
    /// are handled by onPlayerAnQiEvent.
    /// </summary>
    private IEnumerator PlayerThrowAnQi(string anqi)
    {        
        SoundManager.instance.PlaySound("sfx/Sound/L000014/取出飞镖声");
        m_PlayerAnQi.GetComponent<AnQi>().ShowAnQi(anqi);
        ToolTip.Instance.ShowToolTip("T014001", UITPTYPE.TALK, this.m_Player, "师傅，看镖!");

        yield return new WaitForSeconds(1f);

        SoundManager.instance.PlaySound("sfx/Sound/L000014/投掷声");
        m_PlayerAnQi.transform.DOLocalMoveX(3.55f, 0.1f);
        this.m_Player.transform.Find("zhujiao").gameObject.SetActive(false);
        this.m_Player.transform.Find("zhujiao_1").gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        this.m_Player.transform.Find("zhujiao_1").gameObject.SetActive(false);
        this.m_Player.transform.Find("zhujiao_2").gameObject.SetActive(true);
        m_PlayerAnQi.transform.DOLocalMoveX(m_ShiFu.transform.position.x, 0.3f);
    }

    /// <summary>
    /// Without the frog handed over, ShiFu waits 1.2 s and throws a shitou at the player, which can
    /// meet the player's projectile mid-air. With the frog, ShiFu's projectile is hidden, and the
    /// window and ShiFu's pose change instead, so nothing stops the player's throw from reaching
    /// ShiFu.
    /// </summary>
    private IEnumerator ShiFuThrowAnQi()
    {        
        m_ShiFuAnQi.GetComponent<AnQi>().ShowAnQi("shitou");
        if (! this.m_IsShiDiGetQingWa)
        {            
            yield return new WaitForSeconds(1.2f);
            ToolTip.Instance.ShowToolTip("T014002", UITPTYPE.TALK, this.m_ShiFu, "雕虫小技");

            this.m_ShiFu.transform.Find("shifu").gameObject.SetActive(false);
            this.m_ShiFu.transform.Find("shifudaqingwa").gameObject.SetActive(true);

            SoundManager.instance.PlaySound("sfx/Sound/L000014/投掷声");
            m_ShiFuAnQi.transform.DOLocalMoveX(m_Player.transform.position.x, 0.3f);
        }
        else
        {
            m_ShiFuAnQi.SetActive(false);
            yield return new WaitForSeconds(1f);

            SoundManager.instance.PlaySound("sfx/Sound/L000014/开窗音效");
            m_Windows.transform.Find("chuanghu1").gameObject.SetActive(false);
            m_Windows.transform.Find("chuanghu2").gameObject.SetActive(true);
            m_Windows.transform.Find("xiaoshidikaichuanghu").gameObject.SetActive(true);

            yield return new WaitForSeconds(0.3f);
            SoundManager.instance.PlaySound("sfx/Sound/L000014/飞镖命中青蛙的声音");
            m_ShiFu.transform.Find("shifu").gameObject.SetActive(false);
            m_ShiFu.transform.Find("shifuzhuantou").gameObject.SetActive(true);

            ToolTip.Instance.ShowToolTip("T014003", UITPTYPE.TALK, this.m_ShiFu, "谁吓我，这下晚节不保");
        }
        
    }

    /// <summary>
    /// Hides the player's projectile so it cannot intercept, and sets the flag that blocks new
    /// throws. After two seconds it throws a shitou at the player over 0.5 s, and reaching the
    /// player ends the level as a loss in onShiFuAnQiEvent.
    /// </summary>
    private IEnumerator ShiFuFanJi()
    {
        this.m_isShiFuFanJi = true;
        m_PlayerAnQi.SetActive(false);
        m_ShiFuAnQi.GetComponent<AnQi>().ShowAnQi("shitou");
        ToolTip.Instance.ShowToolTip("T014004", UITPTYPE.TALK, this.m_ShiFu, "年轻人，不尊老，老夫替天下武林教训你！");
        yield return new WaitForSeconds(2f);

        SoundManager.instance.PlaySound("sfx/Sound/L000014/投掷音效");
        m_ShiFu.transform.Find("shifu").gameObject.SetActive(false);
        m_ShiFu.transform.Find("shifudaqingwa").gameObject.SetActive(true);
        m_ShiFuAnQi.transform.DOLocalMoveX(m_Player.transform.position.x, 0.5f);
    }

    /// <summary>
    /// Called by ShiFu's AnQi on every trigger entry and ignored unless levelState is INGAME. Other
    /// colliders are matched by GameObject name, not by reference.
    /// </summary>
    private void onShiFuAnQiEvent(GameObject e, Collider2D other)
    {
        if (this.levelState == LevelState.INGAME)
        {
            if (other.name == m_PlayerAnQi.name)
            {
                // ResetAnQi kills the projectile's tween and returns it to its origin, but only
                // while it is marked as in hand.
                e.GetComponent<AnQi>().ResetAnQi();
                SoundManager.instance.PlaySound("sfx/Sound/L000014/飞镖命中石块的音效");
                this.ShiFuReSetAction();
            }
            if (other.name == m_Player.name)
            {
                GameObject go = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/SmallHitPOW"), null, true);
                go.transform.SetParent(m_Effect.transform);
                // The effect uses the projectile's world x and y as its local position under
                // m_Effect, with z left at 0.
                go.transform.localPosition = new Vector3(e.transform.position.x, e.transform.position.y);

                SoundManager.instance.PlaySound("sfx/Sound/L000014/命中音效");               
                this.LevelFinish(false, string.Format("{0}次飞镖，你都没有打到老夫，再去练几年吧！", this.m_CurPlayerThrowNumber));
            }
        }        
    }

    /// <summary>
    /// Counterpart for the player's projectile. Hitting ShiFu's projectile resets it and the
    /// player's pose, and hitting ShiFu wins the level.
    /// </summary>
    private void onPlayerAnQiEvent(GameObject e, Collider2D other)
    {
        if(this.levelState == LevelState.INGAME)
        {
            if(other.name == m_ShiFuAnQi.name)
            {
                GameObject go = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/SmallHitPOW"), null, true); 
                go.transform.SetParent(m_Effect.transform);
                go.transform.localPosition = new Vector3(e.transform.position.x, e.transform.position.y);

                e.GetComponent<AnQi>().ResetAnQi();
                this.PlayerReSetAction();
                // ResetAnQi only deactivates CurAnQi and does not clear it, so its name still
                // shows which item was thrown. A thrown frog, B014003, ends the duel through
                // XiaoShiDiFaFeng.
                if (e.GetComponent<AnQi>().CurAnQi.name == "B014003")
                {
                    SoundManager.instance.PlaySound("sfx/Sound/L000014/飞镖命中青蛙的声音");
                    this.m_isKillQingWa = true;
                    m_QingWa.transform.position = new Vector3(-0.75f, -1.75f, -1f);
                    m_QingWa.SetActive(true);
                    this.StartCoroutine(this.XiaoShiDiFaFeng());
                }
                // Checked on every collision between the two projectiles, after the frog check, so
                // one collision can start both coroutines.
                if (this.m_CurPlayerThrowNumber == this.m_ShiFuRandomAttackBackNum)
                {
                    this.StartCoroutine(this.ShiFuFanJi());
                }

            }
            else if (other.name == m_ShiFu.name)
            {
                GameObject go = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/SmallHitPOW"), null, true);
                go.transform.SetParent(m_Effect.transform);
                go.transform.localPosition = new Vector3(e.transform.position.x, e.transform.position.y);
                SoundManager.instance.PlaySound("sfx/Sound/L000014/师傅受伤音效");
                this.LevelFinish(true, "不愧是我的小师弟，帮了我大忙那，蛤蛤没白送你！");
            }
        }
    }

    /// <summary>
    /// Restores the idle player sprite and hides both throwing poses set in PlayerThrowAnQi.
    /// </summary>
    private void PlayerReSetAction()
    {
        this.m_Player.transform.Find("zhujiao").gameObject.SetActive(true);
        this.m_Player.transform.Find("zhujiao_1").gameObject.SetActive(false);
        this.m_Player.transform.Find("zhujiao_2").gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes the throwing pose set by ShiFuThrowAnQi and ShiFuFanJi.
    /// </summary>
    private void ShiFuReSetAction()
    {
        this.m_ShiFu.transform.Find("shifu").gameObject.SetActive(true);
        this.m_ShiFu.transform.Find("shifudaqingwa").gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the door's child object for two seconds, then closes the door again.
    /// </summary>
    private IEnumerator XiaoShiDiKaiMen()
    {
        if(!m_IsDoorOpen)
        {
            yield return new WaitForSeconds(0.3f);
            this.m_Door.transform.Find("men1").gameObject.SetActive(false);
            this.m_Door.transform.Find("men2").gameObject.SetActive(false);
            this.m_Door.transform.Find("xiaoshidianzhongguancha").gameObject.SetActive(true);
            this.m_IsDoorOpen = true;

            yield return new WaitForSeconds(2f);
            this.m_Door.transform.Find("xiaoshidianzhongguancha").gameObject.SetActive(false);
            this.m_Door.transform.Find("men1").gameObject.SetActive(true);
            this.m_IsDoorOpen = false;
        }
    }

    /// <summary>
    /// Scripted win after the frog is hit. It opens the door, shows XiaoShiDi and moves it to the
    /// spot where the frog was placed. XiaoShiDi then charges ShiFu, who is sent flying while
    /// spinning.
    /// </summary>
    private IEnumerator XiaoShiDiFaFeng()
    {
        yield return new WaitForSeconds(0.3f);
        this.m_Door.transform.Find("men1").gameObject.SetActive(false);
        this.m_Door.transform.Find("men2").gameObject.SetActive(true);

        yield return new WaitForSeconds(0.2f);
        this.m_XiaoShiDi.gameObject.SetActive(true);

        SoundManager.instance.PlaySound("sfx/Sound/L000014/小师弟哭声");

        yield return new WaitForSeconds(0.2f);

        this.m_XiaoShiDi.transform.DOLocalMove(new Vector3(-0.75f, -1.75f, -1f), 0.5f).OnStart(() =>
        {
            ToolTip.Instance.ShowToolTip("T014005", UITPTYPE.TALK, this.m_XiaoShiDi, "师傅，你怎么能杀死我的小青蛙啊，我和你拼了！", 0f, 3f);
        });

        yield return new WaitForSeconds(1.2f);
        this.m_XiaoShiDi.GetComponent<SpriteRenderer>().flipX = true;
        this.m_XiaoShiDi.transform.DOLocalMove(m_ShiFu.transform.position, 0.3f);

        GameObject hitPOW = GameManager.instance.Instantiate(Resources.Load<GameObject>("Level/Common/Effect/SmallHitPOW"), null, true);
        hitPOW.transform.SetParent(m_Effect.transform);
        hitPOW.transform.localPosition = m_ShiFu.transform.position;
        yield return new WaitForSeconds(0.1f);

        SoundManager.instance.PlaySound("sfx/Sound/L000014/小师弟打师傅");
        // The spin below loops forever. Killing every tween on ShiFu's transform when this move
        // completes is what stops it.
        this.m_ShiFu.transform.DOLocalMove(new Vector3(-12f, 4f, -3f), 1).SetEase(Ease.Linear).OnComplete(()=>
        {
            m_ShiFu.transform.DOKill();
        });
        this.m_ShiFu.transform.DOLocalRotate(new Vector3(0, 0, 360f), 0.3f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        // LevelFinish is called right away while the fly-off plays. The result window waits for
        // the delay in OnLevelFinish.
        this.LevelFinish(true, "小师弟对青蛙的执着热爱，帮助张有忌赶走了老师傅。");
    }


    /// <summary>
    /// The base receives an empty dialog, so the text appears only in the delayed result window.
    /// Example: with the default delay, the window shows 1.5 s after this call.
    /// </summary>
    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        base.LevelFinish(value, string.Empty);

        this.StartCoroutine(this.OnLevelFinish(value, dialog, delay));
    }

    private IEnumerator OnLevelFinish(bool value, string dialog ="" , float delay = 1.5f)
    {
        yield return new WaitForSeconds(delay);
        this.ShowResultWindow(value, dialog);
    }
}
