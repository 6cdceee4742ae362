using UnityEngine;

/// <summary>
/// Creates every prefab copy of the game; onReSizeEvent tells the UI bars to lay themselves out again.
/// </summary>
public class GameManager
{
    public static GameManager instance;
    public delegate void OnReSizeDelegate();
    public event OnReSizeDelegate onReSizeEvent;

    public GameObject Instantiate(GameObject original)
    {
        return Object.Instantiate(original);
    }

    public GameObject Instantiate(GameObject original, Transform parent)
    {
        return Object.Instantiate(original, parent);
    }

    public GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
    {
        return Object.Instantiate(original, parent, worldPositionStays);
    }

    public void ReSize()
    {
        if (onReSizeEvent != null)
        {
            onReSizeEvent();
        }
    }
}
