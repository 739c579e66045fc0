/*
 * Clamps this object's position every LateUpdate so that the whole moveObjBox footprint stays
 * inside bgBounds. Both colliders are measured once in Start.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 限制移动对象的边界
    /// </summary>
    public class ClampBound : MonoBehaviour
    {
        // 限制的边界
        public BoxCollider2D bgBounds;

        private Vector3 boundLeftBottomPoint;   //边界左下角的点

        private Vector3 boundRightTopPoint;     //边界右上角的点

        //距离中心点的边界位置
        private Vector3 temp;

        //移动的2D对象
        public BoxCollider2D moveObjBox;

        //移动对象碰撞器的宽高一半
        float widthHalf, heightHalf;

        // 初始化两个位置
        void Start()
        {
            boundLeftBottomPoint = bgBounds.bounds.min;
            boundRightTopPoint = bgBounds.bounds.max;

            //移动对象的宽高
            widthHalf = moveObjBox.bounds.size.x * 0.5f;
            // Sizes come from world-space bounds read once, so a collider that is scaled or
            // resized later is not reflected.
            heightHalf = moveObjBox.bounds.size.y * 0.5f;
        }

        //上一帧的移动位置
        void LateUpdate()
        {
            //当前位置
            temp = transform.position;

            //X边界位置。当前位置加（-）宽高一半
            temp.x = Mathf.Clamp(temp.x, boundLeftBottomPoint.x + widthHalf, boundRightTopPoint.x - widthHalf);

            //Y边界位置。当前位置加（-）宽高一半
            temp.y = Mathf.Clamp(temp.y, boundLeftBottomPoint.y + heightHalf, boundRightTopPoint.y - heightHalf);

            // Example: bounds spanning x -10 to 10 with an object width of 2 keep the object's
            // center within -9 to 9. Running in LateUpdate overrides whatever moved the object
            // earlier in the frame.
            transform.position = temp;
        }
    }
}
