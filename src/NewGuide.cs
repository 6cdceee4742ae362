/*
 * Drives a guide animation with two follow-up choices. Start finds the Try and ReView buttons, the
 * cover, the arrow and the gold tip, and hides both buttons. ShowBtn reveals all five;
 * StartNewGuideAnim hides them and clears the Animator's ReStart flag. A ReView click sets
 * ReStart, while a Try click is passed out through onBtnClickEvent. Because lookups happen in
 * Start, calling ShowBtn or StartNewGuideAnim before Start has run finds unassigned fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGuide : MonoBehaviour
{

    private Button m_tryBtn;
    private Button m_reViewBtn;
    private GameObject m_Arrow;
    private GameObject m_GoldTip;
    private GameObject m_Cover;
    private Animator m_NewGuideAnimator;
    private AnimatorStateInfo currentGuideStage;

    public delegate void OnBtnClickDelegate(GameObject go);

    public OnBtnClickDelegate onBtnClickEvent;
    public delegate void OnEventHandler(GameObject go);
    public event OnEventHandler onClickHandler;

    // Use this for initialization
    void Start()
    {
        m_tryBtn = transform.Find("TryBtn").GetComponent<Button>();
        m_reViewBtn = transform.Find("ReViewBtn").GetComponent<Button>();
        m_Cover = transform.Find("Cover").gameObject;
        // The arrow and tip are found under the names "Arrow2" and "GoldTip2", which the prefab
        // must use.
        m_Arrow = transform.Find("Arrow2").gameObject;
        m_GoldTip = transform.Find("GoldTip2").gameObject;
        m_NewGuideAnimator = transform.GetComponent<Animator>();
        m_tryBtn.gameObject.SetActive(false);
        m_reViewBtn.gameObject.SetActive(false);

        m_reViewBtn.onClick.AddListener(() => {
            OnClick(m_reViewBtn.gameObject);
        });
        m_tryBtn.onClick.AddListener(() => {
            OnClick(m_tryBtn.gameObject);
        });
    }


    /// <summary>
    /// 显示试用和重新查看按钮
    /// </summary>
    public void ShowBtn()
    {
        m_Arrow.SetActive(true);
        m_GoldTip.SetActive(true);
        m_tryBtn.gameObject.SetActive(true);
        m_reViewBtn.gameObject.SetActive(true);
        m_Cover.SetActive(true);
    }
    /// <summary>
    /// 新手引导
    /// </summary>
    public void StartNewGuideAnim()
    {
        m_tryBtn.gameObject.SetActive(false);
        m_reViewBtn.gameObject.SetActive(false);
        m_Cover.SetActive(false);
        m_Arrow.SetActive(false);
        m_GoldTip.SetActive(false);
        // Clears the flag that a ReView click sets, so the next ReView click moves it from false
        // to true again.
        m_NewGuideAnimator.SetBool("ReStart", false);
    }

    void OnClick(GameObject sender)
    {
        // Dispatches on the clicked object's name, so these cases must match the names used with
        // Find in Start.
        switch (sender.name)
        {
            case "ReViewBtn":
                m_NewGuideAnimator.SetBool("ReStart", true);
                break;
            case "TryBtn":
                onBtnClickEvent(m_tryBtn.gameObject);
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
