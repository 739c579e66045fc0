/*
 * Keeps the scene's UI panels behind one static reference that other panels use to reach each
 * other, and shows the banner ad on start. It also toggles a black overlay and saves or restores
 * the map scroll view position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class UI_GameCanvas : MonoBehaviour
{
    public static UI_GameCanvas controller;
    public UI_ExplorePanel ExporePanel;
    public UI_BackpackPanel BackpackPanel;
    public UI_EquipmentPanel EquipmentPanel;
    public UI_TopPanel TopPanel;
    public UI_MapExplainPanel MapExplainPanel;
    public UI_OverPanel OverPanel;
    public UI_CharacterPanel CharacterPanel;
    public GameObject blackPanel;
    public ScrollRect mapMove;

    void Awake()
    {
        // Set in Awake so other scripts can reach this canvas from their Start.
        controller = this;
        Debug.logger.logEnabled = false;
    }

    void Start()
    {
        NativePlugin.ShowBannerAd();
    }

    public void OnOpenBlackPanel()
    {
        blackPanel.SetActive(true);
    }

    public void OnCloseBlackPanel()
    {
        blackPanel.SetActive(false);
    }

    /// <summary>
    /// Only x and y hold scroll positions; z is always 0 and SetMapMove ignores it.
    /// </summary>
    public Vector3 GetMapMove(){
        return new Vector3(mapMove.horizontalNormalizedPosition, mapMove.verticalNormalizedPosition, 0);
    }

    public void SetMapMove(Vector3 p){
        mapMove.horizontalNormalizedPosition = p.x;
        mapMove.verticalNormalizedPosition = p.y;
    }
}
