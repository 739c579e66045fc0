/*
 * Handles character choice and start-up. On start it resumes a saved life directly. Otherwise the
 * player picks a character with toggles, enters a name and starts a new game. Both paths end in
 * startSurvivalByPeople, which selects and initialises the character, starts the day and closes
 * the equipment and backpack panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CharacterPanel : MonoBehaviour
{
    public Toggle[] characterToggles;
    public string[] describes;
    public string[] describeCNs;
    public Text characterDescribeTxt;
    public Text characterDescribeCNTxt;
    public InputField nameIF;
    int selectCharacterIndex;

    private void Start(){
        if(DataManager.Instance.IsHaveSurvivalLife())//存在正在进行的生命，则重启该生命
        {
            OnCloseCharacterPanel();
            selectCharacterIndex = DataManager.Instance.GetCharacterIndex();
            startSurvivalByPeople();
        }
    }

    public void OnOpenCharacterPanel ()
    {
        gameObject.SetActive (true);
    }
    public void OnCloseCharacterPanel ()
    {
        gameObject.SetActive (false);
    }

    public void OnStartNewGame ()
    {
        Debug.Log("Name:"+formatName());

        // The name is trimmed and must then be 1 to 6 characters long. For example, "  ab  "
        // becomes "ab" and passes.
        string name = formatName();
        bool meetRequirements = isNameMeetRequirements(name);

        if(meetRequirements){
            // The life flag, name and character index are saved before the game starts, so the
            // next Start can resume this life.
            DataManager.Instance.SaveHaveSurvivalLife();
            DataManager.Instance.SavePlayerName(name);
            DataManager.Instance.SaveCharacterIndex(selectCharacterIndex);
            startSurvivalByPeople();
            OnCloseCharacterPanel();
            // Starting resources are given only for a new game, after the character has been
            // selected and initialised.
            CareerController.Instance.people.SetPeopleInitResources();
        }else{
            Debug.Log("不符合命名规则");
        }
    }

    public void OnChangeCharacter ()
    {
        for (int i = 0; i < characterToggles.Length; i++) {
            // The first toggle that is on wins. describes and describeCNs must be indexed in the
            // same order as the toggles.
            if (characterToggles[i].isOn) {
                characterDescribeTxt.text = describes[i];
                characterDescribeCNTxt.text = describeCNs[i];
                selectCharacterIndex = i;
                break;
            }
        }
    }

    void startSurvivalByPeople ()
    {
        CareerController.Instance.SelectCharacter (selectCharacterIndex);
        CareerController.Instance.people.InitPeople ();
        TimeController.Instance.StartTheDay ();
        UI_GameCanvas.controller.EquipmentPanel.OnCloseBackpackPanel ();
        UI_GameCanvas.controller.BackpackPanel.OnCloseBackpackPanel (false);
    }

    string formatName(){
        string n = nameIF.text;
        n = n.Trim();
        return n;
    }

    bool isNameMeetRequirements(string name){
        if(name.Length<1 || name.Length>6){
            return false;
        }
        return true;
    }
}
