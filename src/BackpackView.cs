using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// The item panel of MainUI: one slot per item held, named by item id. Dragging a slot makes a
/// UIDragItem copy that follows the pointer; where it ends goes out through onItemDragEndedEvent,
/// and OnItemHandle answers whether the item was used.
/// </summary>
public class BackpackView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    const float SLOT_HEIGHT = 130f;

    public Dictionary<string, ItemVO> itemsDic;
    public bool allowInteractive;

    public delegate void OnStartDelegate();
    public event OnStartDelegate onStartEvent;
    public delegate void OnItemDragEndedDelegate(List<GameObject> colliderList, GameObject dragTarget);
    public event OnItemDragEndedDelegate onItemDragEndedEvent;
    public delegate void OnItemRewardDelegate(ItemVO itemVO);
    public event OnItemRewardDelegate onItemRewardEvent;

    Dictionary<string, GameObject> m_slotDic = new Dictionary<string, GameObject>();
    UIDragItem m_dragItem;

    void Start()
    {
        onStartEvent();
    }

    public void UpdateView()
    {
        foreach (ItemVO itemVO in itemsDic.Values)
        {
            UpdateSlotView(itemVO);
        }
    }

    /// <summary>
    /// Makes, refreshes or removes the item's slot, as the backpack now holds it.
    /// </summary>
    public void UpdateSlotView(ItemVO itemVO)
    {
        GameObject slot;
        m_slotDic.TryGetValue(itemVO.itemId, out slot);
        if (!itemsDic.ContainsKey(itemVO.itemId))
        {
            if (slot != null)
            {
                Destroy(slot);
                m_slotDic.Remove(itemVO.itemId);
            }
        }
        else
        {
            if (slot == null)
            {
                slot = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/MainUI/ItemSlot"), transform);
                slot.name = itemVO.itemId;
                slot.GetComponent<Image>().sprite = Resources.Load<Sprite>(itemVO.itemData.imagePath);
                m_slotDic[itemVO.itemId] = slot;
            }
            slot.transform.Find("NumLb").GetComponent<Text>().text = itemsDic[itemVO.itemId].num + string.Empty;
        }
        int i = 0;
        foreach (GameObject go in m_slotDic.Values)
        {
            go.transform.localPosition = new Vector3(0, -SLOT_HEIGHT * i++, 0);
        }
    }

    /// <summary>
    /// An item handed to the player goes into its slot.
    /// </summary>
    public void RewardItem(ItemVO itemVO)
    {
        onItemRewardEvent(itemVO);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Transform slot = eventData.pointerEnter.transform;
        while (slot != null && slot.parent != transform)
        {
            slot = slot.parent;
        }
        if (slot == null || !allowInteractive || m_dragItem != null)
        {
            return;
        }
        ItemVO itemVO = itemsDic[slot.name];
        GameObject go = new GameObject(itemVO.entityId);
        go.transform.position = slot.position;
        Image image = go.AddComponent<Image>();
        image.sprite = Resources.Load<Sprite>(itemVO.itemData.imagePath);
        image.SetNativeSize();
        BoxCollider2D boxCollider = go.AddComponent<BoxCollider2D>();
        boxCollider.isTrigger = true;
        boxCollider.size = image.rectTransform.sizeDelta;
        m_dragItem = go.AddComponent<UIDragItem>();
        m_dragItem.itemVO = itemVO;
        m_dragItem.originGameObject = slot.gameObject;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (m_dragItem != null)
        {
            m_dragItem.transform.position = Camera.main.ScreenToWorldPoint(eventData.position);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_dragItem != null)
        {
            onItemDragEndedEvent(m_dragItem.colliderList, m_dragItem.gameObject);
        }
    }

    /// <summary>
    /// A used item's copy goes away; an unused one flies back to its slot first.
    /// </summary>
    public void OnItemHandle(bool isUse)
    {
        GameObject go = m_dragItem.gameObject;
        Transform origin = m_dragItem.originGameObject.transform;
        m_dragItem = null;
        if (isUse)
        {
            Destroy(go);
        }
        else
        {
            go.transform.DOMove(origin.position, 0.3f).OnComplete(() => { Destroy(go); });
        }
    }
}
