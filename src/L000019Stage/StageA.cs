using System.Collections.Generic;
using UnityEngine;

namespace L000019Stage
{
    /// <summary>
    /// StageA is the tavern hall: the guests, the waiter with the three dishes, and the player's
    /// walks between his seat, the stairs up to the innkeeper and the waiter.
    /// </summary>
    public class StageA : IStage
    {
        public L000019 l000019;
        public GameObject gameObject;
        public string name = "StageA";

        //背景
        public GameObject Bg;
        //主角
        public GameObject Player;
        //青年
        public GameObject QingNian;
        //老人
        public GameObject LaoRen;
        //女孩
        public GameObject NvHai;
        //小二
        public GameObject XiaoEr;
        //小鸟
        public GameObject Bird;
        //三道菜，Cai_1 到 Cai_3 对应 B019001 到 B019003
        public GameObject[] CaiList = new GameObject[3];
        public GameObject AllLeave;
        public GameObject QingNianLeave;

        /// <summary>
        /// isGetCai: the assigned dish has been taken from the waiter. IsGetToPlace: the player is
        /// not walking; he stands at his seat when the level starts.
        /// </summary>
        public bool isGetCai;
        public bool IsGetToPlace = true;
        private bool m_IsBirdFly;

        // Seat to the stairs up to the innkeeper.
        public Vector3[] m_WayPoints = new Vector3[3]
        {
            new Vector3(-2.5f, -2.2f, -2f),
            new Vector3(1.5f, -0.5f, -2f),
            new Vector3(5.2f, 2.6f, -2f)
        };
        // Stairs back to the seat.
        public Vector3[] m_WayPoints_1 = new Vector3[3]
        {
            new Vector3(1.5f, -0.5f, -2f),
            new Vector3(-2.5f, -2.2f, -2f),
            new Vector3(-5.5f, -2.8f, -2f)
        };
        // Stairs down to the waiter.
        public Vector3[] m_WayPoints_2 = new Vector3[3]
        {
            new Vector3(3.5f, 1.2f, -2f),
            new Vector3(0.5f, -0.8f, -2f),
            new Vector3(-3.2f, -1.5f, -2f)
        };
        // Waiter up to the stairs, carrying the dish.
        public Vector3[] m_WayPoints_3 = new Vector3[3]
        {
            new Vector3(0.5f, -0.8f, -2f),
            new Vector3(3.5f, 1.2f, -2f),
            new Vector3(5.2f, 2.6f, -2f)
        };

        public StageA(GameObject blackBoard)
        {
            this.gameObject = blackBoard.transform.Find("StageA").gameObject;
            this.l000019 = blackBoard.GetComponent<L000019>();

            Bg = this.l000019.CreateTriggerObject(this.name + "/Bg", false, null);
            Sprite[] bg = Resources.LoadAll<Sprite>("Level/Common/Texture/Bg_" + this.l000019.levelData.id + "_" + this.name);
            this.l000019.DrawTiledTexture(bg, Bg.transform, false);

            Player = this.l000019.CreateTriggerObject(this.name + "/zhujiao", true, null);
            QingNian = this.l000019.CreateTriggerObject(this.name + "/QingNian", true, null);
            LaoRen = this.l000019.CreateTriggerObject(this.name + "/LaoRen", true, null);
            NvHai = this.l000019.CreateTriggerObject(this.name + "/NvHai", true, null);
            XiaoEr = this.l000019.CreateTriggerObject(this.name + "/XiaoEr", true, null);
            Bird = this.l000019.CreateTriggerObject(this.name + "/Bird", false, null);
            for (int i = 0; i < CaiList.Length; i++)
            {
                CaiList[i] = this.l000019.CreateTriggerObject(this.name + "/Cai_" + (i + 1), false, null);
            }
            AllLeave = this.gameObject.transform.Find("AllLeave").gameObject;
            QingNianLeave = this.gameObject.transform.Find("QingNianLeave").gameObject;
        }

        /// <summary>
        /// Wine is poured by clicking a guest once JiuPrice darts have been paid to the waiter;
        /// each pour uses up JiuPrice of them.
        /// </summary>
        public void OnPointerClick(GameObject target)
        {
            if (target == Player)
            {
                // The errand starts only while the player stands idle at his seat.
                if (IsGetToPlace && !this.l000019.IsStartToWork)
                {
                    this.l000019.PlayerToGetCaiInfo();
                }
            }
            else if (target == QingNian)
            {
                if (this.l000019.QingNianDrinkNum >= this.l000019.DrunkNum)
                {
                    // The drunk young man drops his dart and the player picks it up; the old man
                    // must get it within the level's ten seconds.
                    if (!this.l000019.IsGetFeiPiao)
                    {
                        this.l000019.IsGetFeiPiao = true;
                        this.l000019.NianQingRenLostFeiBiao();
                    }
                }
                else if (PayJiu())
                {
                    this.l000019.QingNianDrink();
                }
            }
            else if (target == LaoRen)
            {
                if (PayJiu())
                {
                    this.l000019.LaoRenDrink();
                }
            }
            else if (target == NvHai)
            {
                if (PayJiu())
                {
                    this.l000019.NvHaiDrink();
                }
            }
            else if (target == XiaoEr)
            {
                if (PayJiu())
                {
                    this.l000019.XiaoErDrink();
                }
            }
            else if (target == Bird)
            {
                if (!m_IsBirdFly)
                {
                    m_IsBirdFly = true;
                    this.l000019.BirdFly();
                }
            }
            for (int i = 0; i < CaiList.Length; i++)
            {
                // A dish is handed out only once a dish is assigned and the player has reached
                // the waiter. Any of the three may be taken; the level accepts only the assigned
                // one.
                if (target == CaiList[i] && this.l000019.CaiIndex > 0 && IsGetToPlace && !isGetCai)
                {
                    this.l000019.OnItemClickCallback(new ItemVO(this.l000019.levelData.allItemDic["B01900" + (i + 1)], 1));
                    break;
                }
            }
        }

        private bool PayJiu()
        {
            if (this.l000019.HasBeenPaidCastNum >= this.l000019.JiuPrice)
            {
                this.l000019.HasBeenPaidCastNum -= this.l000019.JiuPrice;
                return true;
            }
            return false;
        }

        /// <summary>
        /// A dart paid to the waiter counts toward the wine and is consumed. A dart given to the
        /// old man wins him over only when it is the young man's, and then goes before paying the
        /// waiter (the two may overlap); otherwise it is kept.
        /// </summary>
        public bool OnItemDragEnded(List<GameObject> colliderList, GameObject dragTarget)
        {
            bool isConsume = false;

            if (dragTarget.GetComponent<UIDragItem>().itemVO.itemId == "B019004")
            {
                bool holdsQingNianFeiBiao = this.l000019.IsGetFeiPiao && !this.l000019.IsLaoRenGetFeiPiao;
                if (holdsQingNianFeiBiao && colliderList.Contains(LaoRen))
                {
                    this.l000019.IsLaoRenGetFeiPiao = true;
                    isConsume = true;
                    this.l000019.GeiLaoRenFeiBiaoResult(true);
                }
                else if (colliderList.Contains(XiaoEr))
                {
                    SoundManager.instance.PlaySound("sfx/Sound/L000019/付钱与收钱音效", false);
                    this.l000019.HasBeenPaidCastNum++;
                    isConsume = true;
                }
                else if (colliderList.Contains(LaoRen))
                {
                    this.l000019.GeiLaoRenFeiBiaoResult(false);
                }
            }

            return isConsume;
        }
    }
}
