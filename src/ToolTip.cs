/*
 * Hosts tooltip bubbles as a lazily created singleton placed under the canvas, keeping one
 * ToolTipUnit per tip id. The ShowToolTip overloads reduce a sprite or a BoxCollider2D to an
 * anchor point at its top-right corner. The first call for an id instantiates a hidden unit and
 * registers it. Every call, new or repeated, then starts a coroutine that shows the unit after a
 * delay and destroys it after a stay time. RemoveAllTipsByLevel destroys the host, and with it all
 * units, so the next Instance access builds a fresh host.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToolTip : MonoBehaviour
{
    public static float MaxWidth = 300f;
    public static float Padding = 30f;
    private static ToolTip m_Instance;
    protected static GameObject m_ToolTipGo;
    public Dictionary<string, ToolTipUnit> AllToolTips = new Dictionary<string, ToolTipUnit>();
    public static ToolTip Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed host as null, so access after
            // RemoveAllTipsByLevel rebuilds it.
            if (m_Instance == null)
            {
                m_ToolTipGo = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/ToolTip"),
            DisplayManager.canvas.transform, true);


                // The prefab's own ToolTip component is reused if present; otherwise one is added.
                if ((m_ToolTipGo.GetComponent<ToolTip>()) != null)
                {
                    m_Instance= m_ToolTipGo.GetComponent<ToolTip>();
                }
                else
                {
                    m_Instance = m_ToolTipGo.AddComponent<ToolTip>();
                }
            }
            return m_Instance;
        }
    }

    private Coroutine toolTipCoroutine;


    void Awake()
    {
    }

    public void ShowToolTip(string tipsid, UITPTYPE tpType, GameObject targetGo, string content = "", float delayShowTime = 0, float stayTime = 0)
    {
        if (targetGo.GetComponent<SpriteRenderer>() != null)
        {
            // The anchor is the target position plus half the sprite bounds, e.g. position (2, 1)
            // with a 1 × 0.5 sprite gives (2.5, 1.25).
            Vector3 pos = new Vector3(targetGo.transform.position.x + targetGo.GetComponent<SpriteRenderer>().sprite.bounds.size.x / 2,
                                      targetGo.transform.position.y + targetGo.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2,
                                      targetGo.transform.position.z);
            // Passing targetGo lets the unit re-track this object every frame in its Update.
            ShowToolTip(tipsid, tpType, content, pos, delayShowTime, stayTime, targetGo);
        }
        else if (targetGo.GetComponent<SpriteRenderer>() == null && targetGo.GetComponent<BoxCollider2D>() != null)
        {
            BoxCollider2D BoxColl2D = targetGo.GetComponent<BoxCollider2D>();
            Vector3 pos = new Vector3(BoxColl2D.transform.position.x + BoxColl2D.size.x / 2,
                                      BoxColl2D.transform.position.y + BoxColl2D.size.y / 2,
                                      BoxColl2D.transform.position.z);
            // Only the collider is passed on, not targetGo, so this tip stays at the computed
            // point instead of following.
            ShowToolTip(tipsid, tpType, content, pos, delayShowTime, stayTime, null, BoxColl2D);
        }
    }

    public void ShowToolTip(string tipsid, UITPTYPE tpType, BoxCollider2D targetBoxCollider, string content = "", float delayShowTime = 0, float stayTime = 0)
    {
        Vector3 pos = new Vector3(targetBoxCollider.transform.position.x + targetBoxCollider.size.x / 2,
                                 targetBoxCollider.transform.position.y + targetBoxCollider.size.y / 2,
                                 targetBoxCollider.transform.position.z);
        ShowToolTip(tipsid, tpType, content, pos, delayShowTime, stayTime, null, null);
    }

    public void ShowToolTip(string tipsid, UITPTYPE tpType, string content, Vector3 setPos, float delayShowTime, float stayTime, GameObject targetGo = null, BoxCollider2D targetBoxCollider = null)
    {
        // Ids are the dictionary keys, so a repeated id reuses the existing unit and its original
        // text and position; only the timing arguments of the new call apply.
        if (AllToolTips.ContainsKey(tipsid) == false)
        {
            ToolTipUnit tipUnit = null;
            GameObject unitGo = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Level/ToolTipUnit"), transform, true);
            unitGo.SetActive(false);
            tipUnit = unitGo.GetComponent<ToolTipUnit>();
            tipUnit.CreateToolTip(tipsid, tpType, content, setPos, targetGo);
            AllToolTips.Add(tipsid, tipUnit);
            DisposeToolTip(tipsid, delayShowTime, stayTime);
        }
        else
        {
            DisposeToolTip(tipsid, delayShowTime, stayTime);
        }
    }

    public void DisposeToolTip(string tipsid, float delayShowTime, float stayTime)
    {
        // Only the most recently started coroutine is kept in this field; earlier ones keep
        // running.
        toolTipCoroutine = StartCoroutine(DoDisposeToolTip(tipsid, delayShowTime, stayTime));
    }

    IEnumerator DoDisposeToolTip(string tipsid, float delayShowTime, float stayTime)
    {
        yield return new WaitForSeconds(delayShowTime);
        // Re-checks the id after the delay, because DisposeOneUnit may have removed it in the
        // meantime.
        if (AllToolTips.ContainsKey(tipsid) == true)
        {
            AllToolTips[tipsid].gameObject.SetActive(true);
            yield return new WaitForSeconds(stayTime);
            // With stayTime 0 the unit is shown and then removed as soon as the zero-length wait
            // ends.
            DisposeOneUnit(tipsid);
        }
    }

    public void DisposeOneUnit(string tipsid)
    {
        // Unknown ids are ignored. The entry is removed right after destruction so the dictionary
        // never keeps a destroyed unit.
        if (AllToolTips.ContainsKey(tipsid))
        {
            AllToolTips[tipsid].gameObject.SetActive(false);
            DestroyImmediate(AllToolTips[tipsid].gameObject);
            AllToolTips.Remove(tipsid);
        }
    }

    public void RemoveAllTipsByLevel()
    {
        GameObject.Destroy(gameObject);        
    }
}
