/*
 * A single inventory or equipment slot: it shows a resource's sprite, a stack count and a
 * completeness fill, and swaps or merges contents with another slot when one is dropped on it.
 * Every visual change goes through the five-argument ResetGridItem, and the other overloads only
 * build its arguments. Slot contents round-trip as an "ID,count,fill" string through
 * GetItemFormatData and ResetGridItem(string). Drops into equipment or weapon slots are checked
 * against the slot's type, and successful ones make the player recalculate stats.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 物品（拖拽）
/// </summary>
public class Item : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// Slot background: white and raycast-enabled when usable, gray and ignoring raycasts when
    /// locked.
    /// </summary>
    public Image gridImg;
    public Image showImg;
    public Text countTxt;
    /// <summary>
    /// Fill amount from 0 to 1 is the item's completeness; it is visible only for resources whose
    /// BaseObject reports IsComplete.
    /// </summary>
    public Image completeImg;
    /// <summary>
    /// The held resource; null means the slot is empty. Its BaseObject component supplies ID,
    /// stacking and completeness flags.
    /// </summary>
    public GameObject resourceObj;

    [Space(10)]
    public bool isEquipmentItem; // 是否是装备 -- 添加装备格加锁
    public Equipment.Type itemEquipmentType;//装备格限定类型
    [Space(10)]
    public bool isWeaponItem; // 是否是武器
    public Weapon.Type itemWeaponType;//装备格限定类型

    [Space(10)]
    public bool isDropPutdown = true; //是否可Drop




    // Use this for initialization
    void Awake()
    {
        showImg.raycastTarget = true;
        // Each slot starts as a locked slot until other code resets it.
        ResetGridItem(false);
    }

    /// <summary>
    /// 设置为锁定状态
    /// </summary>
    public void ResetGridItemLock()
    {
        gridImg.color = Color.gray;
        gridImg.raycastTarget = false;
        showImg.raycastTarget = false;
    }

    /// <summary>
    /// 降低物品完成度
    /// </summary>
    /// <param name="completeReduce"></param>
    public void ReduceItemComplete(float completeReduce)
    {
        // Only a slot that holds something can lose completeness.
        if (resourceObj)
        {
            // completeReduce is a percentage: 10 takes 0.1 off the fill. Unity clamps fillAmount
            // to the 0 to 1 range, so the check below fires once the fill reaches 0.
            completeImg.fillAmount -= completeReduce / 100;
            if (completeImg.fillAmount <= 0)
            {
                //物品损坏，消失
                ResetGridItem(true);
                // The broken item may have been worn, so the player's derived values are
                // recomputed.
                CareerController.Instance.people.CalculatePeopleParameters();//重置人物属性
            }
        }
    }

    /// <summary>
    /// 重置物品格
    /// </summary>
    /// <param name="itemDataStr"></param>
    public void ResetGridItem(string itemDataStr)
    {
        // An empty string leaves the slot unchanged.
        if (itemDataStr == string.Empty) return;

        // Expected layout is the one GetItemFormatData writes: name, count text, fill. For example
        // "a,3,0.5" gives count "3" and fill 0.5, if "a" resolves to a resource.
        string[] strs = itemDataStr.Split(',');
        GameObject obj = BaseObjectManager.Instance.GetResourceByName(strs[0]);
        if (obj != null)
        {
            // The fill is parsed with the invariant culture to match the way GetItemFormatData
            // writes it. If the lookup returns null, the slot is left unchanged.
            ResetGridItem(true, obj.GetComponent<SpriteRenderer>().sprite, strs[1].ToString(), obj, float.Parse(strs[2], CultureInfo.InvariantCulture));
        }

    }
    /// <summary>
    /// 重置物品格
    /// </summary>
    /// <param name="isCanUse"></param>
    public void ResetGridItem(bool isCanUse)
    {
        // true gives an empty usable slot and false a locked one.
        ResetGridItem(isCanUse, null, string.Empty, null, 1);
    }

    /// <summary>
    /// 复制传入item
    /// </summary>
    /// <param name="newItem"></param>
    public void ResetGridItem(Item newItem)
    {
        ResetGridItem(true, newItem.showImg.sprite, newItem.countTxt.text, newItem.resourceObj, newItem.completeImg.fillAmount);
    }

    /// <summary>
    /// 复制传入item数量和资源
    /// </summary>
    /// <param name="newItem"></param>
    public void ResetGridItem(Item newItem, float count)
    {
        // Copies sprite, resource and fill from newItem, but uses count instead of newItem's
        // count. The stack split uses this to leave a remainder in the source slot.
        ResetGridItem(true, newItem.showImg.sprite, count.ToString(), newItem.resourceObj, newItem.completeImg.fillAmount);
    }
    /// <summary>
    /// 物品格初始化
    /// </summary>
    /// <param name="isCanUse">是否可用</param>
    /// <param name="show"></param>
    /// <param name="count"></param>
    /// <param name="obj"></param>
    /// <param name="complete"></param>
    public void ResetGridItem(bool isCanUse, Sprite show, string count, GameObject obj, float complete)
    {
        // Whatever the branch, every visual part is set here, so callers never need to clear
        // leftovers.
        if (isCanUse)
        {//重置为可用物品格
            gridImg.color = Color.white;
            gridImg.raycastTarget = true;
            showImg.sprite = show;
            showImg.raycastTarget = true;
            if (show) showImg.enabled = true; else showImg.enabled = false;
            countTxt.text = count;
            // The count text is always stored but only shown for stackable resources.
            if (obj && obj.GetComponent<BaseObject>().IsStack) countTxt.enabled = true; else countTxt.enabled = false;
            resourceObj = obj;
            // Resources without completeness always keep a hidden fill of 1, so completeness
            // values saved for them stay at 1.
            if (obj && obj.GetComponent<BaseObject>().IsComplete)
            {
                completeImg.enabled = true;
                completeImg.fillAmount = complete;
            }
            else
            {
                completeImg.enabled = false;
                completeImg.fillAmount = 1;
            }
        }
        else
        {//锁定物品格
            gridImg.color = Color.gray;
            gridImg.raycastTarget = false;
            showImg.sprite = null;
            showImg.raycastTarget = false;
            showImg.enabled = false;
            completeImg.fillAmount = 1;
            completeImg.enabled = false;
            countTxt.text = string.Empty;
            resourceObj = null;
        }


    }

    public void OnDrop(PointerEventData eventData)
    {
        // Drag sources are found by walking up from the dragged object to its parent Item.
        if (!isDropPutdown) return;

        GameObject dragItem = eventData.pointerDrag;



        // Dropping a slot onto itself does nothing.
        if (dragItem.GetComponentInParent<Item>() != null && dragItem.GetComponentInParent<Item>().gameObject == gameObject)
        {//为本格
            Debug.Log("Drop Fail!");
            return;
        }

        // Only occupied source slots are handled, so dragging an empty slot does nothing.
        if (dragItem.GetComponentInParent<Item>() != null && dragItem.GetComponentInParent<Item>().resourceObj)
        {

            if (isEquipmentItem)
            {//如果格子内为装备格，加锁
                // A source holding non-equipment has no Equipment component, so the drop is
                // refused.
                Equipment equipment = dragItem.GetComponentInParent<Item>().resourceObj.GetComponent<Equipment>();
                if (equipment && equipment.equipmentData.type == itemEquipmentType)
                {
                    exchangeItem(dragItem);
                    CareerController.Instance.people.CalculatePeopleParameters();//重置人物属性
                }
                else
                {
                    Debug.Log("NO Equipment!");
                }

            }
            else if (isWeaponItem)
            {//如果格子为武器格
                Weapon weapon = dragItem.GetComponentInParent<Item>().resourceObj.GetComponent<Weapon>();
                if (weapon && weapon.weaponData.type == itemWeaponType)
                {
                    exchangeItem(dragItem);
                    CareerController.Instance.people.CalculatePeopleParameters();//重置人物属性
                }
                else
                {
                    Debug.Log("NO Weapon!");
                }
            }
            else if (dragItem.GetComponentInParent<Item>().isEquipmentItem)
            {//从装备格拖出来，背包格里有不是装备，不可以拖
                if (resourceObj == null || (resourceObj.GetComponent<Equipment>() && resourceObj.GetComponent<Equipment>().equipmentData.type == dragItem.GetComponentInParent<Item>().resourceObj.GetComponent<Equipment>().equipmentData.type))
                {
                    exchangeItem(dragItem);
                    CareerController.Instance.people.CalculatePeopleParameters();//重置人物属性
                }
                else
                {
                    Debug.Log("NO Equipment!");
                }
            }
            else if (dragItem.GetComponentInParent<Item>().isWeaponItem)
            {
                if (resourceObj == null || (resourceObj.GetComponent<Weapon>() && resourceObj.GetComponent<Weapon>().weaponData.type == dragItem.GetComponentInParent<Item>().resourceObj.GetComponent<Weapon>().weaponData.type))
                {
                    exchangeItem(dragItem);
                    CareerController.Instance.people.CalculatePeopleParameters();//重置人物属性
                }
                else
                {
                    Debug.Log("NO Weapon!");
                }
            }
            else if (resourceObj)
            {//平常都能移动的状态

                exchangeItem4Stack(dragItem);
            }
            else
            {
                exchangeItem(dragItem);
            }
            // Runs after every branch for an occupied source, including refused drops.
            UI_GameCanvas.controller.BackpackPanel.ResetBackpackUseData();
        }

    }

    /// <summary>
    /// 物品交换
    /// </summary>
    /// <param name="dragObj"></param>
    void exchangeItem(GameObject dragObj)
    {
        //暂时储存自己内的物品
        Sprite itemImg = showImg.sprite;
        // The own content is saved before ResetGridItem(Item) overwrites it, then handed to the
        // source. An empty target leaves the source as an empty usable slot.
        string itemCount = countTxt.text;
        float complete = completeImg.fillAmount;
        GameObject item = resourceObj;
        //交换
        ResetGridItem(dragObj.GetComponentInParent<Item>());
        dragObj.GetComponentInParent<Item>().ResetGridItem(true, itemImg, itemCount, item, complete);
    }
    /// <summary>
    /// 物品堆叠交换
    /// </summary>
    /// <param name="dragObj"></param>
    void exchangeItem4Stack(GameObject dragObj)
    {
        //暂时储存自己内的物品
        Sprite itemImg = showImg.sprite;
        string itemCount = countTxt.text;
        float complete = completeImg.fillAmount;
        GameObject item = resourceObj;


        // from and to are the BaseObjects of the dragged and target resources.
        BaseObject from = dragObj.GetComponentInParent<Item>().resourceObj.GetComponent<BaseObject>();
        BaseObject to = resourceObj.GetComponent<BaseObject>();
        // The dragged count is read from the first Text under the dragged object, not from the
        // source slot's countTxt.
        float fromCount = float.Parse(dragObj.GetComponentInChildren<Text>().text);
        float toCount = float.Parse(itemCount);
        // Merging needs the same ID, a stackable resource and both stacks below the limit.
        // Otherwise the two slots just swap.
        if (from.IsStack && from.ID == to.ID && fromCount < from.StackCount && toCount < to.StackCount)
        {//堆叠
            // Example with StackCount 10 and a target of 7: a dragged 2 gives 9 here and empties
            // the source.
            if (fromCount + toCount < to.StackCount)
            {//未超过上限
                ResetGridItem(true, itemImg, (fromCount + toCount).ToString(), item, complete);
                dragObj.GetComponentInParent<Item>().ResetGridItem(true);
            }
            else
            {
                // A dragged 5 fills the target to 10, and overCount = 5 - (10 - 7) = 2 stays in
                // the source. A dragged 3 gives overCount 0 and empties the source.
                ResetGridItem(true, itemImg, to.StackCount.ToString(), item, complete);

                var overCount = fromCount - (to.StackCount - toCount);
                if (overCount > 0)
                {
                    // The source keeps its own sprite, resource and fill, with only the count
                    // replaced.
                    dragObj.GetComponentInParent<Item>().ResetGridItem(dragObj.GetComponentInParent<Item>(), overCount);
                }
                else
                {
                    dragObj.GetComponentInParent<Item>().ResetGridItem(true);
                }
            }

        }
        else
        {//原地交换
            exchangeItem(dragObj);
        }

    }

    /// <summary>
    /// 将内容格式化string
    /// </summary>
    /// <returns></returns>
    public string GetItemFormatData()
    {
        // Empty slots give an empty string, which ResetGridItem(string) ignores when loading.
        if (resourceObj == null) return string.Empty;
        return resourceObj.GetComponent<BaseObject>().ID + "," + countTxt.text + "," + completeImg.fillAmount.ToString(CultureInfo.InvariantCulture);
    }
}
