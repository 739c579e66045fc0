/*
 * Keeps a UI joystick knob inside a circle whose radius is half the viewport's width. Other
 * scripts read rectT_Joy's anchoredPosition as the stick's direction and strength.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRADELIX
{
    public class UGUIJoystick : MonoBehaviour
    {
        /// <summary>
        /// 操作区域
        /// </summary>
        [SerializeField]
        private RectTransform rectT_Viewport;

        /// <summary>
        /// Joy
        /// </summary>
        public RectTransform rectT_Joy;

        private int r_;

        void Start()
        {
            //操作区域尺寸的一半
            r_ = (int)rectT_Viewport.sizeDelta.x / 2;
        }

        /// <summary>
        /// 位置改变
        /// </summary>
        public void OnMoveChange(RectTransform rect_)
        {
            //操作区域计算
            //位置大于操作区域半径
            if (rect_.anchoredPosition.sqrMagnitude > r_ * r_)
            {
                // Compares squared lengths to avoid a square root, and pulls the knob back onto
                // the circle in the same direction. For example, (150, 0) with radius 100 becomes
                // (100, 0).
                rect_.anchoredPosition = rect_.anchoredPosition.normalized * r_; ;
            }
        }
    }
}
