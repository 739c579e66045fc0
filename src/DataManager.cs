/*
 * Reads and writes the saved game through PlayerPrefs, one key per value. The getters supply
 * defaults for a first run, and several of those defaults come from the currently selected
 * character. SaveGameData gathers the day and time, map and player positions, character stats, and
 * every equipment, weapon and backpack slot from the running controllers. It writes them under the
 * same keys the getters read. Positions are stored as text and parsed back by toVector.
 */
using System.Globalization;
using UnityEngine;
using DRADELIX;


public class DataManager : SingletonMonoBehaviour<DataManager>
{

    public DataManager()
    {
    }

    public string GetPlayerName()
    {
        return PlayerPrefs.GetString("KEY_PLAYER_NAME", string.Empty);
    }
    public void SavePlayerName(string name)
    {
        PlayerPrefs.SetString("KEY_PLAYER_NAME", name);
    }

    public bool IsHaveSurvivalLife()
    {
        // The -1 default makes an unset key read as false; only a stored 1 reads as true.
        return PlayerPrefs.GetInt("KEY_HAVE_SURVIVAL_LIFE", -1) == 1;
    }
    public void SaveHaveSurvivalLife()
    {
        PlayerPrefs.SetInt("KEY_HAVE_SURVIVAL_LIFE", 1);
    }

    public int GetCharacterIndex()
    {
        return PlayerPrefs.GetInt("KEY_CHARACTER_INDEX", 0);
    }
    public void SaveCharacterIndex(int index)
    {
        PlayerPrefs.SetInt("KEY_CHARACTER_INDEX", index);
    }

    public int GetSurvivalDayCount()
    {
        return PlayerPrefs.GetInt("KEY_SURVIVAL_DAY_COUNT", 1);
    }

    public float GetTimeInDay()
    {
        return PlayerPrefs.GetFloat("KEY_TIME_IN_DAY", 0);
    }

    public Vector3 GetPlayerPosition()
    {
        // toVector turns this default into (0.86, 0.83, 90).
        string position_string = PlayerPrefs.GetString("KEY_PLAYER_POSITION", "(0.86,0.83,90)");

        return toVector(position_string);
    }

    public Vector3 GetMapPosition()
    {
        // This default has no parentheses; Trim leaves it unchanged, and it yields (0.5, 0.5, 0).
        string position_string = PlayerPrefs.GetString("KEY_MAP_POSITION", "0.5,0.5,0");

        return toVector(position_string);
    }

    private Vector3 toVector(string vector_str)
    {
        // Accepts text with or without surrounding parentheses. The space after each comma in
        // Vector3.ToString output still parses, because float.Parse allows leading white space.
        // Fewer than three parts throws.
        string[] strs = vector_str.Trim('(', ')').Split(',');

        return new Vector3(float.Parse(strs[0], CultureInfo.InvariantCulture), float.Parse(strs[1], CultureInfo.InvariantCulture), float.Parse(strs[2], CultureInfo.InvariantCulture));
    }

    public float GetHP()
    {
        // The fallback argument is evaluated on every call, even when the key exists.
        // CareerController.Instance.people must therefore be set before this getter and the next
        // two run.
        return PlayerPrefs.GetFloat("KEY_HP", CareerController.Instance.people.peopleData.HP);
    }

    public float GetSatiety()
    {
        return PlayerPrefs.GetFloat("KEY_SATIETY", CareerController.Instance.people.peopleData.Satiety);
    }

    public float GetThirsty()
    {
        return PlayerPrefs.GetFloat("KEY_THIRSTY", CareerController.Instance.people.peopleData.Thirsty);
    }

    public float GetFatigue()
    {
        return PlayerPrefs.GetFloat("KEY_FATIGUE", 0);
    }

    public People.AdditionalStatus GetAdditionalStateus()
    {
        // Stored as the enum's integer value; 0 comes back when nothing has been saved.
        return (People.AdditionalStatus)PlayerPrefs.GetInt("KEY_ADDITIONAL_STATUS", 0);
    }

    public string GetEquipmentItemData(int index)
    {
        // Returns an empty string for a slot never saved; a saved slot holds the text from
        // Item.GetItemFormatData.
        return PlayerPrefs.GetString("KEY_EQUIPMENT_" + index.ToString(), string.Empty);
    }

    public string GetWeaponItemData(int index)
    {
        return PlayerPrefs.GetString("KEY_WEAPON_" + index.ToString(), string.Empty);
    }

    public string GetBackpackItemData(int index)
    {
        return PlayerPrefs.GetString("KEY_BACKPACK_" + index.ToString(), string.Empty);
    }

    public void DeleteAllData()
    {
        // Clears every PlayerPrefs key of the application, not only the keys used here.
        PlayerPrefs.DeleteAll();
    }

    public void SaveGameData()
    {
        //Time
        PlayerPrefs.SetInt("KEY_SURVIVAL_DAY_COUNT", TimeController.Instance.survivalDayCount);
        PlayerPrefs.SetFloat("KEY_TIME_IN_DAY", TimeController.Instance.timeInDay);
        //Map
        PlayerPrefs.SetString("KEY_MAP_POSITION", UI_GameCanvas.controller.GetMapMove().ToString("R"));
        PlayerPrefs.SetString("KEY_PLAYER_POSITION", CareerController.Instance.people.transform.position.ToString("R"));
        //People
        PlayerPrefs.SetFloat("KEY_HP", CareerController.Instance.people.HP);
        PlayerPrefs.SetFloat("KEY_SATIETY", CareerController.Instance.people.satiety);
        PlayerPrefs.SetFloat("KEY_THIRSTY", CareerController.Instance.people.thirsty);
        PlayerPrefs.SetFloat("KEY_FATIGUE", CareerController.Instance.people.fatigue);
        PlayerPrefs.SetInt("KEY_ADDITIONAL_STATUS", (int)CareerController.Instance.people.additionalStatus);
        //Backpack
        for (int i = 0; i < UI_GameCanvas.controller.EquipmentPanel.equipmentItems.Count; i++)
        {
            Item item = UI_GameCanvas.controller.EquipmentPanel.equipmentItems[i];

            PlayerPrefs.SetString("KEY_EQUIPMENT_" + i.ToString(), item.GetItemFormatData());
        }
        for (int i = 0; i < UI_GameCanvas.controller.EquipmentPanel.weaponItems.Count; i++)
        {
            Item item = UI_GameCanvas.controller.EquipmentPanel.weaponItems[i];

            PlayerPrefs.SetString("KEY_WEAPON_" + i.ToString(), item.GetItemFormatData());
        }
        for (int i = 0; i < UI_GameCanvas.controller.BackpackPanel.items.Length; i++)
        {
            Item item = UI_GameCanvas.controller.BackpackPanel.items[i];

            PlayerPrefs.SetString("KEY_BACKPACK_" + i.ToString(), item.GetItemFormatData());
        }

    }



}
