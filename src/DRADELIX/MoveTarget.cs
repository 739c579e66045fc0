/*
 * Walks an object through targetPositions in list order. When it comes within 0.5 units of the
 * current point it moves on to the next, and once the index passes the end Update returns early
 * and the object stops.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 按顺序移动类
    /// </summary>
    public class MoveTarget : MonoBehaviour
    {
        /// <summary>
        /// 目标位置
        /// </summary>
        public List<Vector3> targetPositions;

        private Vector3 targetPosition;

        private int targetIndex;

        public float moveSpeed = 3;

        void Start()
        {
            // Start reads the first element, so the list needs at least one entry.
            targetPosition = targetPositions[0];
        }

        void Update()
        {
            if (targetIndex >= targetPositions.Count)
            {
                return;
            }

            //ai靠近目标位置后 切换下一个目标位置 
            if (Vector3.Distance(transform.position, targetPosition) < 0.5f)
            {
                // Because targetPosition.y is flattened to this object's height every frame, the
                // 0.5 distance test is effectively horizontal after the first frame.
                targetIndex++;
                if (targetIndex < targetPositions.Count)
                {
                    targetPosition = targetPositions[targetIndex];
                }
            }

            //强制目标点的高度和当前物体的高度一样 
            targetPosition.y = transform.position.y;
            //ai转向目标点（朝向） 
            Quaternion cdir = Quaternion.LookRotation((targetPosition - transform.position).normalized);
            transform.rotation = Quaternion.Lerp(transform.rotation, cdir, Time.deltaTime * 5);

            //前进 
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * moveSpeed);
        }
    }
}
