/*
 * Builds and runs one scene of a multi-stage level. The constructor finds this stage's child under
 * the shared object and takes its L000013 component. Through that component it creates the stage's
 * background, door, LaoBan and ChaBei objects. Clicks and item drops handled here become calls
 * back on the same L000013 instance, which owns stage switching and the LaoBan reactions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace L000013Stage
{
    public class StageB: IStage
    {
        public L000013 l000013;
        public GameObject gameObject;

        //背景
        public GameObject Bg;
        //门
        public GameObject Door;
        //老板
        public GameObject LaoBan;
        //茶杯
        public GameObject ChaBei;
        /// <summary>
        /// Prefix for every object path and for the background texture name, so each object is
        /// looked up under the "StageB" child.
        /// </summary>
        public string name = "StageB";

        public StageB(GameObject blackBoard)
        {
            this.gameObject = blackBoard.transform.Find("StageB").gameObject;
            this.l000013 = blackBoard.GetComponent<L000013>();

            Bg = this.l000013.CreateTriggerObject(this.name+"/Bg", false, null);
            Sprite[] bg = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + this.l000013.levelData.id + "_" + this.name);
            this.l000013.DrawTiledTexture(bg, Bg.transform, false);

            Door = this.l000013.CreateTriggerObject(this.name + "/Door", true, null);
            LaoBan = this.l000013.CreateTriggerObject(this.name + "/Laoban", true, null);
            ChaBei = this.l000013.CreateTriggerObject(this.name + "/cha", false, null);
        }

        public void OnPointerClick(GameObject target)
        {
            if (target == Door)
            {
                // The stage name is changed inside the callback given to ChangeStage, not
                // directly, so ChangeStage decides when it takes effect.
                this.l000013.ChangeStage(delegate ()
                {
                    this.l000013.curStageName = "StageA";
                });
            }
            else if(target == LaoBan)
            {
                this.l000013.LaoBan(1);
            }
        }

        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
        {
            // Never set to true, so the method returns false on every path, including the two
            // items that make LaoBan react.
            bool isConsume = false;
            
            if (colliderList.Contains(LaoBan))
            {
                if(dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B013001")
                {
                    this.l000013.LaoBan(2);
                }
                else if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B013002")
                {
                    SoundManager.instance.PlaySound("sfx/Sound/L000013/把玉佩给经理音效");
                    this.l000013.LaoBan(3);
                }
            }

            return isConsume;
        }
    }
}
