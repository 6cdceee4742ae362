/*
 * Windows implement OnOpen, a single hook with no arguments or result.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public interface IWindow
{
    void OnOpen();
}
