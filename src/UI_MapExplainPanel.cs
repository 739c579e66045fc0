/*
 * Shows a popup above a clicked map with its localized description, exploration time and danger
 * level, and starts exploring that map when the player confirms. The map given to
 * OnOpenMapExplainPanel is stored and later used by OnExploreMapClick, so the open call has to
 * come first. The panel also places or hides a target flag at a world point.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_MapExplainPanel : MonoBehaviour
{
    public Text mapExplainTxt;    
    public Text mapExplainCNTxt;    
    private Map exploreMap;
    public GameObject targetFlagObj;
    public Text exploreTimeTxt;
    public Image[] dangerousFlags;

    public void OnOpenMapExplainPanel(Map map)
    {
        exploreMap = map;
        gameObject.SetActive(true);

        // Puts the popup 1.5 world units above the map it describes.
        transform.position = map.transform.position + new Vector3(0f, 1.5f, 0f);
        // Only the text for the current language is written; the other text field keeps whatever
        // it held before.
        if(LocalizationManager.instance.IsChinese()){
            mapExplainCNTxt.text = exploreMap.mapData.MapExplainCN;
        }else{
            mapExplainTxt.text = exploreMap.mapData.MapExplain;
        }
        
        exploreTimeTxt.text = TimeController.Instance.ToFormatTime((exploreMap.mapData.ExploreSpentTime));
        for (int i = 0; i < dangerousFlags.Length; i++)
        {
            // Flags below DangerousLevel are solid white and the rest fade to 30% alpha; for
            // example, level 2 with five flags lights flags 0 and 1.
            if (i < exploreMap.mapData.DangerousLevel)
            {
                dangerousFlags[i].color = Color.white;
            }
            else
            {
                dangerousFlags[i].color = new Color(1, 1, 1, 0.3f);
            }
        }
    }

    public void OnCloseMapExplainPanel()
    {
        gameObject.SetActive(false);
    }

    public void OnExploreMapClick()
    {
        gameObject.SetActive(false);

        // The map begins exploring before the explore panel opens with it.
        exploreMap.StartExploreMap();

        UI_GameCanvas.controller.ExporePanel.OnOpenExplorePanel(exploreMap);
    }

    public void ResetTargetFlagPosition(Vector3 point){
        targetFlagObj.SetActive(true);
        targetFlagObj.transform.position = point;
    }

    public void HideTargetFlag(){
        targetFlagObj.SetActive(false);
    }
}
