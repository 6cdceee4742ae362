/*
 * Boots the game in Awake. It keeps this object across scene loads and starts DOTween. It sets a
 * 2000 by 1200 display configuration before calling DisplayManager's Init. Then it registers
 * InitCommand and sends its notification.
 */
using DG.Tweening;
using System;
using UnityEngine;
using PureMVC.Patterns;

public class Main : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log("GameStart!");
        Screen.fullScreen = false;
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        DOTween.Init(null, null, null);
        DisplayManager.CONFIG_SCREEN_WIDTH = 2000;
        DisplayManager.CONFIG_SCREEN_HEIGHT = 1200;
        DisplayManager.GetInstance().Init();
        Facade.Instance.RegisterCommand("ENTER_INIT_VIEW_N", typeof(InitCommand));
        Facade.Instance.SendNotification("ENTER_INIT_VIEW_N");

    }
}
