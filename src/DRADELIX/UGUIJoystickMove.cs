/*
 * Moves player every frame by the joystick knob's anchored offset, scaled by moveSpeed and frame
 * time. In Sprite mode the offset drives x and y; in GameObject3D mode it drives x and z.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRADELIX
{
    public class UGUIJoystickMove : MonoBehaviour
    {
        [SerializeField]
        private UGUIJoystick joystick;

        [SerializeField]
        private GameObject player;// 移动的对象

        /// <summary>
        /// In Sprite mode the player moves on its x and y axes; in GameObject3D mode the knob's y
        /// drives the z axis instead.
        /// </summary>
        public MoveType moveType;  //移动类型：当2D类型时，删除了Z轴的移动
        public enum MoveType
        {
            Sprite,
            GameObject3D,
        }

        // X、Y、Z轴的移动
        // 因为按目标朝向移动，而没有用Input.GetAxis轴移动，所以这里不需要乘上Vector3
        public float moveSpeed = 0.03f;

        /// <summary>
        /// Translate moves in the player's local space. Speed grows with the knob's distance from
        /// center: an offset of (100, 0) with moveSpeed 0.03 gives 3 units per second, or 0.05 per
        /// frame at 60 fps. A centered knob means no movement.
        /// </summary>
        void Update()
        {
            switch (moveType)
            {
                case MoveType.Sprite:
                    {
                        player.transform.Translate(joystick.rectT_Joy.anchoredPosition.x * moveSpeed * Time.deltaTime, joystick.rectT_Joy.anchoredPosition.y * moveSpeed * Time.deltaTime, 0);
                    }
                    break;

                case MoveType.GameObject3D:
                    {
                        player.transform.Translate(joystick.rectT_Joy.anchoredPosition.x * moveSpeed * Time.deltaTime, 0, joystick.rectT_Joy.anchoredPosition.y * moveSpeed * Time.deltaTime);
                    }
                    break;
            }
        }
    }
}
