/*
 * Runs a level split into two stage objects, StageA and StageB, built on this level's GameObject.
 * Clicks and item drags are routed through curStage, which picks a stage from the stored stage
 * name. The stage objects call back into public helpers here for dialogs, delayed calls, failures
 * and the endings. A coroutine toggles StageA's speech bubble until WeiYao clears NvHaiIsThink.
 * The failures and endings here go through the overridden LevelFinish, which opens the result
 * window after the given delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class L000021 : BaseLogic
{

    L000021Stage.StageA _StageA;
    L000021Stage.StageB _StageB;

    string _curStageName;  //当前场景
    /// <summary>
    /// Checked on each pass of the NvHaiThink loop. WeiYao sets it false to end the bubble cycle,
    /// but a pass already waiting still finishes its waits.
    /// </summary>
    public bool NvHaiIsThink = true;

    void Start()
    {
        Init();        
        _StageA = new L000021Stage.StageA(this.gameObject);
        _StageB = new L000021Stage.StageB(this.gameObject);
        // The field is set directly instead of through curStageName, so neither stage's active
        // state is changed at start.
        _curStageName = "StageA";   
        StartCoroutine(NvHaiThink());
    }

    public string curStageName
    {
        set
        {
            _curStageName = value;
            // Any value other than "StageA" activates StageB and deactivates StageA.
            if (value == "StageA")
            {
                _StageA.gameObject.SetActive(true);
                _StageB.gameObject.SetActive(false);
            }
            else
            {
                _StageB.gameObject.SetActive(true);
                _StageA.gameObject.SetActive(false);
            }
        }
        get
        {
            return _curStageName;
        }

    }
    
    protected override void OnPointerClick(GameObject target)
    {
        base.OnPointerClick(target);
        // Runs after the base handling, on whichever stage curStage returns for the current name.
        curStage.OnPointerClick(target);
    }

    public override bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
    {
        return curStage.OnItemDragEnded(colliderList, dragTarget);
    }

    public override void OnItemReward(ItemVO itemVO)
    {
        base.OnItemReward(itemVO);
        // B021004 also gives potion B021003, but only when StageA's PutToWanList holds exactly
        // three entries.
        if (itemVO.itemId == "B021004")
        {
            if (_StageA.PutToWanList.Count == 3)
            {
                SoundManager.instance.PlaySound("sfx/Sound/L000021/获得药水");
                OnItemClickCallback(new ItemVO(levelData.allItemDic["B021003"], 1));
            }
        }
    }

    IEnumerator GetYao(string yaoId)
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000021/获得药水");
        OnItemClickCallback(new ItemVO(levelData.allItemDic[yaoId], 1));
        yield return null;
    }

    /*
     * 由于stage本身是不继承basecontroller，很多基础方法必须要调用主程序才有，所以就间接通过主程调用一次
     */
    public void IStageShowDialog(bool value, string content = "")
    {
        ShowDialog(value, content);
    }

    //因为只有女孩说话，所以由主程序调Stage方法
    IEnumerator NvHaiThink()
    {
        yield return null;
        // The level state and stage name are checked only once, one frame after Start. If the
        // level is not INGAME in StageA at that moment, the bubble cycle never starts.
        if (levelState == LevelState.INGAME && _curStageName == "StageA")
        {
            while(NvHaiIsThink){
                if(!_StageA.QiPao.gameObject.activeInHierarchy)
                {
                    // Each cycle shows the bubble for 4 seconds and then hides it for 4 seconds,
                    // an 8 second period.
                    _StageA.QiPao.gameObject.SetActive(true);
                    yield return new WaitForSeconds(4f);
                    _StageA.QiPao.gameObject.SetActive(false);
                    yield return new WaitForSeconds(4f);
                }
                else yield return null;    // waits a frame while the bubble is shown, so the loop never spins
            }  
        }
    }

    //关卡中通用的失败处理, 直接调用主程序里的下面的方法
    public void NeverTouchGirl()
    {
        SoundManager.instance.PlaySound("sfx/Sound/L000021/耳光");
        LevelFinish(false, "乘人之危，并非侠士所为！", 1f);
    }

    public void LuanFangDongXi(string content)
    {
        LevelFinish(false, content, 0f);
    }


    //点刀，玩家转身，动画实现，因为涉及到切场景需要主程序调用
    public void PlayerDaoJiuAnim()
    {
        StartCoroutine(DoPlayerDaoJiu());
    }
    private IEnumerator DoPlayerDaoJiu()
    {
        // For one second the normal player sprite is replaced by the unflipped Player_DaoJiu
        // sprite, and then the two are swapped back.
        _StageA.Player.SetActive(false);
        _StageA.Player_DaoJiu.transform.position = new Vector3(-6.52f, 1.33f, -5);    //重建位置会错位
        _StageA.Player_DaoJiu.GetComponent<SpriteRenderer>().flipX = false;
        _StageA.Player_DaoJiu.SetActive(true);
        yield return new WaitForSeconds(1f);
        _StageA.Player.SetActive(true);
        _StageA.Player_DaoJiu.SetActive(false);
    }

    /********** 辅助方法 ***********/
    public void DelayToExecute(float waitTime, DelayFun callBack = null)
    {
        StartCoroutine(WaitAndExecute(waitTime,callBack));
    }

    IEnumerator WaitAndExecute(float t,DelayFun callBack = null)
    {
        yield return new WaitForSeconds(t);
        // With a null callBack the coroutine only waits.
        if (callBack != null)
        {
            callBack();
        }
    }

    public delegate void DelayFun();

    // 结局
    public void WeiYao(bool kill)
    {
        // Clearing the flag first keeps the bubble loop from showing the bubble again during the
        // ending.
        NvHaiIsThink = false;
        StartCoroutine(WeiYaoResult(kill));
    }

    IEnumerator WeiYaoResult(bool kill)
    {
        // Timeline: sprites hidden and sound at 0s, WeiYao shown at 0.3s and hidden at 1.8s, then
        // the death or survival sprite and LevelFinish, whose result window appears 1.5s later.
        _StageA.Player.SetActive(false);
        _StageA.NvXia.SetActive(false);
        SoundManager.instance.PlaySound("sfx/Sound/L000021/喝水");   
        yield return new WaitForSeconds(0.3f);
        _StageA.WeiYao.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        _StageA.WeiYao.SetActive(false);
        if (kill)
        {
            SoundManager.instance.PlaySound("sfx/Sound/L000021/女侠死亡");
            _StageA.WeiYao_Die.SetActive(true);
            LevelFinish(false, "水国蒹葭夜有霜，月寒山色共苍苍，换我心，为你心，始知相忆深。", 1.5f);
        }
        else
        {
            _StageA.WeiYao_Live.SetActive(true);
            LevelFinish(true, "你救活了女侠，从此你们成了好朋友！", 1.5f);
        }        
    }

    IStage curStage
    {
        get
        {
            // Same rule as the curStageName setter: any name but "StageA" maps to StageB.
            if(_curStageName == "StageA"){
                return _StageA;
            }
            else
            {
                return _StageB;
            }
        }
    }


    public override void LevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        // The base call always gets an empty dialog and a 1.5s delay. The caller's dialog and
        // delay reach only OnLevelFinish, which opens the result window after that delay.
        base.LevelFinish(value, string.Empty, 1.5f);
        StartCoroutine(OnLevelFinish(value, dialog, delay));
    }

    IEnumerator OnLevelFinish(bool value, string dialog = "", float delay = 1.5f)
    {
        yield return new WaitForSeconds(delay);
        ShowResultWindow(value, dialog);
    }
}
