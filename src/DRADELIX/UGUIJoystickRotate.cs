using UnityEngine;
using UnityEngine.UI;

namespace DRADELIX
{
    /// <summary>
    /// Turns player about Z toward the direction the joystick knob points, easing in as the heading
    /// gets closer. The signed angle between the player's up vector and the knob offset drives the
    /// turn.
    /// </summary>
    public class UGUIJoystickRotate : MonoBehaviour
    {
        [SerializeField]
        private UGUIJoystick joystick;

        [SerializeField]
        private GameObject player;// 移动的对象

        public MoveType moveType;  //移动类型：当2D类型时，删除了Z轴的移动
        public enum MoveType
        {
            Sprite,
        }

        public float rotateSpeed = 5;

        float angle;

        void Start()
        {
        }

        void Update()
        {
            //UI位置计算
            if (joystick.rectT_Joy.anchoredPosition.x == 0 && joystick.rectT_Joy.anchoredPosition.y == 0)
            {
                return;
            }

            switch (moveType)
            {
                case MoveType.Sprite:
                    {
                        //根据之前位置计算出夹角
                        angle = angle_180(player.transform.up, joystick.rectT_Joy.anchoredPosition);
                        // Turns by a share of the remaining angle each frame, so the turn slows
                        // near the target. For example, 90 degrees off with rotateSpeed 5 at 60
                        // fps turns 7.5 degrees this frame.
                        player.transform.Rotate(0f, 0f, angle * rotateSpeed * Time.deltaTime);
                    }
                    break;
            }
        }

        /// <summary>
        /// 求夹角
        /// </summary>
        private float angle_180(Vector3 from_, Vector3 to_)
        {
            //两个二维向量叉乘：叉乘正负来区分 顺时针和逆时针
            if (Vector3.Cross(from_, to_).z > 0)
            {
                // The sign comes from the z of the cross product: positive when to_ lies
                // counter-clockwise of from_, which matches a positive Z rotation. A target
                // exactly opposite gives z 0 and takes the negative branch, -180.
                return Vector3.Angle(from_, to_);
            }
            else
            {
                return -Vector3.Angle(from_, to_);
            }
        }
    }
}
