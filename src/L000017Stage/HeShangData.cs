using UnityEngine;

namespace L000017Stage {
    /// <summary>
    /// The clues one StageB monk shows: footprint, inner robe colour, whether he is the thief,
    /// whether he wears the pendant, and his shadow.
    /// </summary>
    public class HeShangData {
        public int JiaoYinIndex;
        public Color NeiYiColor;
        public bool IsBad;
        public bool IsHaveXiangLian;
        public int HeiYingIndex;

        public HeShangData(int jiaoYinIndex, Color neiYiColor, bool isBad, bool isHaveXiangLian, int heiYingIndex) {
            JiaoYinIndex = jiaoYinIndex;
            NeiYiColor = neiYiColor;
            IsBad = isBad;
            IsHaveXiangLian = isHaveXiangLian;
            HeiYingIndex = heiYingIndex;
        }
    }
}
