/*
 * Destroys its GameObject on the first frame its position falls outside the main camera's view.
 * The scene needs a camera tagged MainCamera.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 出摄像机销毁
    /// </summary>
    public class DestroyOutCamera : MonoBehaviour
    {

        void Update()
        {
            Vector3 position = Camera.main.WorldToViewportPoint(transform.position);
            // With a perspective camera, z <= 0 means the point is behind the camera, where x and
            // y say nothing about visibility. That case is destroyed straight away.
            if (Camera.main.orthographic || position.z > 0)
            {
                if (position.x > 0 && position.x < 1 && position.y > 0 && position.y < 1)
                {
                    return;
                }
            }
            Destroy(gameObject);
        }
    }
}
