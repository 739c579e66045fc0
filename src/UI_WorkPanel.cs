/*
 * A crafting panel. Start names each item button and gives it the product sprite for the six
 * manual categories. A category click sets manualIndex, and an item click sets selectIndex from
 * the button name's suffix. getManual builds the recipe for those indexes, adjusted by the
 * character's cooking, making or treatment stats. getManualPrint renders it and enables making
 * only when everything is available. Making runs a 30-second countdown at 10x speed, then consumes
 * resources and fills the result slot.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_WorkPanel : MonoBehaviour {
    public Text needResourcesTxt;
    /// <summary>
    /// Index within the current category, parsed from the clicked button's name.
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// Selected category, also used to pick the making sound.
    /// </summary>
    private int manualIndex;
    
    public Button makeBtn;

    [Space(10)]
    public Item makeItemResult;

    [Space(10)]
    public GameObject makeStateObj;
    public Image makeDownTimeImg;

    [Space(10)]
    public GameObject[] makeTypePanels;
    [Space(10)]
    public GameObject[] makeFoodItems;
    [Space(10)]
    public GameObject[] makeEquipmentItems;
    [Space(10)]
    public GameObject[] makeWeaponItems;    
    [Space(10)]
    public GameObject[] makeMedicineItems;
    [Space(10)]
    public GameObject[] makeNaturalsItems;
    [Space(10)]
    public GameObject[] makeToolItems;

    [Space(10)]
    [Header("Sound")]
    public AudioSource soundAudio;
    public AudioClip[] makeSounds; 

    private bool isChinese;
    void Start()
    {
        isChinese = DRADELIX.LocalizationManager.instance.IsChinese();

        // Resets the result slot at startup; getManualPrint keeps the make button disabled while
        // that slot holds a resourceObj.
        makeItemResult.ResetGridItem(true);

        // 食物
        for (int j = 0; j < ProductionManual.Instance.manualFoods.Length; j++)
        {
            // Appends "_j" to each button name, and OnItemClick reads the second '_'-separated
            // part back. A button named "Item_2" would become "Item_2_0" and parse as 2. Each
            // button array needs at least as many entries as its manual list.
            makeFoodItems[j].name = makeFoodItems[j].name + "_" + j;
            // GetComponentsInChildren includes the button's own Image, so index 1 is the next
            // Image in the hierarchy, which shows the product sprite.
            makeFoodItems[j].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualFoods[j].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }

        // 裝備
        for (int j = 0; j < ProductionManual.Instance.manualEquipments.Length; j++)
        {
            makeEquipmentItems[j].name = makeEquipmentItems[j].name + "_" + j;
            makeEquipmentItems[j].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualEquipments[j].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }

        // 武器
        for (int j = 0; j < ProductionManual.Instance.manualWeapons.Length; j++)
        {
            makeWeaponItems[j].name = makeWeaponItems[j].name + "_" + j;
            makeWeaponItems[j].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualWeapons[j].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
        
        // 醫療
        for (int j = 0; j < ProductionManual.Instance.manualMedicines.Length; j++)
        {
            makeMedicineItems[j].name = makeMedicineItems[j].name + "_" + j;
            makeMedicineItems[j].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualMedicines[j].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }

        // 自然
        for (int j = 0; j < ProductionManual.Instance.manualNaturals.Length; j++)
        {
            makeNaturalsItems[j].name = makeNaturalsItems[j].name + "_" + j;
            makeNaturalsItems[j].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualNaturals[j].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
        
        // 工具
        for (int j = 0; j < ProductionManual.Instance.manualTools.Length; j++)
        {
            makeToolItems[j].name = makeToolItems[j].name + "_" + j;
            makeToolItems[j].GetComponentsInChildren<Image>()[1].sprite = ProductionManual.Instance.manualTools[j].ProduceObject.GetComponent<SpriteRenderer>().sprite;
        }
    }

    public void OnOpenWorkPanel()
    {
        gameObject.SetActive(true);

        // Opens the backpack next to the panel so resources are visible while crafting.
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel();

        needResourcesTxt.text = string.Empty;
        // Stays disabled until an item click runs getManualPrint.
        makeBtn.interactable = false;
    }

    public void OnCloseWorkPanel()
    {
        gameObject.SetActive(false);
        UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel(true);
    }

    public void OnMakeTypeClick(int index)
    {
        // The index follows the order of makeTypePanels and the cases in getManual: 0 food, 1
        // equipment, 2 weapons, 3 medicine, 4 naturals, 5 tools.
        for (int i = 0; i < makeTypePanels.Length; i++)
        {
            if (index == i)
            {
                makeTypePanels[i].SetActive(true);
                manualIndex = i;
            }
            else
            {
                makeTypePanels[i].SetActive(false);
            }
        }
    }

    public void OnItemClick(GameObject obj)
    {
        // For example, a button named "Food_3" sets selectIndex to 3.
        selectIndex = int.Parse(obj.name.Split(new char[] { '_' })[1]);

        needResourcesTxt.text = getManualPrint(getManual());
    }

    ProductionManual.Manual getManual(){
        switch (manualIndex)
        {
            case 0:
                ProductionManual.Manual tempFood = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualFoods[selectIndex]);
                // Food output is multiplied by 1 + Cooking, so a base count of 2 with Cooking 1
                // makes 4.
                tempFood.ProduceCount = tempFood.ProduceCount * (1 + CareerController.Instance.people.peopleData.Cooking);
                return tempFood;
            case 1:
                ProductionManual.Manual tempEquipment = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualEquipments[selectIndex]);
                for (int i = 0; i < tempEquipment.NeedResources.Length; i++)
                {
                    // Each requirement is cut by Make tenths and rounded, but never below 1 or
                    // above the original count. For example, 5 needed with Make 2 gives round(5 ×
                    // 0.8) = 4.
                    tempEquipment.NeedResources[i].NeedCount = Mathf.Clamp(Mathf.RoundToInt(tempEquipment.NeedResources[i].NeedCount * (1 - CareerController.Instance.people.peopleData.Make/10f)) , 1f, tempEquipment.NeedResources[i].NeedCount);
                }
                return tempEquipment;
            case 2:
                // Weapons, naturals and tools return the manual's own entries with no stat
                // adjustment.
                return ProductionManual.Instance.manualWeapons[selectIndex];
            case 3:
                ProductionManual.Manual tempMedicines = ProductionManual.Instance.GetNewManual(ProductionManual.Instance.manualMedicines[selectIndex]);
                // Medicine output scales by 1 + Treatment, the same way food scales by Cooking.
                tempMedicines.ProduceCount = tempMedicines.ProduceCount * (1 + CareerController.Instance.people.peopleData.Treatment);
                return tempMedicines;
            case 4:
                return ProductionManual.Instance.manualNaturals[selectIndex];
            case 5:
                return ProductionManual.Instance.manualTools[selectIndex];
        }

        // Any manualIndex outside 0 to 5 gives null.
        return null;
    }

    public void OnMakeClick()
    {
        Debug.Log("Make " + selectIndex);

        StartCoroutine(IE_make());
    }

    IEnumerator IE_make(){
        makeStateObj.SetActive(true);
        soundAudio.clip = makeSounds[manualIndex];
        soundAudio.Play();
        // The 30-second countdown uses scaled deltaTime, so at 10x it takes about 3 real seconds.
        Time.timeScale = 10;

        float downTime = 30;
        while(downTime > 0){
            downTime -= Time.deltaTime;
            makeDownTimeImg.fillAmount = downTime / 30;
            yield return new WaitForSeconds(Time.deltaTime);
        }
 
        Time.timeScale = 1;
        makeStateObj.SetActive(false);
        soundAudio.Stop();
        // Passes +5, the opposite sign from what sleeping passes.
        CareerController.Instance.people.ResetFatigue(5);

        // getManual runs again when making ends, so the recipe uses the stats and indexes current
        // at that point. The text is rebuilt afterwards, and because the result slot is now
        // filled, the button stays disabled.
        makeManual(getManual());
        needResourcesTxt.text = getManualPrint(getManual());
    }

    void makeManual(ProductionManual.Manual manual)
    {
        foreach (var item in manual.NeedResources)
        {
            // Passes true here as the consuming step of making, while getManualPrint passes false
            // only to check availability.
            UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(item.NeedObjs.GetComponent<BaseObject>().ID, item.NeedCount, true);
        }

        if(manual.UseSpecialObject != null){
            // The special object is consumed by SpecialConsume, although getManualPrint only
            // checks that one of it is present.
            UI_GameCanvas.controller.BackpackPanel.ConsumeResourceByName(manual.UseSpecialObject.GetComponent<BaseObject>().ID, manual.SpecialConsume);
        }

        // Places the product's sprite, count and prefab into the result slot.
        makeItemResult.ResetGridItem(true, manual.ProduceObject.GetComponent<SpriteRenderer>().sprite, manual.ProduceCount.ToString(), manual.ProduceObject, 1f);
    }

    string getManualPrint(ProductionManual.Manual manual)
    { 
        string str = string.Empty;
        if(isChinese){
            str = "需要：";
        }else{
            str = "Need: ";
        }
        
        // The button starts enabled, and any missing requirement below turns it off, so a single
        // shortfall blocks making.
        makeBtn.interactable = true;
        
        if(manual.UseSpecialObject != null){
            if(UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(manual.UseSpecialObject.GetComponent<BaseObject>().ID,1f, false)){
                if(isChinese){
                    str += manual.UseSpecialObject.GetComponent<BaseObject>().NameCN + ",";
                }else{
                    str += manual.UseSpecialObject.GetComponent<BaseObject>().NameEN + ",";
                }
            }else{
                if(isChinese){
                    // A missing special object is listed in orange-red rich text instead of being
                    // left out.
                    str += "<color=#ff7030>" + manual.UseSpecialObject.GetComponent<BaseObject>().NameCN + "</color>,";
                }else{
                    str += "<color=#ff7030>" + manual.UseSpecialObject.GetComponent<BaseObject>().NameEN + "</color>,";
                }
                makeBtn.interactable = false;
            }
            
        }

        foreach (var item in manual.NeedResources)
        {
            BaseObject bo = item.NeedObjs.GetComponent<BaseObject>();
            // Counts are checked against the recipe after the stat adjustments in getManual.
            if(UI_GameCanvas.controller.BackpackPanel.IsHaveTheResource(bo.ID, item.NeedCount, false)){
                if(isChinese){
                    str += bo.NameCN + "x" + item.NeedCount + ",";
                }else{
                    str += bo.NameEN + " x " + item.NeedCount + ",";
                }
            }else{
                if(isChinese){
                    str += "<color=#ff7030>" + bo.NameCN + "x" + item.NeedCount + "</color>,";
                }else{
                    str += "<color=#ff7030>" + bo.NameEN + " x " + item.NeedCount + "</color>,";
                }
                makeBtn.interactable = false;
            }
        }
        if(isChinese){
            str += "\n制作：";
        }else{
            str += "\nProduce:";
        }
        if(isChinese){
            str +=  "<color=#E8C85CFF>" + manual.ProduceObject.GetComponent<BaseObject>().NameCN + "x" + manual.ProduceCount + "</color>";
        }else{
            str +=  "<color=#E8C85CFF>" + manual.ProduceObject.GetComponent<BaseObject>().NameEN + " x " + manual.ProduceCount + "</color>";
        }

        // 不能操作時不能按
        if(!CareerController.Instance.people.IsCanOperation() || makeItemResult.resourceObj != null){
            makeBtn.interactable = false;
        }

        return str;
    }
}
