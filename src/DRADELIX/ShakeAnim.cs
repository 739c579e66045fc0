/*
 * Shakes a transform while shake is above zero: each frame it offsets the local position by a
 * random point within shakeAmount of the position saved in OnEnable and lowers shake by
 * decreaseFactor per second, then snaps back. Setting shake to 1 with the default decreaseFactor 3
 * shakes for about a third of a second.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 抖动效果
    /// </summary>
    public class ShakeAnim : MonoBehaviour
    {
        /// <summary>
        /// 需要抖动的物体
        /// </summary>
        public Transform shackTransform;
        public float shake;
        public float shakeAmount = 0.4f;
        public float decreaseFactor = 3.0f;

        private Vector3 originalPos;

        void Awake()
        {
            if (shackTransform == null)
            {
                shackTransform = transform;
            }
        }

        void OnEnable()
        {
            originalPos = shackTransform.localPosition;
        }
        void Update()
        {
            if (shake > 0)
            {
                shackTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                shake -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                shake = 0.0f;
                shackTransform.localPosition = originalPos;
            }
        }
    }
}
