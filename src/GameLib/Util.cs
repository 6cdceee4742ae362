using UnityEngine;

namespace GameLib
{
    public class Util
    {
        /// <summary>
        /// The canvas point, origin at the centre in design pixels, that shows a world point through
        /// the main camera.
        /// </summary>
        public static Vector3 MainCameraObjectWorldToScreenPoint(Vector3 worldPos)
        {
            Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
            return new Vector3((screenPos.x / Screen.width - 0.5f) * DisplayManager.width, (screenPos.y / Screen.height - 0.5f) * DisplayManager.height, 0);
        }
    }
}
