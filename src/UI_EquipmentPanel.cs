/*
 * Shows the character's worn equipment and weapons in fixed slots and adds up their stats for
 * other code. Awake groups the seven equipment slots and three weapon slots into lists and fills
 * them from saved data by list position. The stat getters then add up the data of each occupied
 * slot. Opening or closing this panel also opens or closes the backpack panel, and closing saves
 * game data. The loss methods wear down the completeness of worn items and of the weapon that was
 * used.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_EquipmentPanel : MonoBehaviour
{
    public Text nameTxt;
    [Space(10)]
    public Item HatItem;
    public Item ClothesItem;
    public Item TrousersItem;
    public Item ShoesItem;
    public Item BodyArmorItem;
    public Item KnapsackItem;
    public Item EyeItem;
    [Space(10)]
    public Item PrimaryWeapon;
    public Item SecondWeapon;
    public Item MeleeWeapon;
    [Space(10)]
    public Text attackTxt;
    public Text defenseTxt;
    public Text moveSpeedTxt;

    public List<Item> equipmentItems;
    public List<Item> weaponItems;
    private void Awake ()
    {
        equipmentItems = new List<Item> ();
        // The order of these Add calls is the saved-data index: the hat is 0 and the eye slot is
        // 6, and the weapon list runs primary, second, melee. Changing the order would load saved
        // items into the wrong slots.
        equipmentItems.Add (HatItem);
        equipmentItems.Add (ClothesItem);
        equipmentItems.Add (TrousersItem);
        equipmentItems.Add (ShoesItem);
        equipmentItems.Add (BodyArmorItem);
        equipmentItems.Add (KnapsackItem);
        equipmentItems.Add (EyeItem);

        weaponItems = new List<Item> ();
        weaponItems.Add (PrimaryWeapon);
        weaponItems.Add (SecondWeapon);
        weaponItems.Add (MeleeWeapon);

        //每次进入显示
        for (int i = 0; i < equipmentItems.Count; i++) {
            equipmentItems[i].ResetGridItem (DataManager.Instance.GetEquipmentItemData (i));
        }
        for (int i = 0; i < weaponItems.Count; i++) {
            weaponItems[i].ResetGridItem (DataManager.Instance.GetWeaponItemData (i));
        }
    }

    public void OnOpenBackpackPanel ()
    {
        gameObject.SetActive (true);
        // The backpack panel opens with this one, so both are visible together.
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel();
        nameTxt.text = DataManager.Instance.GetPlayerName();
    }
    public void OnCloseBackpackPanel ()
    {
        // Game data is saved before the panels close, and the backpack also closes with saving
        // enabled.
        DataManager.Instance.SaveGameData ();
        gameObject.SetActive (false);
        UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel (true);
    }

    /// <summary>
    /// Adds one Weight per occupied slot among all ten, without multiplying by a count as the
    /// backpack does. Returns 0 when nothing is worn.
    /// </summary>
    public float GetEquipmentUseWeight ()
    {
        float weight = 0;
        if (HatItem.resourceObj) {
            weight += HatItem.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (ClothesItem.resourceObj) {
            weight += ClothesItem.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (TrousersItem.resourceObj) {
            weight += TrousersItem.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (ShoesItem.resourceObj) {
            weight += ShoesItem.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (BodyArmorItem.resourceObj) {
            weight += BodyArmorItem.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (KnapsackItem.resourceObj) {
            weight += KnapsackItem.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (EyeItem.resourceObj) {
            weight += EyeItem.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (PrimaryWeapon.resourceObj) {
            weight += PrimaryWeapon.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (SecondWeapon.resourceObj) {
            weight += SecondWeapon.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        if (MeleeWeapon.resourceObj) {
            weight += MeleeWeapon.resourceObj.GetComponent<BaseObject> ().Weight;
        }
        return weight;
    }

    /// <summary>
    /// 重置角色显示数据
    /// </summary>
    /// <param name="p"></param>
    public void ResetPeopleDataInEquipment (People p)
    {
        // Only writes the given values into the text fields; nothing is computed here.
        attackTxt.text = p.attack.ToString ();
        defenseTxt.text = p.defense.ToString ();
        moveSpeedTxt.text = p.moveSpeed.ToString ();
    }

    /// <summary>
    /// 获取装备提供的总防御力
    /// </summary>
    /// <returns></returns>
    public float GetEquipmentsDefense ()
    {
        float defense = 0;
        for (int i = 0; i < equipmentItems.Count; i++) {
            if (equipmentItems[i].resourceObj) {
                // An occupied equipment slot is expected to hold an object with an Equipment
                // component, whose Defense is added.
                defense += equipmentItems[i].resourceObj.GetComponent<Equipment> ().equipmentData.Defense;
            }
        }
        return defense;
    }
 
    /// <summary>
    /// 获取装备提供的总暖度
    /// </summary>
    /// <returns></returns>
    public float GetEquipmentsWarm(){
                float Warm = 0;
        for (int i = 0; i < equipmentItems.Count; i++) {
            if (equipmentItems[i].resourceObj) {
                Warm += equipmentItems[i].resourceObj.GetComponent<Equipment> ().equipmentData.Warm;
            }
        }
        return Warm;
    }

    /// <summary>
    /// 获取装备提供的总额外移动速度
    /// </summary>
    /// <returns></returns>
    public float GetEquipmentsMoveSpeed(){
        float speed = 0;
        for (int i = 0; i < equipmentItems.Count; i++) {
            if (equipmentItems[i].resourceObj) {
                speed += equipmentItems[i].resourceObj.GetComponent<Equipment> ().equipmentData.AdditionalMoveSpeed;
            }
        }
        return speed;
    }

    /// <summary>
    /// 获取装备提供的总额外背包栏位
    /// </summary>
    /// <returns></returns>
    public int GetEquipmentsBackpackGridCount(){
        int count = 0;
        for (int i = 0; i < equipmentItems.Count; i++) {
            if (equipmentItems[i].resourceObj) {
                // Returns the sum of AdditionalGrid over occupied equipment slots, or 0 when none
                // are occupied.
                count += equipmentItems[i].resourceObj.GetComponent<Equipment> ().equipmentData.AdditionalGrid;
            }
        }
        return count;
    }

    /// <summary>
    /// 获取角色视野
    /// </summary>
    /// <returns></returns>
    public float GetSightDistance(){
        float d = 0;
        for (int i = 0; i < equipmentItems.Count; i++) {
            if (equipmentItems[i].resourceObj) {
                d += equipmentItems[i].resourceObj.GetComponent<Equipment> ().equipmentData.AdditionalSightDistance;
            }
        }
        return d;
    }

    /// <summary>
    /// 获取武器提供的总攻击力
    /// </summary>
    /// <returns></returns>
    public float GetWeaponsAttack(){
        float attack = 0;
        for (int i = 0; i < weaponItems.Count; i++) {
            if (weaponItems[i].resourceObj) {
                // Only the three weapon slots count here, and each occupied one adds its weapon's
                // Attack.
                attack += weaponItems[i].resourceObj.GetComponent<Weapon> ().weaponData.Attack;
            }
        }
        return attack;
    }

    /// <summary>
    /// 重置角色所有装备消耗
    /// </summary>
    public void ResetEquipmentLoss(float loss)
    {
        // The loss is split over the slots by fixed shares, with body armor taking the most. A
        // loss of 10 wears body armor by 6, clothes by 2, trousers by 1.5, the hat by 0.3, shoes
        // by 0.2 and the knapsack by 0.1.
        HatItem.ReduceItemComplete(loss * 0.03f);
        ClothesItem.ReduceItemComplete(loss * 0.20f);
        TrousersItem.ReduceItemComplete(loss * 0.15f);
        ShoesItem.ReduceItemComplete(loss * 0.02f);
        BodyArmorItem.ReduceItemComplete(loss * 0.6f);
        KnapsackItem.ReduceItemComplete(loss * 0.01f);
    }

    public void ResetWeaponLoss(Weapon.Type type)
    {
        // Only the weapon type that was used wears down. Melee wears fastest at 0.02 per call,
        // against 0.008 for the second weapon and 0.005 for the primary.
        switch(type){
            case Weapon.Type.PrimaryWeapon:
                PrimaryWeapon.ReduceItemComplete(0.005f);
            break;
            case Weapon.Type.SecondWeapon:
                SecondWeapon.ReduceItemComplete(0.008f);
            break;
            case Weapon.Type.MeleeWeapon:
                MeleeWeapon.ReduceItemComplete(0.02f);
            break;
        }
    }
}
