/*
 * Draws two facing status bars, left and right, each with a name, a head picture and two fill bars
 * fed by HpData and NqData. Start applies scale, caches the child components and fills the fixed
 * labels once, so the data objects must be assigned before it runs. After hp or nq values change,
 * call the matching public view-update method to redraw. sizeWidth and sizeHeight report the
 * scaled size for layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSBar : MonoBehaviour
{
    public HpData LHpData;
    public HpData RHpData;
    public NqData LNqData;
    public NqData RNqData;

    Transform m_LBar;
    Image m_LBar_HpBarProgress;
    Image m_LBar_NqBarProgress;
    Text m_LBar_NameLb;
    Text m_LBar_HpNameLb;
    Text m_LBar_HpLb;
    Text m_LBar_NqNameLb;
    Text m_LBar_NqLb;

    Transform m_RBar;
    Image m_RBar_HpBarProgress;
    Image m_RBar_NqBarProgress;
    Text m_RBar_NameLb;
    Text m_RBar_HpNameLb;
    Text m_RBar_HpLb;
    Text m_RBar_NqNameLb;
    Text m_RBar_NqLb;

    /// <summary>
    /// Uniform scale, applied once in Start. Changing it later alters sizeWidth and sizeHeight but
    /// not the drawn scale.
    /// </summary>
    public float scale = 1.0f;

    void Start()
    {
        gameObject.transform.localScale = new Vector3(scale, scale, scale);

        m_LBar = transform.Find("LBar");
        m_RBar = transform.Find("RBar");

        m_LBar_HpBarProgress = m_LBar.Find("HpProgress").GetComponent<Image>();
        m_LBar_NqBarProgress = m_LBar.Find("NqProgress").GetComponent<Image>();
        m_LBar_NameLb = m_LBar.Find("NameLb").GetComponent<Text>();
        m_LBar_HpNameLb = m_LBar.Find("HpNameLb").GetComponent<Text>();
        m_LBar_HpLb = m_LBar.Find("HpLb").GetComponent<Text>();
        m_LBar_NqNameLb = m_LBar.Find("NqNameLb").GetComponent<Text>();
        m_LBar_NqLb = m_LBar.Find("NqLb").GetComponent<Text>();

        m_LBar_NameLb.text = LHpData.name;
        // overrideSprite replaces the displayed sprite without changing the Image's assigned
        // sprite; SetNativeSize then sizes the picture to that sprite.
        m_LBar.Find("HeadPic").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(LHpData.headImagePath);
        m_LBar.Find("HeadPic").GetComponent<Image>().SetNativeSize();
        m_LBar_HpNameLb.text = LHpData.hpName;
        m_LBar_NqNameLb.text = LNqData.nqName;

        m_RBar_HpBarProgress = m_RBar.Find("HpProgress").GetComponent<Image>();
        m_RBar_NqBarProgress = m_RBar.Find("NqProgress").GetComponent<Image>();
        m_RBar_NameLb = m_RBar.Find("NameLb").GetComponent<Text>();
        m_RBar_HpNameLb = m_RBar.Find("HpNameLb").GetComponent<Text>();
        m_RBar_HpLb = m_RBar.Find("HpLb").GetComponent<Text>();
        m_RBar_NqNameLb = m_RBar.Find("NqNameLb").GetComponent<Text>();
        m_RBar_NqLb = m_RBar.Find("NqLb").GetComponent<Text>();

        m_RBar_NameLb.text = RHpData.name;
        m_RBar.Find("HeadPic").GetComponent<Image>().overrideSprite = Resources.Load<Sprite>(RHpData.headImagePath);
        m_RBar.Find("HeadPic").GetComponent<Image>().SetNativeSize();
        m_RBar_HpNameLb.text = RHpData.hpName;
        m_RBar_NqNameLb.text = RNqData.nqName;

        UpdateLBarHpView();
        UpdateRBarHpView();
        UpdateLBarNqView();
        UpdateRBarNqView();
    }

    public void UpdateLBarHpView()
    {
        // Negative hp is clamped to 0 in the data object itself, so neither the bar nor the label
        // shows less than zero.
        if (LHpData.hp <= 0)
        {
            LHpData.hp = 0;
        }
        // The label shows hp then hpMax, so 30 and 120 give "30/120"; fillAmount is their ratio.
        float fillAmount = LHpData.hp / LHpData.hpMax;
        m_LBar_HpBarProgress.fillAmount = fillAmount;
        m_LBar_HpLb.text = LHpData.hp + "/" + LHpData.hpMax;
    }

    public void UpdateRBarHpView()
    {
        if (RHpData.hp <= 0)
        {
            RHpData.hp = 0;
        }
        float fillAmount = RHpData.hp / RHpData.hpMax;
        m_RBar_HpBarProgress.fillAmount = fillAmount;
        m_RBar_HpLb.text = RHpData.hp + "/" + RHpData.hpMax;
    }

    public void UpdateLBarNqView()
    {
        // Unlike hp, nq is not clamped, so its value goes to the bar and the label unchanged.
        float fillAmount = LNqData.nq / LNqData.nqMax;
        m_LBar_NqBarProgress.fillAmount = fillAmount;
        m_LBar_NqLb.text = LNqData.nq + "/" + LNqData.nqMax;
    }

    public void UpdateRBarNqView()
    {
        float fillAmount = RNqData.nq / RNqData.nqMax;
        m_RBar_NqBarProgress.fillAmount = fillAmount;
        m_RBar_NqLb.text = RNqData.nq + "/" + RNqData.nqMax;
    }

    public float sizeWidth
    {
        get
        {
            // Returns sizeDelta times scale; for example, 400 wide at scale 0.5 gives 200.
            // sizeDelta equals the size only when the anchors do not stretch.
            return (gameObject.transform as RectTransform).sizeDelta.x * scale;
        }
    }

    public float sizeHeight
    {
        get
        {
            return (gameObject.transform as RectTransform).sizeDelta.y * scale;
        }
    }

    void Update()
    {
    }
}
