/*
 * Static UI helper that works out the scale factor that fits a rect's longer side to a target
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Component {
    public class Util
    {
        /// <summary>
        /// Divides by the longer side: a sizeDelta of (200, 100) with size 50 gives 0.25, and a
        /// zero longer side yields infinity or NaN.
        /// </summary>
        public static float AdapterSize(RectTransform ts, float size) {
            Vector2 WH = ts.sizeDelta;
            float ScaleSize = 1f;
            if (WH.x >= WH.y)
            {
                ScaleSize = size / WH.x;
            }
            else
            {
                ScaleSize = size / WH.y;
            }
            return ScaleSize;
        }

        public static void CreateItemSprite(ItemVO itemVO) {
            
        }
    }
}
