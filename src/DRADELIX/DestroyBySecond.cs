/*
 * Schedules its own GameObject for destruction time seconds after Start. Changing time later has
 * no effect.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// Time秒销毁自身
    /// </summary>
    public class DestroyBySecond : MonoBehaviour
    {
        public float time = 2;

        void Start()
        {
            Destroy(gameObject, time);
        }
    }
}
