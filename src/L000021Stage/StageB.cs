/*
 * Builds the second room from the StageB child of the blackboard. Its door hands the switch back
 * to StageA to ChangeStage, and it rejects every dropped item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace L000021Stage
{
    /// <summary>
    /// StageB is the next room; only its door back to StageA reacts.
    /// </summary>
    public class StageB : IStage
    {
        public L000021 l000021;
        public GameObject gameObject;
        public string name = "StageB";

        //背景
        public GameObject Bg;
        //回去的门
        public GameObject Door;

        /// <summary>
        /// Builds the background with the same "Bg_&lt;level id&gt;_StageB" path scheme as StageA,
        /// then the door.
        /// </summary>
        public StageB(GameObject blackBoard)
        {
            this.gameObject = blackBoard.transform.Find("StageB").gameObject;
            this.l000021 = blackBoard.GetComponent<L000021>();

            Bg = this.l000021.CreateTriggerObject(this.name + "/Bg", false, null);
            Sprite[] bg = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + this.l000021.levelData.id + "_" + this.name);
            this.l000021.DrawTiledTexture(bg, Bg.transform, false);

            Door = this.l000021.CreateTriggerObject(this.name + "/Door", true, null);
        }

        public void OnPointerClick(GameObject target)
        {
            if (target == Door)
            {
                this.l000021.ChangeStage(delegate ()
                {
                    // The stage name changes only when ChangeStage invokes the delegate.
                    this.l000021.curStageName = "StageA";
                });
            }
        }

        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
        {
            // Returning false means no drop in this room ever consumes an item.
            return false;
        }
    }
}
