/*
 * Keeps this object at the offset from targetTransform captured in Start, and updates in
 * LateUpdate so it uses the target's position after that frame's movement.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 跟随物体类
    /// </summary>
    public class FallowTarget : MonoBehaviour
    {
        public Transform targetTransform;

        Vector3 offset;

        void Start()
        {
            offset = this.transform.position - targetTransform.position;
        }

        void LateUpdate()
        {
            this.transform.position = targetTransform.position + offset;
        }
    }
}
