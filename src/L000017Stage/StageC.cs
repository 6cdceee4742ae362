/*
 * Builds the abbot's hall from the StageC child of the blackboard and passes its clicks and item
 * drops to the L000017 logic. The back arrow hands the switch to StageB to ChangeStage, and a drop
 * returns true only when the sutra lands on the abbot.
 */
using System.Collections.Generic;
using UnityEngine;

namespace L000017Stage {
    /// <summary>
    /// StageC is the abbot's hall, where the sutra is handed over.
    /// </summary>
    public class StageC : IStage {
        public L000017 l000017;
        public GameObject gameObject;
        public GameObject BackArrow;

        public GameObject Bg;
        public GameObject LaoFangZhang;

        public string name = "StageC";

        /// <summary>
        /// The background sprites load from a path built from the level id and the stage name,
        /// "Bg_&lt;level id&gt;_StageC", and are tiled under Bg.
        /// </summary>
        public StageC(GameObject blackBoard) {
            this.gameObject = blackBoard.transform.Find("StageC").gameObject;
            this.l000017 = blackBoard.GetComponent<L000017>();
            Bg = l000017.CreateTriggerObject(name + "/Bg", false);
            Sprite[] BgArray = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + l000017.levelData.id + "_" + name);
            l000017.DrawTiledTexture(BgArray, Bg.transform, false);
            BackArrow = l000017.CreateTriggerObject(name + "/BackArrow", true);
            LaoFangZhang = l000017.CreateTriggerObject(name + "/laofangzhang", true);
        }

        public void OnPointerClick(GameObject target) {
            if (target == BackArrow) {
                // The new stage name is set inside the delegate, so the switch happens only when
                // ChangeStage runs it.
                l000017.ChangeStage(delegate () {
                    l000017.curStageName = "StageB";
                });
            }
        }

        /// <summary>
        /// The sutra (B017005) dropped on the abbot ends the level; it is consumed.
        /// </summary>
        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {
            bool result = false;
            // Any other item, or any drop that misses the abbot, returns false, so the item stays
            // in the backpack.
            if (colliderList.Contains(LaoFangZhang) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B017005") {
                l000017.LaoFangZhangGetBook(true);
                result = true;
            }
            return result;
        }
    }
}
