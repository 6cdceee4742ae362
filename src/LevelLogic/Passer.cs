/*
 * Holds a queue member's slot position and depth. Setting Pos moves the object in x and y and
 * resets z to 0. Setting Order moves z to the order value, so Pos must be set before Order for the
 * depth to stay.
 */
using UnityEngine;

namespace LevelLogic
{
    public class Passer : MonoBehaviour
    {
        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        private int _order;
        public int Order
        {
            get
            {
                return _order;
            }

            set
            {
                _order = value;
                this.transform.localPosition = new Vector3(_pos.x, _pos.y, _order);
            }
        }

        private Vector3 _pos;
        public Vector3 Pos
        {
            get
            {
                return _pos;
            }

            set
            {
                _pos = value;
                this.transform.localPosition = new Vector3(_pos.x, _pos.y);
            }
        }

        public bool IsMan;
        public bool IsDaMa;
    }
}
