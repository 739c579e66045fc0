/*
 * Keeps the camera at a fixed offset from a target every frame. When a BoxCollider2D is assigned,
 * it also clamps the camera so the orthographic view stays inside that box.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 摄像机2D跟随
    /// </summary>
    public class CameraFallow : MonoBehaviour
    {
        /// <summary>
        /// 跟随目标
        /// </summary>
        public Transform targetTransform;
        Vector3 offset;
        /// <summary>
        /// 设置摄像头区域的边界范围。默认无碰撞体，不设置边界
        /// </summary>
        [Tooltip("未设置时不设置移动的边界")]
        public BoxCollider2D Bounds;
        // 边界值
        Vector3 _min, _max;

        Vector3 target;
        float orthographicSize, cameraHalfWidth;

        void Start()
        {
            // The offset is taken once from the starting positions, so the scene layout at Start
            // sets the follow distance.
            offset = transform.position - targetTransform.position;

            if (Bounds)
            {
                _min = Bounds.bounds.min;
                _max = Bounds.bounds.max;
                orthographicSize = GetComponent<Camera>().orthographicSize;
                // Half width is half height times the aspect ratio; for example, size 5 on a
                // 1080x1920 screen gives 5 * 0.5625 = 2.8125. These values are read once, so later
                // changes to the collider, camera size or screen are not picked up.
                cameraHalfWidth = orthographicSize * ((float)Screen.width / Screen.height);
            }
        }

        /// <summary>
        /// LateUpdate runs after the target's Update has moved it, so the camera uses this frame's
        /// position.
        /// </summary>
        void LateUpdate()
        {
            //新坐标值
            target = targetTransform.position + offset;

            // 校正摄像机的位置到指定区域范围
            if (Bounds)
            {
                // Example: a box spanning x -10 to 10 with a half width of 2.8125 keeps the
                // camera's x between -7.1875 and 7.1875.
                target.x = Mathf.Clamp(target.x, _min.x + cameraHalfWidth, _max.x - cameraHalfWidth);
                target.y = Mathf.Clamp(target.y, _min.y + orthographicSize, _max.y - orthographicSize);
            }

            transform.position = target;
        }
    }
}
