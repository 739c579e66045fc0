/*
 * Equips an item by swapping the used item's slot with the equipment slot that matches its type.
 * UseEquipment picks the slot from equipmentData.type, exchangeEquipmentItem trades the contents
 * of the two slots, and the character's parameters are recalculated afterwards. The bonus fields
 * in Data are not read in this class; it only moves items.
 */
using UnityEngine;

/// <summary>
/// 装备类
/// </summary>
public class Equipment : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        [Tooltip("装备名称")]
        public string Name;
        [Tooltip("装备类型")]
        [Header("Base")]
        public Type type = Type.Hat;
        [Tooltip("防御")]
        public float Defense;
        [Tooltip("保暖")]
        public float Warm;
        [Tooltip("附加携带格子数")]
        public int AdditionalGrid;
        [Tooltip("附加的移动速度")]
        public float AdditionalMoveSpeed;
        [Tooltip("增加发现敌人的距离")]
        public float AdditionalSightDistance;
    }

    /// <summary>
    /// 装备类型
    /// </summary>
    public enum Type
    {
        Hat = 1,
        Clothes = 2,
        Trousers = 3,
        Shoes = 4,
        BodyArmor = 5,
        Knapsack = 6,
        Eye = 7
    }

    #region Data
    public Data equipmentData;
    #endregion

    /// <summary>
    /// 处理装备的交换
    /// </summary>
    /// <param name="eItem"></param>
    /// <param name="uItem"></param>
    private void exchangeEquipmentItem(Item eItem, Item uItem)
    {
        // The equipment slot's sprite, count text, fill and resource object are read before
        // eItem.ResetGridItem runs, and these saved values, not eItem's later state, are what
        // uItem receives.
        Sprite tempSprite = eItem.showImg.sprite;
        string tempStr = eItem.countTxt.text;
        float tempFill = eItem.completeImg.fillAmount;
        GameObject tempObj = eItem.resourceObj;

        eItem.ResetGridItem(uItem);
        uItem.ResetGridItem(true, tempSprite, tempStr, tempObj, tempFill);
    }

    /// <summary>
    /// 使用装备
    /// </summary>
    /// <param name="people"></param>
    public void UseEquipment(People people, Item useItem)
    {
        Debug.Log("Use UseEquipment:" + equipmentData.Name);
        // A type with no case here, including any value outside 1 to 7, changes no slot, but the
        // parameters are still recalculated.
        switch (equipmentData.type)
        {
            case Type.Hat:
                exchangeEquipmentItem(UI_GameCanvas.controller.EquipmentPanel.HatItem, useItem);
                break;
            case Type.Clothes:
                exchangeEquipmentItem(UI_GameCanvas.controller.EquipmentPanel.ClothesItem, useItem);
                break;
            case Type.Trousers:
                exchangeEquipmentItem(UI_GameCanvas.controller.EquipmentPanel.TrousersItem, useItem);
                break;
            case Type.Shoes:
                exchangeEquipmentItem(UI_GameCanvas.controller.EquipmentPanel.ShoesItem, useItem);
                break;
            case Type.BodyArmor:
                exchangeEquipmentItem(UI_GameCanvas.controller.EquipmentPanel.BodyArmorItem, useItem);
                break;
            case Type.Knapsack:
                exchangeEquipmentItem(UI_GameCanvas.controller.EquipmentPanel.KnapsackItem, useItem);
                break;
            case Type.Eye:
                exchangeEquipmentItem(UI_GameCanvas.controller.EquipmentPanel.EyeItem, useItem);
                break;
        }
        // Runs after whichever swap happened, and also when none did.
        people.CalculatePeopleParameters();
    }
}
