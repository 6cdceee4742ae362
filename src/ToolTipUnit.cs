/*
 * Renders one speech or thought bubble. CreateToolTip stores the id, text, type and optional
 * target. It sizes the background to the text, with width capped at MaxWidth plus Padding on each
 * side, then places the bubble. Placement maps the world anchor to a screen point and chooses a
 * left or right and a top or bottom side against half the display size. It records that choice in
 * H and V, which SetAnchorPosition uses to pick one of four arrow sprites and pin the arrow to the
 * matching corner. When a target object was given, Update recomputes the anchor every frame so the
 * bubble follows it.
 */
using UnityEngine;
using UnityEngine.UI;
using GameLib;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ToolTipUnit : MonoBehaviour
{
    public static float MaxWidth = 300f;
    public static float Padding = 30f;
    public RectTransform Rect;
    public Text UIToolTipText;
    public Transform UIArrow;
    public string ToolTipId;
    private GameObject m_TargetGo;
    public Sprite[] TalkArrow, ThinkArrow;
    /// <summary>
    /// The world-space point the bubble points at; ToolTipPosition converts it each time it is
    /// read.
    /// </summary>
    Vector3 DisplayPos;
    /// <summary>
    /// Set in CreateToolTip; until then UpdatePosAndArrow does nothing.
    /// </summary>
    bool m_Show = false;
    UITPPlaceH H;
    UITPPlaceV V;
    UITPTYPE T;
    /// <summary>
    /// The bubble is shifted 80 horizontally and 25 vertically away from the anchor point.
    /// </summary>
    Vector3 m_OffSet = new Vector3(80f, 25f, 0);

    void Awake()
    {
        // Insets the text by Padding right and Padding down, which matches the Padding * 2 added
        // to the background size.
        UIToolTipText.rectTransform.anchoredPosition = new Vector2(Padding, -Padding);
    }

    public void CreateToolTip(string tipsid, UITPTYPE tpType, string CacheText, Vector3 pos, GameObject targetGo = null)
    {
        ToolTipId = tipsid;
        UIToolTipText.text = CacheText;
        T = tpType;
        if (targetGo != null) m_TargetGo = targetGo;
        // Width is fixed first, because the height pass reads preferredHeight after the text's
        // width has been settled.
        ResizeBackgroundImageWidthToText();
        ResizeBackgroundImageHeightToText();
        DisplayPos = pos;
        m_Show = true;
        UpdatePosAndArrow();
    }

    /// <summary>
    /// 如果没有达到最大长度，则刷新提示栏长度
    /// </summary>
    public void ResizeBackgroundImageWidthToText()
    {
        // Refreshes the layout input so preferredWidth reflects the text just assigned.
        UIToolTipText.CalculateLayoutInputHorizontal();
        float textWidth = UIToolTipText.preferredWidth;
        // Example: a preferred width of 420 is capped to 300, making the background 300 + 60 = 360
        // wide.
        if (textWidth > MaxWidth)
        {
            textWidth = MaxWidth;
        }
        UIToolTipText.rectTransform.sizeDelta = new Vector2(textWidth, UIToolTipText.rectTransform.sizeDelta.y);
        Rect.GetComponent<RectTransform>().sizeDelta = new Vector2(UIToolTipText.rectTransform.sizeDelta.x + Padding * 2, UIToolTipText.rectTransform.sizeDelta.y + Padding * 2);
    }
    /// <summary>
    /// 如果没有达到最大长度，则刷新提示栏高宽
    /// </summary>
    public void ResizeBackgroundImageHeightToText()
    {
        // Example: a preferred height of 80 makes the background 140 high at the 360 width above.
        float textHeight = UIToolTipText.preferredHeight;
        UIToolTipText.rectTransform.sizeDelta = new Vector2(UIToolTipText.rectTransform.sizeDelta.x, textHeight);
        Rect.GetComponent<RectTransform>().sizeDelta = new Vector2(UIToolTipText.rectTransform.sizeDelta.x + Padding * 2, UIToolTipText.rectTransform.sizeDelta.y + Padding * 2);
    }

    /// <summary>
    /// 更新准确位置和角标
    /// </summary>
    public void UpdatePosAndArrow()
    {
        if (!m_Show) return;
        gameObject.transform.localPosition = ToolTipPosition;
        SetAnchorPosition();
    }

    Vector2 ToolTipPosition
    {
        get
        {
            // The resulting point is assigned as localPosition and compared with half the display
            // width, so it is treated as a centre-origin coordinate.
            Vector3 pos = Util.MainCameraObjectWorldToScreenPoint(DisplayPos);
            // Example with width 1080, so half is 540: x 100 and a 360-wide bubble gives 460 ≤
            // 540, so LEFT, and x becomes 100 − 80 + 180 = 200.
            if (pos.x + Rect.sizeDelta.x <= DisplayManager.width / 2)
            {
                pos.x -= m_OffSet.x;
                pos.x += Rect.sizeDelta.x / 2;
                H = UITPPlaceH.LEFT;
            }
            else
            {
                pos.x += m_OffSet.x;
                pos.x -= Rect.sizeDelta.x / 2;
                H = UITPPlaceH.RIGHT;
            }
            // The top 100 units are kept clear. With height 1920 the threshold is 910, and a
            // bubble that would cross it is placed below the point (TOP); otherwise its centre is
            // raised by half its height (BOTTON).
            if (pos.y + Rect.sizeDelta.y > (DisplayManager.height - 100) / 2)
            {
                pos.y -= m_OffSet.y;
                pos.y -= Rect.sizeDelta.y / 2;

                V = UITPPlaceV.TOP;
            }
            else
            {
                pos.y -= m_OffSet.y;
                pos.y += Rect.sizeDelta.y / 2;
                V = UITPPlaceV.BOTTON;
            }
            return pos;
        }
    }

    /// <summary>
    /// H and V are always set by ToolTipPosition just before this call, so exactly one branch runs.
    /// Pivot and both anchors move to the same corner, so anchoredPosition offsets the arrow from
    /// that corner.
    /// </summary>
    void SetAnchorPosition()
    {
        //左上角位置    
        if (V == UITPPlaceV.TOP && H == UITPPlaceH.LEFT)
        {
            // Arrow sprites are indexed 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right, so
            // each array needs four entries in that order.
            UIArrow.GetComponent<Image>().overrideSprite = GetArrowSprite[0];
            UIArrow.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            UIArrow.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            UIArrow.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            UIArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(70, 16);
        }
        //右上角位置
        else if (V == UITPPlaceV.TOP && H == UITPPlaceH.RIGHT)
        {
            UIArrow.GetComponent<Image>().overrideSprite = GetArrowSprite[1];
            UIArrow.GetComponent<RectTransform>().pivot = new Vector2(1, 1);
            UIArrow.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
            UIArrow.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);
            UIArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, 16);
        }
        //左下角位置
        else if (V == UITPPlaceV.BOTTON && H == UITPPlaceH.LEFT)
        {
            UIArrow.GetComponent<Image>().overrideSprite = GetArrowSprite[2];
            UIArrow.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
            UIArrow.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            UIArrow.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            UIArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(50, -5);
        }
        //右下角位置
        else if (V == UITPPlaceV.BOTTON && H == UITPPlaceH.RIGHT)
        {
            UIArrow.GetComponent<Image>().overrideSprite = GetArrowSprite[3];
            UIArrow.GetComponent<RectTransform>().pivot = new Vector2(1, 0);
            UIArrow.GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
            UIArrow.GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
            UIArrow.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50, -5);
        }
    }

    /// <summary>
    /// 确定角标方向
    /// </summary>
    Sprite[] GetArrowSprite
    {
        get
        {
            // TALK selects TalkArrow and THINK selects ThinkArrow; any other type yields null.
            Sprite[] spriteImage = null;
            if (T == UITPTYPE.TALK) spriteImage = TalkArrow;
            if (T == UITPTYPE.THINK) spriteImage = ThinkArrow;
            return spriteImage;
        }
    }

    void Update()
    {
        // A destroyed target compares equal to null, so the bubble then stops moving and keeps its
        // last position.
        if (m_TargetGo != null)
        {
            if (m_TargetGo.GetComponent<SpriteRenderer>() != null)
            {
                // Uses the same top-right corner rule as ToolTip.ShowToolTip, so the bubble keeps
                // pointing at the same corner as the target moves.
                DisplayPos = new Vector3(m_TargetGo.transform.position.x + m_TargetGo.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2,
                                       m_TargetGo.transform.position.y + m_TargetGo.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2,
                                       m_TargetGo.transform.position.z);
            }
            else if (m_TargetGo.GetComponent<BoxCollider2D>() != null && m_TargetGo.GetComponent<SpriteRenderer>() == null)
            {
                BoxCollider2D BoxColl2D = m_TargetGo.GetComponent<BoxCollider2D>();
                DisplayPos = new Vector3(BoxColl2D.transform.position.x + BoxColl2D.size.x / 2,
                                          BoxColl2D.transform.position.y + BoxColl2D.size.y / 2,
                                          BoxColl2D.transform.position.z);
            }

            UpdatePosAndArrow();
        }
    }


}
