/*
 * Adds an optional child "CloseBtn" and DOTween scale animations to BaseWindow. A close runs
 * OnClose, which with useTween shrinks the window before calling DisposeWithEvent, so subscribers
 * to onCloseBtnClickEvent hear about every close that takes that path.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NormalWindow : BaseWindow
{
    private Button m_closeBtn;
    public bool useTween = true;
    public delegate void OnCloseBtnClickDelegate();
    public event OnCloseBtnClickDelegate onCloseBtnClickEvent;

    public override void Init() {
        base.Init();
        if (gameObject.transform.Find("CloseBtn"))
        {
            m_closeBtn = gameObject.transform.Find("CloseBtn").GetComponent<Button>();
            m_closeBtn.onClick.AddListener(OnCloseBtnHandler);
        } 
    }

    public override void OnOpen() {
        if (useTween)
        {
            gameObject.transform.localScale = new Vector3(0, 0, 0);
            // Pops the window from zero to full size in 0.3 s; SetUpdate(true) runs the tween on
            // unscaled time, so it still plays when Time.timeScale is 0.
            gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        } 
    }

    public override void OnClose() {
        if (useTween)
        {
            gameObject.transform.DOScale(new Vector3(0, 0, 0), 0.3f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(()=> {
                DisposeWithEvent();
            });
        }
        else
        {
            DisposeWithEvent();
        }
    }

    public void DisposeWithEvent()
    {
        // The event fires before Dispose, so its handlers run while the window and its cover still
        // exist.
        if (onCloseBtnClickEvent != null)
        {
            onCloseBtnClickEvent();
        }
        Dispose();
    }

    private void OnCloseBtnHandler()
    {
        OnClose();
    }
}
