/*
 * Holds crafting recipes per category, set in the Inspector. Each recipe lists the needed
 * resources with counts, the product with its count, and a special object with its consumption.
 * GetNewManual hands out working copies of a recipe.
 */
using UnityEngine;
using DRADELIX;
public class ProductionManual : SingletonMonoBehaviour<ProductionManual>
{
    [Space(10)]
    public Manual[] manualFoods;
    [Space(10)]
    public Manual[] manualEquipments;
    [Space(10)]
    public Manual[] manualWeapons;
    [Space(10)]
    public Manual[] manualMedicines;
    [Space(10)]
    public Manual[] manualNaturals;
    [Space(10)]
    public Manual[] manualTools;

    [System.Serializable]
    public class NeedResource
    {
        public GameObject NeedObjs;//需要物品
        public float NeedCount;//需要数量
    }

    [System.Serializable]
    public class Manual
    {
        public NeedResource[] NeedResources;//需要物品
        [Space(5)]
        public GameObject ProduceObject;//生产物品
        public float ProduceCount = 1;//生产数量
        [Space(5)]
        public GameObject UseSpecialObject;//需要的特有生产材料，如篝火，炼丹炉等
        public float SpecialConsume = 2;//需要的特有生产材料的消耗量
    }



    /// <summary>
    /// Copies a recipe with new NeedResource entries, so changing counts on the copy leaves the
    /// Inspector data untouched. GameObject references are shared, not cloned, and a null
    /// NeedResources array throws.
    /// </summary>
    public Manual GetNewManual(Manual manual)
    {
        Manual newManual = new Manual();

        NeedResource[] newNeedResources = new NeedResource[manual.NeedResources.Length];

        for (int i = 0; i < manual.NeedResources.Length; i++)
        {
            NeedResource nr = new NeedResource();

            nr.NeedObjs = manual.NeedResources[i].NeedObjs;
            nr.NeedCount = manual.NeedResources[i].NeedCount;
            newNeedResources[i] = nr;
        }

        newManual.NeedResources = newNeedResources;

        newManual.ProduceObject = manual.ProduceObject;
        newManual.ProduceCount = manual.ProduceCount;
        newManual.UseSpecialObject = manual.UseSpecialObject;
        newManual.SpecialConsume = manual.SpecialConsume;

        return newManual;
    }
}
