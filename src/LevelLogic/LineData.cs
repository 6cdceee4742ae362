/*
 * Keeps a queue of Passer objects under this transform. PasserList runs front first, and each
 * member sits at the matching slot of passerPosList. Joining appends or inserts; leaving moves the
 * front passer into PasserCache or destroys it. Each change rewrites Pos and Order of the passers
 * behind. Order is negative, -1 at the front, and also sets the z depth through Passer's setter.
 * Both check delegates are called without a null check, so they must be assigned before inserting
 * or leaving.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LevelLogic
{
    public class LineData : MonoBehaviour
    {
        //缓存区，队伍离开队列或者 进入队伍销毁时缓存
        public GameObject PasserCache;
        public string LineName;
        public int Max;

        public PasserChangeCheckDelegate LeaveRowCheckHandler;
        public PasserChangeCheckDelegate InsertRowCheckHandler;

        private Vector3[] _passerPosList;
        public Vector3[] passerPosList
        {
            get
            {
                return _passerPosList;
            }

            set
            {
                _passerPosList = value;
            }
        }

        public List<Passer> PasserList = new List<Passer>();

        public delegate bool PasserChangeCheckDelegate(Passer passer, GameObject row);

        public void JoinTheLine(Passer passer, int order = 0)
        {
            // The count is taken before the passer is reparented, so it covers only passers
            // already under the line. The join is refused unless count is below Max - 1.
            int count = this.transform.GetComponentsInChildren<Passer>().Length;

            if (count < this.Max - 1)
            {
                passer.transform.SetParent(this.transform);
                // An order of 0 means append, and -k means slot k. Example with 3 passers: order
                // -3 also appends, at passerPosList[3] with Order -4, while order -1 inserts at
                // the front. A positive order gives a negative index, so neither branch runs and
                // the passer is only reparented.
                int index = -1 * order;
                if (index == 0 || index == count)
                {
                    passer.GetComponent<Passer>().Pos = passerPosList[count];
                    passer.GetComponent<Passer>().Order = -1 * (count + 1);
                    PasserList.Add(passer);
                }
                else if (index > 0)
                {
                    this.InsertRowCheckHandler(this.PasserList[index - 1], this.gameObject);

                    // Every passer from the insert point back moves one slot later and one step
                    // deeper, for example from Order -1 to -2.
                    for (int i = index - 1; i < this.PasserList.Count; i++)
                    {
                        this.PasserList[i].Pos = this.passerPosList[i + 1];
                        this.PasserList[i].Order = this.PasserList[i].Order - 1;
                    }

                    passer.GetComponent<Passer>().Pos = passerPosList[index - 1];
                    passer.GetComponent<Passer>().Order = order;
                    PasserList.Insert(index - 1, passer);
                }
            }
        }

        public void LeaveTheLine()
        {
            Passer passer = null;
            if (this.PasserList.Count > 0)
            {
                passer = this.PasserList[0];
                bool inCache = false;
                bool allow = this.LeaveRowCheckHandler(passer, this.gameObject);
                if (allow)
                {
                    foreach (Passer item in this.PasserCache.GetComponentsInChildren<Passer>())
                    {
                        if (item == passer)
                        {
                            inCache = true;
                            break;
                        }
                    }

                    if (inCache)
                    {
                        //销毁已在缓存区的元素
                        GameObject.Destroy(passer.gameObject);
                    }
                    else
                    {
                        //放到缓存区
                        this.PasserList[0].transform.SetParent(this.PasserCache.transform);
                        this.PasserList[0].GetComponent<Passer>().Order = 0;
                        this.PasserList[0].GetComponent<Passer>().Pos = Vector3.zero;
                    }

                    this.PasserList.RemoveAt(0);

                    // The remaining passers move one slot forward. For example, Orders -2 and -3
                    // become -1 and -2.
                    for (int i = 0; i < this.PasserList.Count; i++)
                    {
                        this.PasserList[i].Pos = this.passerPosList[i];
                        this.PasserList[i].Order = this.PasserList[i].Order + 1;
                    }
                }
            }
        }

        public void UpdatePlayerLeave(Passer player)
        {
            player.transform.SetParent(this.transform.parent);
            this.PasserList.Remove(player);
            for (int i = 0; i < this.PasserList.Count; i++)
            {
                this.PasserList[i].Pos = this.passerPosList[i];
                // Orders are rebuilt from list position rather than incremented, because the
                // removed player may have been anywhere in the line.
                this.PasserList[i].Order = -1 * (i + 1);
            }
        }
    }
}
