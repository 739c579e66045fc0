/*
 * Refreshes the top HUD every frame. Four bars show the character's current HP, satiety, thirst
 * and fatigue as fractions of the maxima in peopleData. Text fields show additional status, time
 * of day, day count and weather from their controllers.
 */
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_TopPanel : MonoBehaviour
{
    public Image HPImage;
    public Image satietyImage;
    public Image thirstyImage;
    public Image fatigueImage;

    [Space(10)]
    public Text dayTxt;

    [Space(10)]
    public Text timeTxt;
    public Image timeImg;

    [Space(10)]
    public Text weatherTxt;

    [Space(10)]
    public Text additionalStatusTxt;

    void Update()
    {
        // Skips updating until the career controller and its character exist, so the HUD keeps its
        // editor values until then.
        if(CareerController.Instance != null && CareerController.Instance.people != null){
            // Each bar is current over maximum. Image.fillAmount clamps the value to 0 to 1, so
            // values over the maximum show as a full bar.
            HPImage.fillAmount = CareerController.Instance.people.HP / CareerController.Instance.people.peopleData.HP;
            satietyImage.fillAmount = CareerController.Instance.people.satiety/ CareerController.Instance.people.peopleData.Satiety;
            thirstyImage.fillAmount = CareerController.Instance.people.thirsty / CareerController.Instance.people.peopleData.Thirsty;
            fatigueImage.fillAmount = CareerController.Instance.people.fatigue  / CareerController.Instance.people.peopleData.Fatigue;

            additionalStatusTxt.text = CareerController.Instance.people.GetAdditionalStatus();
            
            // The clock image fills by the fraction of the day given by the time controller.
            timeImg.fillAmount = TimeController.Instance.GetTimeInTheDay();
            timeTxt.text = TimeController.Instance.GetTimePrint();
            dayTxt.text = "Day " + TimeController.Instance.survivalDayCount;

            weatherTxt.text = WeatherController.Instance.GetWeatherPrint();
        } 
    }

}
