/*
 * Wires a button so each click shows a Unity Ads advertisement; Update does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.UI;

public class Test : MonoBehaviour
{
    public Button Unit3dADS;

    private void Start()
    {
        Unit3dADS.onClick.AddListener(delegate { Advertisement.Show(); });
    }

    private void Update()
    {
    }
}
