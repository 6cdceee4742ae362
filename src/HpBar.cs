/*
 * Shows one HpData record on a scaled panel. Start finds four named children (a fill Image and
 * three Text labels), writes the two name labels once and calls UpdateView. UpdateView is the
 * method to call again whenever hp or hpMax changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class HpBar : MonoBehaviour
{
    public HpData hpData;
    Image m_HpBarProgress;
    Text m_NameLb;
    Text m_HpNameLb;
    Text m_HpLb;
    public float scale = 1f;
    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        gameObject.transform.localScale = new Vector3(scale, scale, scale);
        m_HpBarProgress = gameObject.transform.Find("HpBarProgress").GetComponent<Image>();
        m_NameLb = gameObject.transform.Find("NameLb").GetComponent<Text>();
        m_HpNameLb = gameObject.transform.Find("HpNameLb").GetComponent<Text>();
        m_HpLb = gameObject.transform.Find("HpLb").GetComponent<Text>();

        m_NameLb.text = hpData.name;
        m_HpNameLb.text = hpData.hpName;

        UpdateView();
    }

    public void UpdateView()
    {
        // The division is in floats, so hp 30 with hpMax 120 fills a quarter of the image and the
        // label reads 30/120.
        m_HpBarProgress.fillAmount = hpData.hp / hpData.hpMax;
        m_HpLb.text = hpData.hp + "/" + hpData.hpMax;
    }
    public float sizeWidth
    {
        get
        {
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
}
