/*
 * Lets the user drag the object with the mouse. Unity calls OnMouseDown when the object's collider
 * is clicked, and the coroutine then follows the pointer until the left button is released.
 */
using UnityEngine;
using System.Collections;

namespace DRADELIX
{
    /// <summary>
    /// 鼠标拖动
    /// </summary>
    public class MouseDrag : MonoBehaviour
    {
        IEnumerator OnMouseDown()
        {
            //2D坐标转换
            Vector3 ScreenSpace = Camera.main.WorldToScreenPoint(transform.position);

            // The offset keeps the grab point under the cursor rather than snapping the object's
            // center to it. ScreenSpace.z holds the object at its starting depth from the camera.
            Vector3 offset = transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z));
            while (Input.GetMouseButton(0))
            {
                //2D向量
                Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, ScreenSpace.z);

                //坐标转换
                Vector3 CurPosition = Camera.main.ScreenToWorldPoint(curScreenSpace) + offset;
                transform.position = CurPosition;

                // Moves at most once per physics step while the button stays held.
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
