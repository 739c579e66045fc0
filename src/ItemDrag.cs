/*
 * Lets a grid item be dragged by moving a temporary copy of it under the pointer: the copy is made
 * when the drag begins, is moved on each drag event, and is destroyed when the drag ends, while
 * the original item stays where it is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 物品拖拽，放置
/// </summary>
public class ItemDrag : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    GameObject tempDrag;

    /// <summary>
    /// 开始拖拽时，复制一个自己在父物体中，隐藏绑定的数量文本格式，隐藏图片的射线检测
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag (PointerEventData eventData)
    {
        tempDrag = Instantiate (gameObject);
        // The copy is placed under the Canvas so it draws above the grid. It keeps the item's
        // scale.
        tempDrag.transform.SetParent (transform.GetComponentInParent<Canvas> ().transform);
        tempDrag.transform.localScale = transform.localScale;
        tempDrag.GetComponentInChildren<Text> ().enabled = false;
        // The copy ignores raycasts, so during the drag the pointer hits whatever lies under it
        // and not the copy.
        tempDrag.transform.GetComponent<Image> ().raycastTarget = false;
    }

    /// <summary>
    /// 拖拽过程中，创建的副本可以响应拖拽时间
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag (PointerEventData eventData)
    {
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle (tempDrag.GetComponent<RectTransform> (), eventData.position, Camera.main, out Vector3 rtPos)) {
            tempDrag.transform.position = rtPos;
        }
    }
    /// <summary>
    /// 结束后销毁拖拽副本
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag (PointerEventData eventData)
    {
        if (tempDrag) {
            Destroy (tempDrag);
        }
    }
}
