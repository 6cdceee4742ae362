/*
 * Connects a BackpackView component to the PureMVC notification bus and to BackpackProxy's item
 * data. The constructor adds the view to the given panel, gives it the proxy's itemsDic and
 * subscribes to its three events. View events become ON_ITEM_DRAG_ENDED and ON_ITEM_REWARD_N
 * notifications, and incoming item and level-state notifications become view calls.
 */
using UnityEngine;
using System.Collections;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using System.Collections.Generic;

public class BackpackViewMediator : Mediator
{
    public const string MEDIATOR_NAME = "BackpackViewMediator";
    public const string ON_ITEM_DRAG_ENDED = "ON_ITEM_DRAG_ENDED";
    public const string ON_ITEM_REWARD_N = "ON_ITEM_REWARD_N";
   
    BackpackProxy backpackProxy;
    /// <summary>
    /// Stored in the Mediator's ViewComponent; the getter returns null if that holds anything other
    /// than a BackpackView.
    /// </summary>
    public BackpackView backpackView
    {
        get { return this.ViewComponent as BackpackView; }
        set { this.ViewComponent = value; }
    }
    public BackpackViewMediator(RectTransform itemPanel) : base(MEDIATOR_NAME)
    {
        // A proxy must already be registered as "BackpackProxy", since its itemsDic is read right
        // after.
        backpackProxy = Facade.RetrieveProxy("BackpackProxy") as BackpackProxy;
        backpackView = itemPanel.gameObject.AddComponent<BackpackView>();
        backpackView.itemsDic = backpackProxy.itemsDic;
        backpackView.onStartEvent += OnStartEvent;
        backpackView.onItemDragEndedEvent += OnItemDragEndedEvent;
        backpackView.onItemRewardEvent += OnItemRewardEvent;
    }
    public void OnStartEvent()
    {
        backpackView.UpdateView();
    }
    public void OnItemDragEndedEvent(List<GameObject> colliderList,GameObject dragTarget)
    {
        // Listeners receive an object[] with the collider list at index 0 and the dragged object
        // at index 1.
        Facade.SendNotification(ON_ITEM_DRAG_ENDED,new object[] { colliderList,dragTarget});
    }
    public void OnItemRewardEvent(ItemVO itemVO)
    {
        // The slot is refreshed before the notification goes out, so listeners see the updated
        // view.
        backpackView.UpdateSlotView(itemVO);
        this.SendNotification(ON_ITEM_REWARD_N, itemVO);
    }
    public override IList<string> ListNotificationInterests()
    {
        var list = new List<string>();
        list.Add("ON_ADD_ITEM_N");
        list.Add("ON_USE_ITEM_N");
        list.Add("ON_NO_USE_ITEM_N");
        list.Add("LEVEL_STATE_CHANGE_N");
        return list;
    }
    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "ON_ADD_ITEM_N":
                backpackView.RewardItem(notification.Body as ItemVO);
                break;
            case "ON_USE_ITEM_N":
                backpackView.OnItemHandle(true);
                backpackView.UpdateSlotView(notification.Body as ItemVO);
                break;
            case "ON_NO_USE_ITEM_N":
                backpackView.OnItemHandle(false);
                break;
            case "LEVEL_STATE_CHANGE_N":
                // Unboxing cast: the body must be a boxed BaseLogic.LevelState, or this throws.
                var levelState = (BaseLogic.LevelState)notification.Body;
                if (levelState == BaseLogic.LevelState.Start)
                {
                    backpackView.allowInteractive = true;
                }else
                {
                    backpackView.allowInteractive = false;
                }
                break;
        }
    }
}
