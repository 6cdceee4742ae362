using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PureMVC.Patterns;

/// <summary>
/// Base of every level's logic component, on the level's prefab: its trigger objects, items,
/// ending and result window.
/// </summary>
public class BaseLogic : MonoBehaviour
{
    /// <summary>
    /// The levels name the in-play state in five ways; all of them are 0. progress ends play.
    /// </summary>
    public enum LevelState
    {
        Start = 0,
        INGAME = 0,
        waiting = 0,
        RUNNING = 0,
        STATE_NORMAL = 0,
        progress = 1
    }

    public static class LEVEL_STATE
    {
        public const LevelState INIT = LevelState.Start;
    }

    const string REWARD_PB_PATH = "UI/Level/Window/Reward/RewardWindow";

    public LevelData levelData;
    protected LevelState levelState = LevelState.Start;
    protected internal MainUI m_mainUI;
    protected string resPath;

    Dictionary<GameObject, ItemVO> m_itemDic = new Dictionary<GameObject, ItemVO>();
    int m_gold;

    protected MainUI mainUI
    {
        get { return m_mainUI; }
    }

    /// <summary>
    /// Called first in each level's Start; levelData and m_mainUI are set by then.
    /// </summary>
    protected void Init()
    {
        resPath = "Level/" + levelData.id + "/";
        Facade.Instance.SendNotification("LEVEL_STATE_CHANGE_N", levelState);
    }

    /// <summary>
    /// Makes the child at name clickable; with isDrag it is also a "Collision" trigger that items are
    /// dropped on, and with an item a click gives that item once.
    /// </summary>
    public GameObject CreateTriggerObject(string name, bool isDrag = true, ItemVO item = null)
    {
        GameObject go = transform.Find(name).gameObject;
        go.AddComponent<EventTriggerListener>().onTrigger = OnTrigger;
        if (isDrag)
        {
            go.tag = "Collision";
            go.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        if (item != null)
        {
            m_itemDic[go] = item;
        }
        return go;
    }

    protected void OnTrigger(EventTriggerListener.OnTriggerType triggerType, PointerEventData eventData)
    {
        if (triggerType == EventTriggerListener.OnTriggerType.OnPointerClick)
        {
            OnPointerClick(eventData.pointerEnter);
        }
    }

    protected virtual void OnPointerClick(GameObject target)
    {
        if (m_itemDic.ContainsKey(target))
        {
            ItemVO itemVO = m_itemDic[target];
            m_itemDic.Remove(target);
            OnItemClickCallback(itemVO, target);
        }
    }

    /// <summary>
    /// Lays the sprites side by side under parent, left to right, or top to bottom when horizontal
    /// is false, centred on it.
    /// </summary>
    public void DrawTiledTexture(Sprite[] sprites, Transform parent, bool horizontal = true)
    {
        float total = 0;
        foreach (Sprite sprite in sprites)
        {
            total += horizontal ? sprite.bounds.size.x : sprite.bounds.size.y;
        }
        float offset = -total / 2;
        foreach (Sprite sprite in sprites)
        {
            GameObject tile = new GameObject(sprite.name);
            tile.AddComponent<SpriteRenderer>().sprite = sprite;
            tile.transform.SetParent(parent, false);
            float size = horizontal ? sprite.bounds.size.x : sprite.bounds.size.y;
            tile.transform.localPosition = horizontal ? new Vector3(offset + size / 2, 0, 0) : new Vector3(0, -offset - size / 2, 0);
            offset += size;
        }
    }

    /// <summary>
    /// Answers whether the dropped item was used; the base level uses none.
    /// </summary>
    public virtual bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
    {
        return false;
    }

    /// <summary>
    /// Destroys the picked-up target and shows the item in the RewardWindow; a click there puts it
    /// in the backpack.
    /// </summary>
    public void OnItemClickCallback(ItemVO itemVO, GameObject target = null)
    {
        if (target != null)
        {
            Destroy(target);
        }
        RewardWindow rewardWindow = BaseWindow.Open<RewardWindow>(REWARD_PB_PATH);
        rewardWindow.itemVO = itemVO;
        rewardWindow.onReward = (rewardVO, rewardItem) =>
        {
            Destroy(rewardItem);
            AddItemToBackpack(rewardVO);
        };
    }

    /// <summary>
    /// Puts the item in the backpack and shows it in its slot.
    /// </summary>
    protected void AddItemToBackpack(ItemVO itemVO)
    {
        BackpackProxy backpackProxy = Facade.Instance.RetrieveProxy(BackpackProxy.P_NAME) as BackpackProxy;
        backpackProxy.AddItem(itemVO);
        Facade.Instance.SendNotification("ON_ADD_ITEM_N", itemVO);
    }

    /// <summary>
    /// Called once the rewarded item is in the backpack.
    /// </summary>
    public virtual void OnItemReward(ItemVO itemVO)
    {
    }

    /// <summary>
    /// Ends play and reports the result; the level itself shows the result window later.
    /// </summary>
    public virtual void LevelFinish(bool value, string content = "", float delay = 1.5f)
    {
        levelState = LevelState.progress;
        Facade.Instance.SendNotification("LEVEL_STATE_CHANGE_N", levelState);
        ChapterProxy chapterProxy = Facade.Instance.RetrieveProxy(ChapterProxy.P_NAME) as ChapterProxy;
        m_gold = chapterProxy.LevelResult(chapterProxy.levelVODic[levelData.id], value)[0];
    }

    protected void ShowResultWindow(bool value, string content)
    {
        Facade.Instance.SendNotification(LevelViewMediator.SHOW_RESULT_WINDOW_N, new object[] { value, content, m_gold });
    }

    /// <summary>
    /// Shows or hides the text line in the bottom bar.
    /// </summary>
    protected void ShowDialog(bool value, string content)
    {
        Transform dialog = m_mainUI.bottomBar.Find("Dialog");
        dialog.gameObject.SetActive(value);
        dialog.Find("ContentLb").GetComponent<Text>().text = content;
    }

    /// <summary>
    /// Fades the screen out, runs callback, and fades back in.
    /// </summary>
    public void ChangeStage(TweenCallback callback)
    {
        CanvasGroup cover = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/StageCover"), DisplayManager.canvas.transform).GetComponent<CanvasGroup>();
        cover.alpha = 0;
        cover.DOFade(1, 0.3f).OnComplete(() =>
        {
            callback();
            cover.DOFade(0, 0.3f).OnComplete(() => { Destroy(cover.gameObject); });
        });
    }

    protected void CameraShake()
    {
        StartCoroutine(DoCameraShake());
    }

    IEnumerator DoCameraShake()
    {
        Transform cameraTransform = Camera.main.transform;
        Vector3 origin = cameraTransform.position;
        for (int i = 0; i < 10; i++)
        {
            cameraTransform.position = origin + new Vector3(i % 2 == 0 ? 0.1f : -0.1f, i % 4 < 2 ? 0.1f : -0.1f, 0);
            yield return null;
        }
        cameraTransform.position = origin;
    }
}
