/*
 * Shows a reward popup for one item. Start builds an image object for the item's sprite inside
 * ItemPanel, fills the name and count labels and spins the Guang glow. Any pointer trigger on the
 * window passes the item and that image to onReward and then disposes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using PureMVC.Interfaces;
public class RewardWindow : BaseWindow
{
    public ItemVO itemVO;
    GameObject m_rewardItem;
    public RewardWindowDelegate.onReward onReward;
    void Start()
    {
        Init();
        gameObject.AddComponent<EventTriggerListener>().onTrigger = onTrigger;
        var sprite = Resources.Load<Sprite>(itemVO.itemData.imagePath);
        m_rewardItem = new GameObject(itemVO.entityId);
        m_rewardItem.AddComponent<Image>().sprite = sprite;
        m_rewardItem.GetComponent<Image>().SetNativeSize();
        m_rewardItem.GetComponent<Image>().raycastTarget = false;
        m_rewardItem.transform.SetParent(gameObject.transform.Find("ItemPanel").transform);
        m_rewardItem.transform.localPosition = Vector3.zero;
        // Scale from Component.Util.AdapterSize with 128 as the target size, applied evenly on all
        // three axes.
        var scale = Component.Util.AdapterSize(m_rewardItem.transform as RectTransform,128);
        m_rewardItem.transform.localScale = new Vector3(scale, scale, scale);
        gameObject.transform.Find("NameLb").GetComponent<Text>().text = "获得<color=#ffa500ff>"+itemVO.itemData.name+"</color>";
        // Loops forever (-1), and SetUpdate(true) keeps the spin going while Time.timeScale is 0.
        gameObject.transform.Find("Guang").DOLocalRotate(new Vector3(0, 0, 360), 3, RotateMode.FastBeyond360).SetLoops(-1).SetUpdate(true);
        gameObject.transform.Find("NumLb").GetComponent<Text>().text = "x" + itemVO.num;
        // A count of 1 hides the x1 label.
        if (itemVO.num == 1)
        {
            gameObject.transform.Find("NumLb").gameObject.SetActive(false);
        }
        
    }
    void onTrigger(EventTriggerListener.OnTriggerType triggerType, PointerEventData eventData)
    {
        // Turning off raycasts stops further triggers while the window closes.
        gameObject.GetComponent<Image>().raycastTarget = false;
        if (onReward!=null)
        {
            onReward(itemVO,m_rewardItem);
        }
        // The image has been handed to onReward, if set; clearing the field drops this window's
        // reference before Dispose.
        m_rewardItem = null;
        Dispose();
    }
}
public class RewardWindowDelegate
{
    public delegate void onReward(ItemVO itemVO,GameObject rewardItem);
}
