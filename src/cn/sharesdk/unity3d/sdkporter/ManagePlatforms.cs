/*
 * A Unity MonoBehaviour component whose Start method has an empty body, so it runs no code on
 * startup.
 */
using UnityEngine;
using cn.sharesdk.unity3d;
using UnityEngine.UI;
using LitJson;

namespace cn.sharesdk.unity3d.sdkporter
{
	public class ManagePlatforms : MonoBehaviour {

		// Use this for initialization
		void Start () {
		}
	}
}
