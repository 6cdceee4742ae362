using System.Collections.Generic;
using UnityEngine;

namespace L000017Stage {
    /// <summary>
    /// StageB is the street with the seven monks, the frog and the panel that asks whether the
    /// chosen monk is the thief.
    /// </summary>
    public class StageB : IStage {
        public L000017 l000017;
        public GameObject gameObject;
        public GameObject Entrance;
        public GameObject BackArrow;

        public GameObject Bg;
        public GameObject HeShao_1;
        public GameObject HeShao_2;
        public GameObject HeShao_3;
        public GameObject HeShao_4;
        public GameObject HeShao_5;
        public GameObject HeShao_6;
        public GameObject HeShao_7;
        public GameObject JiaoYinTips;
        public GameObject QuRenXiaoTou;
        public GameObject QueDing;
        public GameObject QuXiao;
        public GameObject QingWa;

        public string name = "StageB";

        public StageB(GameObject blackBoard) {
            this.gameObject = blackBoard.transform.Find("StageB").gameObject;
            this.l000017 = blackBoard.GetComponent<L000017>();
            Bg = l000017.CreateTriggerObject(name + "/Bg", false);
            Sprite[] BgArray = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + l000017.levelData.id + "_" + name);
            l000017.DrawTiledTexture(BgArray, Bg.transform, false);
            // Entrance leads on to the abbot in StageC; BackArrow returns to StageA.
            Entrance = l000017.CreateTriggerObject(name + "/Arrow", true);
            BackArrow = l000017.CreateTriggerObject(name + "/BackArrow", true);
            // The monks are named HeShao_1 to HeShao_7, since the level finds their clue children
            // by the monk's name (HeShao_3_1/neiyi).
            HeShao_1 = l000017.CreateTriggerObject(name + "/HeShao_1", true);
            HeShao_2 = l000017.CreateTriggerObject(name + "/HeShao_2", true);
            HeShao_3 = l000017.CreateTriggerObject(name + "/HeShao_3", true);
            HeShao_4 = l000017.CreateTriggerObject(name + "/HeShao_4", true);
            HeShao_5 = l000017.CreateTriggerObject(name + "/HeShao_5", true);
            HeShao_6 = l000017.CreateTriggerObject(name + "/HeShao_6", true);
            HeShao_7 = l000017.CreateTriggerObject(name + "/HeShao_7", true);
            JiaoYinTips = gameObject.transform.Find("JiaoYinTips").gameObject;
            QuRenXiaoTou = gameObject.transform.Find("QuRenXiaoTou").gameObject;
            QueDing = l000017.CreateTriggerObject(name + "/QuRenXiaoTou/QueDing", false);
            QuXiao = l000017.CreateTriggerObject(name + "/QuRenXiaoTou/QuXiao", false);
            QingWa = l000017.CreateTriggerObject(name + "/QingWa", true);
        }

        public void OnPointerClick(GameObject target) {
            if (target == Entrance) {
                l000017.ChangeStage(delegate () {
                    l000017.curStageName = "StageC";
                });
            }
            else if (target == BackArrow) {
                // The StageA bubble loop ended when the stage was left, so it is started again
                // once the name is StageA.
                l000017.ChangeStage(delegate () {
                    l000017.curStageName = "StageA";
                    l000017.StageAHeShaoQiPao();
                });
            }
            else if (l000017.HeShangDataDict.ContainsKey(target)) {
                // A clicked monk shows his inner robe, pendant and shadow for a second, and the
                // panel asks whether he is the thief.
                l000017.ShowNeiYi(target);
                l000017.ShowXiangLian(target);
                l000017.ShowYeXingYi(target);
                l000017.ShowConfirmXiaoTouUI(target);
            }
            else if (target == QueDing) {
                l000017.ConfirmXiaoTou(true);
            }
            else if (target == QuXiao) {
                l000017.ConfirmXiaoTou(false);
            }
            else if (target == QingWa) {
                l000017.QingWaTalk();
            }
        }

        /// <summary>
        /// The lens dropped on a monk shows his footprint. The lens is kept, so this returns false.
        /// </summary>
        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget) {
            bool result = false;
            if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B017001") {
                foreach (GameObject go in colliderList) {
                    if (l000017.HeShangDataDict.ContainsKey(go)) {
                        l000017.ShowJiaoYinTips(go);
                        break;
                    }
                }
            }
            return result;
        }
    }
}
