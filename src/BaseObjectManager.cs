/*
 * Builds a lookup from each prefab's BaseObject ID to the prefab itself. The prefabs come from
 * eight category lists assigned in the Inspector, and a static instance lets other code fetch a
 * prefab by ID. Awake fills the lookup, so GetResourceByName works only after this component has
 * awakened. The other methods are context-menu commands that write tab-separated text tables into
 * an Output folder under the project's data path. Each table holds either one category's stats or
 * every prefab's names and IDs, read from the same lists that feed the lookup.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DRADELIX;

public class BaseObjectManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance awakens, the last one replaces the earlier ones.
    /// </summary>
    public static BaseObjectManager Instance;

    /// <summary>
    /// Keyed by BaseObject.ID across all categories; only Awake adds entries.
    /// </summary>
    private Dictionary<string, GameObject> baseObjects;

    /// <summary>
    /// Each list holds prefabs that carry a BaseObject component; the headers only label the groups
    /// in the Inspector.
    /// </summary>
    [Header("将所有食物赋值")]
    public List<GameObject> ObjFoodList;
    [Header("将所有饮品赋值")]
    public List<GameObject> ObjDrinkList;
    [Header("将所有装备赋值")]
    public List<GameObject> ObjEquipmentList;
    [Header("将所有武器赋值")]
    public List<GameObject> ObjWeaponList;
    [Header("将所有药品赋值")]
    public List<GameObject> ObjMedicineList;
    [Header("将所有资源赋值")]
    public List<GameObject> ObjNaturalsList;
    [Header("将所有工具赋值")]
    public List<GameObject> ObjToolList;
    [Header("将所其它资源赋值")]
    public List<GameObject> ObjOtherList;

    private void Awake()
    {
        Instance = this;

        // Every prefab needs a BaseObject whose ID is unique across all eight lists.
        // Dictionary.Add throws on a repeated key, which stops Awake part way and leaves the later
        // lists unregistered.
        baseObjects = new Dictionary<string, GameObject>();

        for (int i = 0; i < ObjFoodList.Count; i++)
        {
            baseObjects.Add(ObjFoodList[i].GetComponent<BaseObject>().ID, ObjFoodList[i]);
        }
        for (int i = 0; i < ObjDrinkList.Count; i++)
        {
            baseObjects.Add(ObjDrinkList[i].GetComponent<BaseObject>().ID, ObjDrinkList[i]);
        }
        for (int i = 0; i < ObjEquipmentList.Count; i++)
        {
            baseObjects.Add(ObjEquipmentList[i].GetComponent<BaseObject>().ID, ObjEquipmentList[i]);
        }
        for (int i = 0; i < ObjWeaponList.Count; i++)
        {
            baseObjects.Add(ObjWeaponList[i].GetComponent<BaseObject>().ID, ObjWeaponList[i]);
        }
        for (int i = 0; i < ObjMedicineList.Count; i++)
        {
            baseObjects.Add(ObjMedicineList[i].GetComponent<BaseObject>().ID, ObjMedicineList[i]);
        }
        for (int i = 0; i < ObjNaturalsList.Count; i++)
        {
            baseObjects.Add(ObjNaturalsList[i].GetComponent<BaseObject>().ID, ObjNaturalsList[i]);
        }
        for (int i = 0; i < ObjToolList.Count; i++)
        {
            baseObjects.Add(ObjToolList[i].GetComponent<BaseObject>().ID, ObjToolList[i]);
        }
        for (int i = 0; i < ObjOtherList.Count; i++)
        {
            baseObjects.Add(ObjOtherList[i].GetComponent<BaseObject>().ID, ObjOtherList[i]);
        }
    }

    /// <summary>
    /// Takes a BaseObject ID, not a display name. An ID that Awake did not register makes the
    /// indexer throw KeyNotFoundException.
    /// </summary>
    public GameObject GetResourceByName(string id)
    {
        return baseObjects[id];
    }

    /// <summary>
    /// ContextMenu adds this method to the component's menu in the Inspector, so it is run by hand
    /// rather than called from code.
    /// </summary>
    [ContextMenu("OutputFoodDataShow")]
    void OutputFoodDataShow()
    {
        Debug.Log("Output Only Show....");

        List<GameObject> datas = this.ObjFoodList;

        // The Output folder must already exist, because neither File.CreateText nor
        // File.WriteAllLines creates directories.
        string outputPath = Application.dataPath + "/Output/Food.txt";

        StreamWriter writer = null;

        // Creates an empty file when none exists and closes the writer at once, so the later write
        // can open the file.
        if (!File.Exists(outputPath))
        {
            writer = File.CreateText(outputPath);
            writer.Close();
        }

        // One slot for the header row plus one per prefab; three foods give four lines.
        string[] content = new string[datas.Count + 1];

        content[0] = "HP\t\tSatiety\t\tThirsty\t\tFatigue\t\t\tType\t\t\t\tNameCN\t\t\t\tNameEN\t\t\t\tID";
        for (int i = 0; i < datas.Count; i++)
        {
            // Each food prefab needs both a Food and a BaseObject component. The row lists the
            // stats first, then type, both names and the ID, matching the header's column order.
            Food.Data tData = datas[i].GetComponent<Food>().foodData;
            BaseObject baseObject = datas[i].GetComponent<BaseObject>();

            content[i + 1] = tData.HP + "\t\t\t" + tData.Satiety + "\t\t\t" + tData.Thirsty + "\t\t\t" + tData.Fatigue + "\t\t\t" + tData.type + "\t\t\t" + baseObject.NameCN + "\t\t\t" + baseObject.NameEN + "\t\t\t" + baseObject.ID;
        }

        // WriteAllLines replaces any earlier content of the file with these lines.
        File.WriteAllLines(outputPath, content);

        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputDrinkDataShow")]
    void OutputDrinkDataShow()
    {
        Debug.Log("Output Only Show....");

        // Drinks are read through the Food component's foodData. Every drink prefab must therefore
        // carry a Food component, and the table uses the food export's columns.
        List<GameObject> datas = this.ObjDrinkList;

        string outputPath = Application.dataPath + "/Output/Drink.txt";

        StreamWriter writer = null;

        if (!File.Exists(outputPath))
        {
            writer = File.CreateText(outputPath);
            writer.Close();
        }

        string[] content = new string[datas.Count + 1];

        content[0] = "HP\t\tSatiety\t\tThirsty\t\tFatigue\t\t\tType\t\t\t\tNameCN\t\t\t\tNameEN\t\t\t\tID";
        for (int i = 0; i < datas.Count; i++)
        {
            Food.Data tData = datas[i].GetComponent<Food>().foodData;
            BaseObject baseObject = datas[i].GetComponent<BaseObject>();

            content[i + 1] = tData.HP + "\t\t\t" + tData.Satiety + "\t\t\t" + tData.Thirsty + "\t\t\t" + tData.Fatigue + "\t\t\t" + tData.type + "\t\t\t" + baseObject.NameCN + "\t\t\t" + baseObject.NameEN + "\t\t\t" + baseObject.ID;
        }

        File.WriteAllLines(outputPath, content);

        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputEquipmentDataShow")]
    void OutputEquipmentDataShow()
    {
        Debug.Log("Output Only Show....");

        List<GameObject> datas = this.ObjEquipmentList;

        string outputPath = Application.dataPath + "/Output/Equipment.txt";

        StreamWriter writer = null;

        if (!File.Exists(outputPath))
        {
            writer = File.CreateText(outputPath);
            writer.Close();
        }

        string[] content = new string[datas.Count + 1];

        // The Grid, MoveSpeed and Distance columns hold AdditionalGrid, AdditionalMoveSpeed and
        // AdditionalSightDistance from the equipment data.
        content[0] = "Defense\t\tWarm\t\tGrid\t\tMoveSpeed\t\tDistance\t\tType\t\tNameCN\t\tNameEN\t\tID";
        for (int i = 0; i < datas.Count; i++)
        {
            Equipment.Data tData = datas[i].GetComponent<Equipment>().equipmentData;
            BaseObject baseObject = datas[i].GetComponent<BaseObject>();

            content[i + 1] = tData.Defense + "\t\t\t" + tData.Warm + "\t\t\t" + tData.AdditionalGrid + "\t\t\t" + tData.AdditionalMoveSpeed + "\t\t\t" + tData.AdditionalSightDistance + "\t\t\t" + tData.type + "\t\t\t" + baseObject.NameCN + "\t\t\t" + baseObject.NameEN + "\t\t\t" + baseObject.ID;
        }

        File.WriteAllLines(outputPath, content);

        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputWeaponDataShow")]
    void OutputWeaponDataShow()
    {
        Debug.Log("Output Only Show....");

        List<GameObject> datas = this.ObjWeaponList;

        string outputPath = Application.dataPath + "/Output/Weapon.txt";

        StreamWriter writer = null;

        if (!File.Exists(outputPath))
        {
            writer = File.CreateText(outputPath);
            writer.Close();
        }

        string[] content = new string[datas.Count + 1];

        content[0] = "Attack\t\tInterval\t\tDistance\t\tType\t\tNameCN\t\tNameEN\t\tID";
        for (int i = 0; i < datas.Count; i++)
        {
            // Attack, Interval and Distance come from the Weapon component's weaponData.
            Weapon.Data tData = datas[i].GetComponent<Weapon>().weaponData;
            BaseObject baseObject = datas[i].GetComponent<BaseObject>();

            content[i + 1] = tData.Attack + "\t\t\t" + tData.Interval + "\t\t\t" + tData.Distance + "\t\t\t" + tData.type + "\t\t\t" + baseObject.NameCN + "\t\t\t" + baseObject.NameEN + "\t\t\t" + baseObject.ID;
        }

        File.WriteAllLines(outputPath, content);

        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputMedicineDataShow")]
    void OutputMedicineDataShow()
    {
        Debug.Log("Output Only Show....");

        List<GameObject> datas = this.ObjMedicineList;

        string outputPath = Application.dataPath + "/Output/Medicine.txt";

        StreamWriter writer = null;

        if (!File.Exists(outputPath))
        {
            writer = File.CreateText(outputPath);
            writer.Close();
        }

        string[] content = new string[datas.Count + 1];

        // Medicine rows carry only HP and Fatigue before the type, names and ID.
        content[0] = "HP\t\tFatigue\t\t\tType\t\t\t\tNameCN\t\t\t\tNameEN\t\t\t\tID";
        for (int i = 0; i < datas.Count; i++)
        {
            Medicine.Data tData = datas[i].GetComponent<Medicine>().medicineData;
            BaseObject baseObject = datas[i].GetComponent<BaseObject>();

            content[i + 1] = tData.HP + "\t\t\t" + tData.Fatigue + "\t\t\t" + tData.type + "\t\t\t" + baseObject.NameCN + "\t\t\t" + baseObject.NameEN + "\t\t\t" + baseObject.ID;
        }

        File.WriteAllLines(outputPath, content);

        Debug.Log("Output Finish!");
    }

    [ContextMenu("OutputBaseObjectDataShow")]
    void OutputBaseObjectDataShow()
    {
        Debug.Log("Output Only Show....");

        // Combines every category in the order drinks, foods, medicine, weapons, equipment,
        // naturals, tools, other. This differs from the order Awake registers them in, and the
        // rows follow this order.
        List<GameObject> datas = new List<GameObject>();

        datas.AddRange(ObjDrinkList);
        datas.AddRange(ObjFoodList);
        datas.AddRange(ObjMedicineList);
        datas.AddRange(ObjWeaponList);
        datas.AddRange(ObjEquipmentList);
        datas.AddRange(ObjNaturalsList);
        datas.AddRange(ObjToolList);
        datas.AddRange(ObjOtherList);

        string outputPath = Application.dataPath + "/Output/BaseObject.txt";

        StreamWriter writer = null;

        if (!File.Exists(outputPath))
        {
            writer = File.CreateText(outputPath);
            writer.Close();
        }

        string[] content = new string[datas.Count + 1];

        content[0] = "NameCN\t\t\t\t\t\t\t\tNameEN\t\t\t\t\t\t\t\tID";
        for (int i = 0; i < datas.Count; i++)
        {
            BaseObject baseObject = datas[i].GetComponent<BaseObject>();

            // PadRight widens each field to at least 25 or 50 characters so the columns line up.
            // Longer values are kept whole and push later columns right. A null name or ID throws
            // here.
            content[i + 1] = baseObject.NameCN.PadRight(25) + "\t\t\t" + baseObject.NameEN.PadRight(50) + "\t\t\t" + baseObject.ID.PadRight(50);
        }

        File.WriteAllLines(outputPath, content);

        Debug.Log("Output Finish!");
    }
}
