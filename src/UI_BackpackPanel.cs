/*
 * Runs the backpack grid. Each slot holds a resource object and a count, and the count is stored
 * as the text of the slot's count label, so every method reads it back with float.Parse. Clicking
 * a slot stores its index in selectIndex. resetBackpackStateBySeleted then moves the selection
 * marker there and enables the use, split and break-up buttons that fit that resource. Use, split,
 * delete, break-up, adding and consuming all change slot contents, then call checkItemCount to
 * empty any slot that reached zero. They end with ResetBackpackUseData, which recomputes carried
 * weight (backpack plus equipment panel) and the used slot count against the character's limits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_BackpackPanel : MonoBehaviour
{
    [System.Serializable]
    public class ResourceObject
    {
        public GameObject resource;
        public string name;
        public float count;
    }

    public Text weightTxt;
    public Text backpackCountTxt;

    [Space (10)]
    public Item[] items;

    [Space (10)]
    public GameObject selectFlagObj;
    public Text selectItemWeightTxt;
    public Text selectItemResourceDescribe;

    [Space (10)]
    public GameObject breakUpPanelObj;
    public GameObject breakUpStateObj;
    public Image breakUpDownTimeImg;
    public Item[] breakUpItemResults;

    [Space (10)]
    public Button splitBtn;
    public Button breakUpBtn;
    public Button useBtn;
    public Text useButtonTxt;
    public Text useButtonCNTxt;
    [HideInInspector]
    public float allWeight;

    [Space (10)]
    [Header ("Sound")]
    public AudioSource soundAudio;
    public AudioClip[] sounds;

    /// <summary>
    /// Index of the last clicked slot, or -1 before any click. A slot counts as selected only while
    /// selectFlagObj is also active and the slot holds a resource; see isSelectItem.
    /// </summary>
    int selectIndex = -1;

    private void Awake ()
    {
        // Each slot name gets an underscore and its array index appended, which OnItemClick parses
        // back. For example, a slot named X at index 3 becomes X_3.
        for (int i = 0; i < items.Length; i++) {
            Item item = items[i];
            item.name = item.name + "_" + i.ToString ();
        }
        //每次进入显示
        for (int i = 0; i < items.Length; i++) {
            // Slots are filled from saved data by array position, so the order of items must match
            // the order of the saved data.
            items[i].ResetGridItem (DataManager.Instance.GetBackpackItemData (i));
        }
    }

    public void OnOpenBackpackPanel ()
    {
        gameObject.SetActive (true);
    }
    public void OnCloseBackpackPanel (bool isSaveData)
    {
        // The flag lets a caller close without persisting. The character panel passes false, and
        // the explore panel passes its result.
        if (isSaveData) {
            DataManager.Instance.SaveGameData ();
        }
        gameObject.SetActive (false);
    }

    public void ResetBackpackUseData ()
    {
        People people = CareerController.Instance.people;
        // Equipment weight is added so the total covers everything carried. For example, 3 units
        // of weight 0.5 in the backpack plus 2 from equipment show 3.50.
        allWeight = getBackpackUseWeight () + UI_GameCanvas.controller.EquipmentPanel.GetEquipmentUseWeight();
        // Above the character's weight limit, the total is wrapped in a rich-text color tag to
        // mark overload.
        if (allWeight > people.weight) {
            weightTxt.text = "<color=#ff7030>"+allWeight.ToString ("0.00") + "</color>" + "/" + people.weight;
        } else {
            weightTxt.text = allWeight.ToString ("0.00") + "/" + people.weight;
        }
        backpackCountTxt.text = getBackpackUseGridCount () + "/" + people.backpackGridCount;
        // Refreshes the buttons and weight of the current selection so they match the new
        // contents.
        resetBackpackStateBySeleted ();
    }

    /// <summary>
    /// 根据装备或者角色属性扩展背包格子
    /// </summary>
    public void ResetNewBackpack (bool isKeepOld = true)
    {
        // Slots below people.backpackGridCount are usable and the rest are locked. Keeping old
        // data re-renders a slot from itself; otherwise the slot is emptied.
        for (int i = 0; i < items.Length; i++) {
            if (i < CareerController.Instance.people.backpackGridCount) {
                //扩展的格子显示已有数据
                if (isKeepOld) {
                    items[i].ResetGridItem (items[i]);
                } else {//根据等级解锁的新增格子显示不显示数据
                    items[i].ResetGridItem (true);
                }
            } else {
                items[i].ResetGridItemLock ();
            }
        }
        // Clears the selection UI. selectIndex keeps its value, but with selectFlagObj hidden,
        // isSelectItem returns false until the next click.
        selectItemWeightTxt.text = "0.00";
        selectFlagObj.SetActive (false);
        selectItemResourceDescribe.text = string.Empty;
        useBtn.interactable = false;
        splitBtn.interactable = false;
        breakUpBtn.interactable = false;
        ResetBackpackUseData ();
    }

    #region 物品操作
    /// <summary>
    /// 响应物品点击
    /// </summary>
    /// <param name="obj"></param>
    public void OnItemClick (GameObject obj)
    {
        // Reads the index appended in Awake. The slot's base name must contain no underscore, or
        // part 1 of the split would be the wrong text.
        int index = int.Parse (obj.name.Split ('_')[1]);
        selectIndex = index;
        resetBackpackStateBySeleted ();
    }

    /// <summary>
    /// 使用物品
    /// </summary>
    public void OnUseClick ()
    {
        People people = CareerController.Instance.people;
        if (!isSelectItem ()) {
            return;
        }
        // Only one branch runs, checked in this order: food, medicine, equipment, weapon. A
        // resource with none of these only triggers the weight refresh below.
        if (items[selectIndex].resourceObj.GetComponent<Food>()) {
            // Food that cannot be eaten raw is refused, and its count is left untouched.
            if(items[selectIndex].resourceObj.GetComponent<Food>().foodData.type == Food.Type.CanEatRaw){
                // reduceCount takes off one unit before the effect is applied. checkItemCount then
                // empties the slot if that was the last unit.
                if (reduceCount (selectIndex, 1)) {//物品数量足够，使用成功
                    items[selectIndex].resourceObj.GetComponent<Food>().UseFood(people);
                    checkItemCount (selectIndex);

                    soundAudio.loop = false;
                    soundAudio.clip = sounds[2];
                    soundAudio.Play ();
                }
            }
            else{
                Debug.Log("Don't Raw eat!");
            }
        } else if (items[selectIndex].resourceObj.GetComponent<Medicine>()) {
            if (reduceCount (selectIndex, 1)) {//物品数量足够，使用成功
                items[selectIndex].resourceObj.GetComponent<Medicine>().UseMedicine(people);
                    checkItemCount (selectIndex);

                soundAudio.loop = false;
                soundAudio.clip = sounds[2];
                soundAudio.Play ();
            }
        } else if(items[selectIndex].resourceObj.GetComponent<Equipment>()){
            // Equipment and weapons receive the slot itself, and no count is taken off here.
            items[selectIndex].resourceObj.GetComponent<Equipment>().UseEquipment(people, items[selectIndex]);

            soundAudio.loop = false;
            soundAudio.clip = sounds[3];
            soundAudio.Play ();
        } else if(items[selectIndex].resourceObj.GetComponent<Weapon>()){
            items[selectIndex].resourceObj.GetComponent<Weapon>().UseWeapon(people, items[selectIndex]);

            soundAudio.loop = false;
            soundAudio.clip = sounds[3];
            soundAudio.Play ();
        }

        ResetBackpackUseData ();
    }

    /// <summary>
    /// 等分
    /// </summary>
    public void OnSplitClick ()
    {
        if (!isSelectItem ()) {
            return;
        }

        soundAudio.loop = false;
        soundAudio.clip = sounds[0];
        soundAudio.Play ();

        int nullIndex = getTheNullGridItemIndex ();
        // Needs an empty unlocked slot and a stackable resource. Otherwise only the sound plays.
        if (nullIndex != -1 && items[selectIndex].resourceObj.GetComponent<BaseObject> ().IsStack) {//背包中有空格子且物品可以叠加
            float allCount = float.Parse (items[selectIndex].countTxt.text);
            // The new slot gets the larger half: a stack of 5 leaves 2 here and moves 3. A stack
            // of 1 leaves 0, so checkItemCount empties the source and the item simply moves.
            int half = Mathf.CeilToInt (allCount / 2);
            items[selectIndex].ResetGridItem (items[selectIndex], allCount - half);
            // The source slot still holds its resource after the call above, so this search finds
            // the same empty slot as nullIndex.
            items[getTheNullGridItemIndex ()].ResetGridItem (items[selectIndex], half);
            checkItemCount (selectIndex);
            ResetBackpackUseData ();
        }
    }
    /// <summary>
    /// 删除
    /// </summary>
    public void OnDeleteClick ()
    {
        if (!isSelectItem ()) {
            return;
        }

        soundAudio.loop = false;
        soundAudio.clip = sounds[4];
        soundAudio.Play ();

        // Empties the slot no matter how many units it held.
        items[selectIndex].ResetGridItem (true);

        ResetBackpackUseData ();
    }

    /// <summary>
    /// 拆解
    /// </summary>
    public void OnBreakUpClick ()
    {
        if (!isSelectItem ()) {
            return;
        }
        BreakUp b = items[selectIndex].resourceObj.GetComponent<BreakUp> ();
        if (b != null) {
            // Break-up runs as a coroutine because it waits through a timed progress bar before
            // giving results.
            StartCoroutine (IE_break (b));
        }
    }
    IEnumerator IE_break (BreakUp breakUp)
    {
        // sounds must hold at least five clips. Index 1 loops for the break-up, 2 is for
        // consuming, 3 for equipping, 0 for splitting and 4 for deleting.
        soundAudio.loop = true;
        soundAudio.clip = sounds[1];
        soundAudio.Play ();

        // Game time runs eight times faster during the wait. The 10-unit countdown uses scaled
        // deltaTime, so it lasts 10 scaled seconds, about 1.25 real seconds. timeScale returns to
        // 1 afterwards.
        Time.timeScale = 8;

        breakUpStateObj.SetActive (true);
        float downTime = 10;

        while (downTime > 0) {
            downTime -= Time.deltaTime;
            // The fill drains from 1 to 0 as downTime falls from 10.
            breakUpDownTimeImg.fillAmount = downTime / 10;
            yield return new WaitForSeconds (Time.deltaTime);
        }
        
        Time.timeScale = 1;//结束时间加速
        soundAudio.Stop ();
        breakUpStateObj.SetActive (false);

        breakUpPanelObj.SetActive (true);
        // Each result slot shows one break-up product, and slots beyond the product list are
        // hidden.
        for (int i = 0; i < breakUpItemResults.Length; i++) {
            if (i < breakUp.breakUpData.Length) {
                breakUpItemResults[i].gameObject.SetActive (true);
                int count = breakUp.breakUpData[i].Count;
                // Each point of the character's Break value raises the yield by a tenth: Count 4
                // with Break 5 gives RoundToInt(4 × 1.5) = 6.
                count = Mathf.RoundToInt(count * (1f + CareerController.Instance.people.peopleData.Break/10f));
                breakUpItemResults[i].ResetGridItem (true, breakUp.breakUpData[i].ProduceObject.GetComponent<SpriteRenderer> ().sprite, count.ToString (), breakUp.breakUpData[i].ProduceObject,1);
            } else {//不存在则失能
                breakUpItemResults[i].gameObject.SetActive (false);
            }
        }

        // Each break-up uses up one unit of the selected stack. checkItemCount empties the slot if
        // the count hits zero.
        items[selectIndex].ResetGridItem(items[selectIndex], float.Parse(items[selectIndex].countTxt.text) - 1);//-1
        checkItemCount(selectIndex);

        ResetBackpackUseData();//重新计算当前使用重量
    }

    /// <summary>
    /// 拆解完成点击关闭
    /// </summary>
    public void OnCloseBreakUpClick ()
    {
        breakUpPanelObj.SetActive (false);
    }
    #endregion

    public bool PutBackpackItem (Sprite sp, float count, GameObject obj, float complete)
    {
        // First tries to merge into any slot with the same ID whose total stays within StackCount.
        // With StackCount 10, a slot holding 7 takes 3 more but not 4.
        for (int i = 0; i < items.Length; i++) {//背包中是否已有该物品
            if (items[i].resourceObj && items[i].resourceObj.GetComponent<BaseObject> ().ID == obj.GetComponent<BaseObject>().ID) {
                float c = float.Parse(items[i].countTxt.text) + count;
                if (c <= items[i].resourceObj.GetComponent<BaseObject>().StackCount) {
                    items[i].ResetGridItem (items[i], c);
                    return true;
                }
            }
        }
        // If no stack fits, the first empty unlocked slot gets the item with the given
        // completeness. A result of false means the backpack is full.
        int nullIndex = getTheNullGridItemIndex ();
        if (nullIndex != -1) {
            items[nullIndex].ResetGridItem (true, sp, count.ToString (), obj, complete);

            return true;
        }

        return false;
    }

    public bool IsHaveTheResource(string id, float count = 1, bool isReduce = true)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Checks one slot at a time, so this succeeds only if a single slot holds at least
            // count units. Counts in separate stacks are not added together.
            if(items[i].resourceObj!=null && id == items[i].resourceObj.GetComponent<BaseObject>().ID && count <= float.Parse(items[i].countTxt.text))
            {
                // With isReduce false, the call only tests for the resource and changes nothing.
                if(isReduce)
                {
                    items[i].ResetGridItem(items[i], float.Parse(items[i].countTxt.text) - count);
                    checkItemCount(i);
                }
                return true;
            }
        }
        return false;
    }
    //消耗该物品
    public void ConsumeResourceByName(string id , float loss)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Every slot with this ID takes the full loss, not just the first one.
            if(items[i].resourceObj!=null && id == items[i].resourceObj.GetComponent<BaseObject>().ID)
            {
                items[i].ReduceItemComplete(loss);
                checkItemCount(i);
            }
        }
    }

    bool isSelectItem ()
    {
        if (selectIndex == -1) {
            return false;
        }
        return selectFlagObj.activeSelf && items[selectIndex].resourceObj != null;
    }
    float getWeightByIndex (int index)
    {
        if (!isSelectItem ()) {
            return 0;
        }
        // Weight of the whole stack is unit weight times count; for example, 0.25 × 4 gives 1.00.
        return items[index].resourceObj.GetComponent<BaseObject> ().Weight * float.Parse (items[index].countTxt.text);
    }
    float getBackpackUseWeight ()
    {
        float weight = 0;
        for (int i = 0; i < items.Length; i++) {
            if (items[i].resourceObj) {
                weight +=  items[i].resourceObj.GetComponent<BaseObject> ().Weight * float.Parse(items[i].countTxt.text);
            }
        }
        return weight;
    }

    int getBackpackUseGridCount(){
        int count = 0;
        for (int i = 0; i < items.Length; i++) {
            if (items[i].resourceObj) {
                // Counts occupied slots, not units.
                count++;
            }
        }
        return count;
    }

    bool reduceCount (int index, float count)
    {
        float c = float.Parse (items[index].countTxt.text);
        // Fails without any change if fewer units remain than requested. Otherwise the new count
        // is written straight into the label, where counts are kept.
        if (c >= count) {
            c -= count;
            items[index].countTxt.text = c.ToString ();
            return true;
        }
        return false;
    }

    void checkItemCount (int index)
    {
        float count = float.Parse (items[index].countTxt.text);
        // A count of zero or less clears the slot through ResetGridItem(true), the same call that
        // delete uses.
        if (count <= 0) {
            items[index].ResetGridItem (true);
        }
    }

    /// <summary>
    /// 获取空格子序号
    /// </summary>
    /// <returns></returns>
    int getTheNullGridItemIndex ()
    {
        // Searches only unlocked slots, so locked slots past backpackGridCount never receive
        // items. Returns -1 when every unlocked slot is occupied.
        for (int i = 0; i < CareerController.Instance.people.backpackGridCount; i++) {
            if (items[i].resourceObj == null) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 根据选中情况重置背包中按钮状态
    /// </summary>
    void resetBackpackStateBySeleted ()
    {
        if (selectIndex == -1) {
            return;
        }
        if (items[selectIndex].resourceObj) {
            selectFlagObj.SetActive (true);
            selectFlagObj.transform.position = items[selectIndex].transform.position;
            // Raw-edible food and medicine show a "Use" label, while equipment and weapons show an
            // "Equi" label. Anything else leaves the button disabled.
            if ((items[selectIndex].resourceObj.GetComponent<Food>()!=null && items[selectIndex].resourceObj.GetComponent<Food>().foodData.type == Food.Type.CanEatRaw) || items[selectIndex].resourceObj.GetComponent<Medicine>() != null) {
                useBtn.interactable = true;
                useButtonTxt.text = "Use";
                useButtonCNTxt.text = "使用";
            } else if (items[selectIndex].resourceObj.GetComponent<Equipment>() != null || items[selectIndex].resourceObj.GetComponent<Weapon>() != null) {
                useBtn.interactable = true;
                useButtonTxt.text = "Equi";
                useButtonCNTxt.text = "装备";
            } else {
                useBtn.interactable = false;
            }
        } else {
            useBtn.interactable = false;
            selectFlagObj.SetActive (false);
        }
        // Shows the weight of the selected stack, or 0.00 when the selection is not valid.
        selectItemWeightTxt.text = getWeightByIndex (selectIndex).ToString ("0.00");

        if (items[selectIndex].resourceObj && items[selectIndex].resourceObj.GetComponent<BaseObject> ().IsStack) {
            splitBtn.interactable = true;
        } else {
            splitBtn.interactable = false;
        }
        // Break-up is offered only for resources that carry a BreakUp component.
        if (items[selectIndex].resourceObj && items[selectIndex].resourceObj.GetComponent<BreakUp> () != null) {
            breakUpBtn.interactable = true;
        } else {
            breakUpBtn.interactable = false;
        }
        if (isSelectItem ()) {
            BaseObject resource = items[selectIndex].resourceObj.GetComponent<BaseObject> ();
            // The description is shown in the language reported by the localization manager.
            if (DRADELIX.LocalizationManager.instance.IsChinese()) {
                selectItemResourceDescribe.text = resource.NameCN + " " + resource.DescribeCN;
            } else {
                selectItemResourceDescribe.text = resource.NameEN + " " + resource.Describe;
            }
        } else {
            selectItemResourceDescribe.text = string.Empty;
        }
    }
}
