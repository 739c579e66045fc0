/*
 * Applies a food's effects to the character. Only CanEatRaw foods change anything: each Data value
 * is added to the matching People field, the extra status flags are OR-ed in, and one
 * ProduceObject is put into the backpack if one is set.
 */
using UnityEngine;

/// <summary>
/// 食物类
/// </summary>
public class Food : MonoBehaviour
{
    [System.Serializable]
    public class Data
    {
        [Tooltip("食物名称")]
        public string Name;
        [Tooltip("食物类型")]
        [Header("Base")]
        public Type type = Type.CanEatRaw;
        [Tooltip("健康值")]
        [Header("Main Parameter")]
        public float HP;
        [Tooltip("饱食度")]
        public float Satiety;
        [Tooltip("口渴值")]
        public float Thirsty;
        [Tooltip("疲劳值")]
        public float Fatigue;
        [Tooltip("附加状态")]
        [Header("Other")]
        public People.AdditionalStatus additionalStatus;
        [Tooltip("使用后产生的物品")]
        public GameObject ProduceObject;
    }

    public enum Type
    {
        /// <summary>
        /// 可直接食用
        /// </summary>
        CanEatRaw = 1,
        /// <summary>
        /// 不可直接食用
        /// </summary>
        NoCanEatRaw = 2
    }

    #region Data
    public Data foodData;
    #endregion

    /// <summary>
    /// 使用该食物
    /// </summary>
    /// <param name="people"></param>
    public void UseFood(People people)
    {
        Debug.Log("Use Food:" + foodData.Name);
        // NoCanEatRaw food does nothing here beyond logging its name.
        if (foodData.type == Type.CanEatRaw)
        {
            // No clamping is done in this method, so negative entries lower a stat.
            people.HP += foodData.HP;
            people.satiety += foodData.Satiety;
            people.thirsty += foodData.Thirsty;
            people.fatigue += foodData.Fatigue;
            // The OR only adds the food's status bits and never removes any that the character
            // already has.
            people.additionalStatus |= foodData.additionalStatus;
            if (foodData.ProduceObject)
            {
                // ProduceObject needs a SpriteRenderer, because its sprite is what is passed to
                // PutBackpackItem.
                UI_GameCanvas.controller.BackpackPanel.PutBackpackItem(foodData.ProduceObject.GetComponent<SpriteRenderer>().sprite, 1f, foodData.ProduceObject, 1f);
            }
        }
    }
}
