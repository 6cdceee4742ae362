/*
 * Moves a thrown object. Start scales it to 0.55 and tweens its local position to TargetPos in
 * half a second, calling onJiuFlyFinish when the tween completes. Any 2D trigger contact tagged
 * Collision calls onJiuFlyTriggerEvent with the other object and this one.
 */
namespace LevelLogic
{
    using DG.Tweening;
    using UnityEngine;

    public class L000024Jiu : MonoBehaviour
    {
        public JiuFlyTriggerDelegate onJiuFlyTriggerEvent;
        public JiuFlyFinishDelegate onJiuFlyFinish;

        private Vector3 m_pos;

        private Vector3 m_targetPos;

        public Vector3 Pos
        {
            // Setting Pos moves the object at once; TargetPos is only stored and then read in
            // Start.
            set { m_pos = value; transform.localPosition = m_pos; }
        }

        public Vector3 TargetPos
        {
            set { m_targetPos = value; }
        }

        // Use this for initialization
        void Start()
        {
            transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
            transform.DOLocalMove(m_targetPos, 0.5f).OnComplete(() =>
            {
                onJiuFlyFinish(gameObject);
            });
        }

        private void OnTriggerEnter2D(Collider2D collision)//碰撞检测
        {
            if (collision.tag == "Collision")
            {
                onJiuFlyTriggerEvent(collision.gameObject, gameObject);
            }
        }
        public delegate void JiuFlyTriggerDelegate(GameObject other, GameObject self);
        public delegate void JiuFlyFinishDelegate(GameObject self);
    }
}
