/*
 * Describes a weapon's stats and slot type. On use, it swaps the chosen inventory item with
 * whatever sits in the matching equipment slot, then has the player recompute its parameters.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public Data weaponData;

    [System.Serializable]
    public class Data
    {
        [Tooltip("武器名称")]
        public string Name;
        [Tooltip("武器攻击力")]
        public float Attack;
        [Tooltip("武器攻射击间隔，射速")]
        public float Interval;
        [Tooltip("武器攻击范围，开始攻击距离")]
        public float Distance;
        [Tooltip("使用的子弹")]
        public GameObject Bullet;
        [Tooltip("武器类型"), Header("Base")]
        public Type type = Type.MeleeWeapon;
    }

    public enum Type
    {
        PrimaryWeapon = 1,
        SecondWeapon,
        MeleeWeapon,
    }

    private void exchangeWeapon(Item weaponItem,Item useItem)
    {
        // The slot's icon, count, fill and resource are read before ResetGridItem overwrites the
        // slot with the used item. They are then written into the used item, which completes the
        // swap.
        Sprite showIcon = weaponItem.showImg.sprite;
        string count = weaponItem.countTxt.text;
        float progress = weaponItem.completeImg.fillAmount;
        GameObject resource = weaponItem.resourceObj;

        weaponItem.ResetGridItem(useItem);

        useItem.ResetGridItem(true, showIcon, count, resource, progress);
    }

    public void UseWeapon(People people,Item useItem)
    {
        Debug.Log("Use Weapon:" + weaponData.Name);
        // Each type maps to one equipment slot. The enum starts at 1, so a value of 0 matches no
        // case and nothing is swapped.
        switch (weaponData.type)
        {
            case Type.PrimaryWeapon:

                exchangeWeapon(UI_GameCanvas.controller.EquipmentPanel.PrimaryWeapon, useItem);
                break;
            case Type.SecondWeapon:
                exchangeWeapon(UI_GameCanvas.controller.EquipmentPanel.SecondWeapon, useItem);
                break;
            case Type.MeleeWeapon:
                exchangeWeapon(UI_GameCanvas.controller.EquipmentPanel.MeleeWeapon, useItem);
                break;
        }

        people.CalculatePeopleParameters();
    }

}
