using System.Collections.Generic;
using UnityEngine;

namespace L000019Stage
{
    /// <summary>
    /// StageB is the innkeeper's counter upstairs, where the errand is given and the dish is
    /// handed in.
    /// </summary>
    public class StageB : IStage
    {
        public L000019 l000019;
        public GameObject gameObject;
        public string name = "StageB";

        //背景
        public GameObject Bg;
        //主角，子物体 Cai_1 到 Cai_3 是端着的菜
        public GameObject Player;
        //柜台上的菜，子物体 Cai_1 到 Cai_3
        public GameObject Cai;
        //掌柜
        public GameObject ZhangGui;

        public StageB(GameObject blackBoard)
        {
            this.gameObject = blackBoard.transform.Find("StageB").gameObject;
            this.l000019 = blackBoard.GetComponent<L000019>();

            Bg = this.l000019.CreateTriggerObject(this.name + "/Bg", false, null);
            Sprite[] bg = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + this.l000019.levelData.id + "_" + this.name);
            this.l000019.DrawTiledTexture(bg, Bg.transform, false);

            Player = this.gameObject.transform.Find("zhujiao").gameObject;
            Cai = this.gameObject.transform.Find("Cai").gameObject;
            ZhangGui = this.l000019.CreateTriggerObject(this.name + "/ZhangGui", true, null);
        }

        public void OnPointerClick(GameObject target)
        {
            if (target == ZhangGui)
            {
                this.l000019.GetCaiDanFromZhangGui();
            }
        }

        /// <summary>
        /// Only the assigned dish is taken by the innkeeper; it is consumed.
        /// </summary>
        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
        {
            bool isConsume = false;

            if (colliderList.Contains(ZhangGui) && dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B01900" + this.l000019.CaiIndex)
            {
                this.l000019.GiveCaiToZhangGui();
                isConsume = true;
            }

            return isConsume;
        }
    }
}
