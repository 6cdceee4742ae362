/*
 * Component for a throwable projectile whose child objects are the alternative projectile sprites.
 * ShowAnQi activates the child matching a name and marks it in hand. ResetAnQi stops its movement
 * and returns it, and trigger contacts are passed to whatever subscribed to TriggerEnter.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace LevelLogic
{
    public class AnQi : MonoBehaviour
    {
        public bool IsHand = false;
        public Vector3 OriginPoint;
        public GameObject CurAnQi;
        public bool IsTrigger;
        public List<Transform> AnQiList = new List<Transform>();
        public delegate void TriggerHandler(GameObject e, Collider2D other);
        public event TriggerHandler TriggerEnter;

        void Start()
        {
            // Applies the OriginPoint and IsTrigger values set by the creating code, then caches
            // the direct children. ShowAnQi finds nothing before this has run.
            this.transform.localPosition = OriginPoint;
            this.GetComponent<BoxCollider2D>().isTrigger = IsTrigger;

            foreach (Transform item in this.transform)
                AnQiList.Add(item);
        }

        /// <summary>
        /// 展示暗器
        /// </summary>
        public void ShowAnQi(string anqiName)
        {
            // Children not named anqiName are hidden. If none match, IsHand and CurAnQi keep their
            // previous values.
            if(this.AnQiList.Count > 0)
            {
                foreach(Transform item in this.AnQiList)
                {
                    if(item.gameObject.name == anqiName)
                    {
                        CurAnQi = item.gameObject;
                        CurAnQi.SetActive(true);
                        IsHand = true;
                    }
                    else
                    {
                        item.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 重置暗器
        /// </summary>
        public void ResetAnQi()
        {
            // The IsHand check makes a repeated reset do nothing.
            if (this.IsHand)
            {
                this.transform.DOKill();
                this.transform.position = OriginPoint;
                CurAnQi.SetActive(false);
                IsHand = false;
            }
        }

        void OnTriggerEnter2D(Collider2D other)
        {
            if(TriggerEnter != null)
            {
                TriggerEnter(this.gameObject, other);
            }
        }
    }
}
