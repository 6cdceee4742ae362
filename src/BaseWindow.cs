/*
 * Manages modal windows: Open only instantiates a prefab and returns its T component, Init
 * registers the window, parents a new cover and then the window under "Canvas" and calls OnOpen,
 * and Dispose destroys both objects and unregisters the window.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BaseWindow : MonoBehaviour, IWindow
{
    private GameObject m_cover = null;

    public virtual void Init() {
        WindowManager.instance.AddWindow(this);

        GameObject canvas = GameObject.Find("Canvas");

        m_cover = GameManager.instance.Instantiate(Resources.Load<GameObject>("UI/Window/Cover"));
        m_cover.transform.SetParent(canvas.transform);
        m_cover.transform.localPosition = new Vector3(0, 0, 0);
        m_cover.transform.localScale = new Vector3(1, 1, 1);

        // The window is parented after the cover, so it becomes the later sibling and draws above
        // the cover; position and scale are reset because SetParent keeps world values.
        gameObject.transform.SetParent(canvas.transform);
        gameObject.transform.localPosition = new Vector3(0, 0, 0);
        gameObject.transform.localScale = new Vector3(1, 1, 1);

        OnOpen();
    }

    public virtual void OnOpen() { }

    public virtual void OnClose() { }

    public static T Open<T>(string prefabPath) where T : BaseWindow
    {
        return GameManager.instance.Instantiate(Resources.Load<GameObject>(prefabPath)).GetComponent<T>();
    }

    public virtual void Dispose() {
        Destroy(m_cover);
        Destroy(gameObject);
        WindowManager.instance.RemoveWindow(this);
    }
}
