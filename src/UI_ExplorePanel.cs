/*
 * Drives the exploration screen for one map. Opening stores the map and starts a coroutine that
 * rewrites the event log every second, while the leave button stays disabled until FinishExplore
 * reports the result. Leaving stops that coroutine, lists everything found in the result grid and
 * opens the backpack beside it. Closing the result panel then closes the backpack, saving only
 * when the exploration succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_ExplorePanel : MonoBehaviour
{
    public Text exploreEventLogTxt;
    public Text exploreEventLogCNTxt;
    public Text exploreMapNameTxt;
    public Button leaveExploreBtn;

    public GameObject exploreFindResourcesPanel;
    public Scrollbar exploreScrollbar;
    public GameObject reduceHPObj;
    public Item[] items;

    Map exploreMap;
    bool exploreResult;

    [Space (10)]
    [Header ("Sound")]
    public AudioSource soundAudio;

    /// <summary>
    /// Counts how often the panel has been opened. show uses it to display an interstitial ad on
    /// every fifth opening.
    /// </summary>
    int count;
    public void OnOpenExplorePanel (Map eMap)
    {
        exploreMap = eMap;
        soundAudio.Play ();
        gameObject.SetActive (true);

        leaveExploreBtn.interactable = false;
        StartCoroutine (IE_resetExplorePanelInfo ());

        show();
    }

    void show(){
        count++;
        if(count%5==0){
            NativePlugin.ShowInsertAd();
        }
    }

    public void OnCloseExplorePanel ()
    {
        // Stops the endless log loop started on opening; otherwise it would keep running.
        StopAllCoroutines();

        showExploreResources ();

        UI_GameCanvas.controller.OnOpenBlackPanel ();
        UI_GameCanvas.controller.BackpackPanel.OnOpenBackpackPanel ();
        gameObject.SetActive (false);
    }

    /// <summary>
    /// 探索计时结束，更改是否能退出探索按钮
    /// </summary>
    /// <param name="success">本次探索是否成功</param>
    public void FinishExplore (bool success)
    {
        // Kept for OnCloseExploreFondResources, which saves the backpack only when this is true.
        exploreResult = success;
        soundAudio.Stop ();
        leaveExploreBtn.interactable = true;
    }

    /// <summary>
    /// 关闭探索获得的物资展示面板
    /// </summary>
    public void OnCloseExploreFondResources ()
    {
        UI_GameCanvas.controller.OnCloseBlackPanel ();
        exploreFindResourcesPanel.SetActive (false);
        UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel (exploreResult);
    }

    /// <summary>
    /// 刷新探索界面右侧日志
    /// </summary>
    /// <returns></returns>
    IEnumerator IE_resetExplorePanelInfo ()
    {
        // The language is read once per opening, so only the text field for that language is
        // updated.
        bool isChinese = DRADELIX.LocalizationManager.instance.IsChinese();
        if(isChinese){
            exploreMapNameTxt.text = exploreMap.mapData.NameCN;
        }else{
            exploreMapNameTxt.text = exploreMap.mapData.Name;
        }

        while (true) {
            if(isChinese){
                exploreEventLogCNTxt.text = getExploreMapEventLog ();
            }
            else{
                exploreEventLogTxt.text = getExploreMapEventLog();
            }
            yield return new WaitForSeconds (1);
        }
    }

    /// <summary>
    /// 获取地图探索日志
    /// </summary>
    /// <returns></returns>
    string getExploreMapEventLog ()
    {
        string log = string.Empty;
        for (int i = 0; i < exploreMap.triggerEventLogs.Count; i++) {
            Map.TriggerEventLog eL = exploreMap.triggerEventLogs[i];
            // Each event is put in front of the text built so far, so the last entry in the list
            // appears at the top.
            log = eL.triggerTime + "  " + eL.triggerEvent + "\n" + log;
        }
        return log;
    }

    /// <summary>
    /// 展示探索中获取的资源
    /// </summary>
    void showExploreResources ()
    {
        exploreFindResourcesPanel.SetActive (true);
        exploreScrollbar.value = 1;
        for (int i = 0; i < items.Length; i++) {
            // All result slots are cleared first, so finds from an earlier exploration do not stay
            // on screen.
            items[i].ResetGridItem (false);
        }
        int itemIndex = 0;
        List<Map.ResourcesToBeFound> pr = exploreMap.triggerFindresources;

        for (int i = 0; i < pr.Count; i++) {
            if (pr[i].count > 0) {
                Map.ResourcesToBeFound res = pr[i];
                BaseObject b = res.resourceObj.GetComponent<BaseObject>();
                if (b.IsStack) {//物品可堆叠时
                    // Number of slots for a stackable find, rounded up: 25 units with StackCount
                    // 10 give 25/10 = 2, plus 1 for the remainder, so 3 slots.
                    int itemCount = Mathf.CeilToInt (res.count) / Mathf.CeilToInt (b.StackCount) + ((Mathf.CeilToInt (res.count) % Mathf.CeilToInt (b.StackCount) == 0) ? 0 : 1);
                    for (int j = 0; j < itemCount; j++) {
                        // Slots past index 89 are skipped, so at most 90 finds are shown.
                        if (itemIndex < 90) {
                            if (j == itemCount - 1) {
                                // The last slot holds the remainder, or a full stack when the
                                // count divides evenly: 25 gives 5 and 20 gives 10.
                                float r = res.count % b.StackCount;
                                if (r == 0) {
                                    r = b.StackCount;
                                }
                                items[itemIndex].ResetGridItem (true, res.resourceObj.GetComponent<SpriteRenderer> ().sprite, r.ToString (), res.resourceObj, 1);
                            } else {
                                items[itemIndex].ResetGridItem (true, res.resourceObj.GetComponent<SpriteRenderer> ().sprite, b.StackCount.ToString (), res.resourceObj, 1);
                            }
                            itemIndex++;
                        }
                    }
                } else {//物品不可堆叠时,按次获取
                    for (int j = 0; j < res.count; j++) {
                        if (itemIndex < 90) {
                            // Non-stackable finds take one slot per unit. Each gets a random
                            // completeness of at least 0.4, with an upper bound that is itself
                            // drawn between 0.8 and 1.
                            items[itemIndex].ResetGridItem (true, res.resourceObj.GetComponent<SpriteRenderer> ().sprite, "1", res.resourceObj, Random.Range (0.4f, Random.Range (0.8f, 1)));
                            itemIndex++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 显示角色HP减少
    /// </summary>
    public void ShowReduceHP(){
        if(!reduceHPObj.activeSelf){
            reduceHPObj.SetActive(true);
        }
        // The hit indicator hides 0.4 seconds after each call, and repeated calls schedule more
        // hides.
        Invoke("hideReduceHP",0.4f);
    }

    void hideReduceHP(){
        reduceHPObj.SetActive(false);
    }
}
