// Stand-in for ShareSDK (namespace cn.sharesdk.unity3d), an own minimal API for the game's
// SDKManager: nothing is shared; the call logs a line and reports the share done.
using System;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public static class ShareSDK
    {
        public static void Share(string text, string url, Action<bool> onResult)
        {
            Debug.Log("ShareSDK share: " + text + " " + url);
            onResult(true);
        }
    }
}
