/*
 * Builds the heroine's room and routes its clicks and drops to the L000021 logic. Clicks on the
 * wine, the herb and the ginseng go through PutToWan, which records each one in PutToWanList and
 * hides it. The candle goes to LuanFangDongXi instead and is never recorded. The player's dialog
 * reports the list's count. The door hands the switch to StageB to ChangeStage, and the only drops
 * acted on are the two item ids dropped on the heroine.
 */
using System.Collections.Generic;
using UnityEngine;

namespace L000021Stage
{
    /// <summary>
    /// StageA is the room where the heroine lies. Three things go into the bowl; picking the bowl
    /// up then yields the antidote (the level's OnItemReward), which is fed to her.
    /// </summary>
    public class StageA : IStage
    {
        public L000021 l000021;
        public GameObject gameObject;
        public string name = "StageA";

        //背景
        public GameObject Bg;
        //去另一个房间的门
        public GameObject Door;
        //主角
        public GameObject Player;
        //主角倒酒
        public GameObject Player_DaoJiu;
        //女侠
        public GameObject NvXia;
        //女侠的气泡
        public GameObject QiPao;
        //药碗，拿起得到 B021004
        public GameObject Wan;
        //要放进碗里的三样东西
        public GameObject Jiu;
        public GameObject CaoYao;
        public GameObject RenShen;
        //不能放进碗里的东西
        public GameObject LaZhu;
        //喂药
        public GameObject WeiYao;
        public GameObject WeiYao_Die;
        public GameObject WeiYao_Live;

        /// <summary>
        /// The things already put into the bowl, each at most once.
        /// </summary>
        public List<GameObject> PutToWanList = new List<GameObject>();

        /// <summary>
        /// Objects taken with Find are plain scene children and are not created by
        /// CreateTriggerObject. The ingredient objects start as scene objects that PutToWan later
        /// hides.
        /// </summary>
        public StageA(GameObject blackBoard)
        {
            this.gameObject = blackBoard.transform.Find("StageA").gameObject;
            this.l000021 = blackBoard.GetComponent<L000021>();

            Bg = this.l000021.CreateTriggerObject(this.name + "/Bg", false, null);
            Sprite[] bg = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + this.l000021.levelData.id + "_" + this.name);
            this.l000021.DrawTiledTexture(bg, Bg.transform, false);

            Door = this.l000021.CreateTriggerObject(this.name + "/Door", true, null);
            Player = this.l000021.CreateTriggerObject(this.name + "/zhujiao", true, null);
            Player_DaoJiu = this.gameObject.transform.Find("zhujiao_daojiu").gameObject;
            NvXia = this.l000021.CreateTriggerObject(this.name + "/nvxia", true, null);
            QiPao = this.gameObject.transform.Find("qipao").gameObject;
            // The ItemVO attached to the bowl carries B021004, the id that OnItemDragEnded handles
            // as the bowl. The dictionary indexer throws if that id is missing from allItemDic.
            Wan = this.l000021.CreateTriggerObject(this.name + "/wan", true, new ItemVO(this.l000021.levelData.allItemDic["B021004"], 1));
            Jiu = this.l000021.CreateTriggerObject(this.name + "/jiu", false, null);
            CaoYao = this.l000021.CreateTriggerObject(this.name + "/caoyao", false, null);
            RenShen = this.l000021.CreateTriggerObject(this.name + "/renshen", false, null);
            LaZhu = this.l000021.CreateTriggerObject(this.name + "/lazhu", false, null);
            WeiYao = this.gameObject.transform.Find("weiyao").gameObject;
            WeiYao_Die = this.gameObject.transform.Find("weiyao_die").gameObject;
            WeiYao_Live = this.gameObject.transform.Find("weiyao_live").gameObject;
        }

        public void OnPointerClick(GameObject target)
        {
            if (target == Door)
            {
                this.l000021.ChangeStage(delegate ()
                {
                    this.l000021.curStageName = "StageB";
                });
            }
            else if (target == Player)
            {
                // The count is read when the player is clicked. With the wine and the herb already
                // in, it reads 2. The dialog hides itself after 3 seconds.
                this.l000021.IStageShowDialog(true, "女侠中了毒，碗里已经放了" + PutToWanList.Count + "样东西。");
                this.l000021.DelayToExecute(3f, delegate ()
                {
                    this.l000021.IStageShowDialog(false);
                });
            }
            else if (target == NvXia)
            {
                this.l000021.NeverTouchGirl();
            }
            else if (target == Jiu)
            {
                // The wine goes into the bowl once the one-second pouring pose has played.
                if (!PutToWanList.Contains(Jiu))
                {
                    // Jiu is added to PutToWanList only after the 1-second delay. A second click
                    // inside that second passes the Contains check again and replays the pour.
                    // PutToWan's own check still keeps the list to a single entry for the wine.
                    this.l000021.PlayerDaoJiuAnim();
                    this.l000021.DelayToExecute(1f, delegate ()
                    {
                        PutToWan(Jiu);
                    });
                }
            }
            else if (target == CaoYao || target == RenShen)
            {
                // These two go in at once, with no animation. Clicking one a second time does
                // nothing, because of PutToWan's check.
                PutToWan(target);
            }
            else if (target == LaZhu)
            {
                // The candle is neither recorded nor hidden. LuanFangDongXi is given the message
                // to show.
                this.l000021.LuanFangDongXi("蜡烛也往药碗里放，这碗药算是废了！");
            }
        }

        /// <summary>
        /// The list holds no duplicates, so its count runs from 0 to 3.
        /// </summary>
        private void PutToWan(GameObject thing)
        {
            if (!PutToWanList.Contains(thing))
            {
                PutToWanList.Add(thing);
                thing.SetActive(false);
            }
        }

        /// <summary>
        /// The antidote saves the heroine and the bowl itself kills her; either is consumed.
        /// </summary>
        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
        {
            bool isConsume = false;

            // Drops on anything other than the heroine, or of any other item, return false, and
            // the item stays in the backpack.
            if (colliderList.Contains(NvXia))
            {
                if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B021003")
                {
                    // WeiYao gets false for B021003 and true for B021004.
                    this.l000021.WeiYao(false);
                    isConsume = true;
                }
                else if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B021004")
                {
                    this.l000021.WeiYao(true);
                    isConsume = true;
                }
            }

            return isConsume;
        }
    }
}
