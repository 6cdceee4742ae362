/*
 * Drives the animated title screen. Start finds the child objects, starts the music and tweens,
 * and wires the start and tutorial buttons to startGameEvent and xinShouEvent for an outside
 * listener. Tapping a character sets an animator integer to 1. Update scrolls the mountains and,
 * once a watched animation state has played through, sets that integer back to 0 so the animation
 * can be triggered again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class LoginView : MonoBehaviour
{
    public delegate void StartGameDelegate();
    public delegate void XinShouDelegate();
    public event StartGameDelegate startGameEvent;
    public event XinShouDelegate xinShouEvent;

    Transform m_Mountain_1;
    Transform m_Mountain_2;
    Transform m_Tips;
    Transform m_Xsd;
    Transform m_Player;
    Transform m_SF;
    Transform m_PangZi;

    Animator m_HuaChuanAnimator;
    Animator m_ShiFuAnimator;
    Animator m_PangZiAnimator;

    bool m_IsShiFuCurveMove;
    Button m_XinShouBtn;
    Transform m_Guang;

    Button ClearSaveBtn;

    /// <summary>
    /// Scroll speed of the mountains in units per second, since MountainMove scales it by
    /// Time.deltaTime.
    /// </summary>
    float m_MountainMoveSpeed = 0.5f;
    Button m_StartGameBtn;

    public XinShouWindow xinShouWindow;
    public bool isXinShouCanRecharge;
    // Use this for initialization
    void Start()
    {
        SoundManager.instance.PlayBGM("sfx/Music/bgm1", true);

        m_Xsd = transform.Find("HuaChuan/Ship/XiaoShiDi/XiaoShiDi");
        m_Player = transform.Find("HuaChuan/Ship/Player");
        m_SF = transform.Find("ShiFu");
        m_PangZi = transform.Find("PangZi");

        m_Mountain_1 = transform.Find("Mountain_1");
        m_Mountain_2 = transform.Find("Mountain_2");
        m_Tips = transform.Find("Tips");
        m_Guang = transform.Find("Guang");

        m_XinShouBtn = transform.Find("XinShouBtn").GetComponent<Button>();

        m_StartGameBtn = transform.Find("StartGame").GetComponent<Button>();
        m_StartGameBtn.onClick.AddListener(delegate ()
        {
            startGameEvent();
        });

        ClearSaveBtn = transform.Find("ClearSaveBtn").GetComponent<Button>();
        // Wipes all PlayerPrefs when pressed, but the button starts hidden.
        ClearSaveBtn.onClick.AddListener(delegate ()
        {
            PlayerPrefs.DeleteAll();
        });
        ClearSaveBtn.gameObject.SetActive(false);

        m_HuaChuanAnimator = transform.Find("HuaChuan").GetComponent<Animator>();
        m_ShiFuAnimator = m_SF.GetComponent<Animator>();
        m_PangZiAnimator = m_PangZi.GetComponent<Animator>();

        // The photo and rowing actions share the HuaChuan animator through separate parameters,
        // which Update resets by watching layers 2 and 1.
        m_Xsd.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_HuaChuanAnimator.SetInteger("PaiZhao", 1);
        });

        m_Player.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_HuaChuanAnimator.SetInteger("HuaChuan", 1);
        });

        m_SF.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_ShiFuAnimator.SetInteger("FlyStep", 1);
        });

        m_PangZi.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            m_PangZiAnimator.SetInteger("FlyStep", 1);
        });

        m_XinShouBtn.onClick.AddListener(delegate ()
        {
            xinShouEvent();
        });

        // Fades the start button's image to full alpha over 1.5 s after a 1 s delay, and activates
        // the button only when the tween starts.
        m_StartGameBtn.GetComponent<Image>().DOFade(1, 1.5f).SetDelay(1).OnStart(delegate ()
        {
            m_StartGameBtn.gameObject.SetActive(true);
        });

        // Spins the glow one full turn every 3 s, added to its current rotation; -1 makes it loop
        // forever.
        m_Guang.DOLocalRotate(new Vector3(0, 0, 360), 3, RotateMode.LocalAxisAdd).SetLoops(-1);

        // Reads isXinShouCanRecharge only once at Start, so setting it later needs a call to
        // ShowXinShou.
        ShowXinShou(isXinShouCanRecharge);

        gameObject.transform.Find("VersionLb").GetComponent<Text>().text = "v0.3.5.03";

        SDKManager.instance.ShowVersionView();
    }

    public void OnTrigger(EventTriggerListener.OnTriggerType triggerType, PointerEventData eventData)
    {
        if (triggerType == EventTriggerListener.OnTriggerType.OnPointerClick)
        {
        }
    }


    /// <summary>
    /// Each mountain moves left on its own and jumps to x = 2100 once it reaches -2100, so it
    /// re-enters from the right.
    /// </summary>
    void MountainMove()
    {
        m_Mountain_1.Translate(Vector3.left * Time.deltaTime * m_MountainMoveSpeed);
        if (m_Mountain_1.transform.position.x <= -2100)
        {
            m_Mountain_1.transform.position = new Vector3(2100, m_Mountain_1.transform.position.y, m_Mountain_1.transform.position.z);
        }

        m_Mountain_2.Translate(Vector3.left * Time.deltaTime * m_MountainMoveSpeed);
        if (m_Mountain_2.transform.position.x <= -2100)
        {
            m_Mountain_2.transform.position = new Vector3(2100, m_Mountain_2.transform.position.y, m_Mountain_2.transform.position.z);
        }
    }

    /// <summary>
    /// The tutorial button and the glow always switch on and off together.
    /// </summary>
    public void ShowXinShou(bool value)
    {
        m_XinShouBtn.gameObject.SetActive(value);
        m_Guang.gameObject.SetActive(value);
    }

    // Update is called once per frame
    void Update()
    {
        MountainMove();

        // The layer indices must match the controllers: layers 1 and 2 of HuaChuan, and layer 0 of
        // the other two. The IsName checks use layer-qualified state names.
        AnimatorStateInfo hcInfo1 = m_HuaChuanAnimator.GetCurrentAnimatorStateInfo(1);
        AnimatorStateInfo sfInfo = m_ShiFuAnimator.GetCurrentAnimatorStateInfo(0);
        AnimatorStateInfo hcInfo2 = m_HuaChuanAnimator.GetCurrentAnimatorStateInfo(2);
        AnimatorStateInfo pzInfo = m_PangZiAnimator.GetCurrentAnimatorStateInfo(0);

        // normalizedTime reaches 1 once the state has played through. Resetting the parameter then
        // lets the same tap play it again.
        if (hcInfo1.normalizedTime >= 1 && hcInfo1.IsName("Player.PlayerHuaChuanKuai"))
        {
            m_HuaChuanAnimator.SetInteger("HuaChuan", 0);
        }

        if (sfInfo.normalizedTime >= 1 && sfInfo.IsName("Base.ShiFu_Fly_3"))
        {
            m_ShiFuAnimator.SetInteger("FlyStep", 0);
        }

        if (hcInfo2.normalizedTime >= 1 && hcInfo2.IsName("XiaoShiDi.PaiZhao"))
        {
            m_HuaChuanAnimator.SetInteger("PaiZhao", 0);
        }

        if (pzInfo.normalizedTime >= 1 && pzInfo.IsName("Base.PangZi_Fly_2"))
        {
            m_PangZiAnimator.SetInteger("FlyStep", 0);
        }
    }

}
