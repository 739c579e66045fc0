/*
 * Lets the player choose a whole number of sleep hours with a slider. Sleep then runs at 20x game
 * speed while a fill image counts down, and afterwards fatigue is changed in proportion to the
 * hours slept.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DRADELIX;

public class UI_SleepPanel : MonoBehaviour {

    public Text sleepTimeTxt;
    public Slider sleepTimeSlider;
    public Image sleepDownTimeImg;
    public GameObject sleepStateObj;

    private float sleepHours = 1;

    public void OnOpenSleepPanel()
    {
        gameObject.SetActive(true);
    }
    public void OnCloseSleepPanel()
    {
        gameObject.SetActive(false);
    }

    public void OnTimeChangeSlider()
    {
        // Rounding makes the slider choose whole hours, for example 2.6 becomes 3.
        sleepHours = Mathf.Round(sleepTimeSlider.value);
        sleepTimeTxt.text = sleepHours + "h";
    }

    public void OnSleepClick()
    {
        // Sleep only starts while the character can act.
        if(CareerController.Instance.people.IsCanOperation()){
            StartCoroutine(IE_sleepDownTim());
        }else{
            Debug.Log("Don't Sleep!");
        }
    }

    IEnumerator IE_sleepDownTim(){
        Time.timeScale = 20;
        sleepStateObj.SetActive(true);

        // time is lowered by the scaled Time.deltaTime, so at a time scale of 20 the countdown
        // ends about 20 times sooner in real time.
        float allTime = sleepHours * TimeController.Instance.H1InGameToRealWorldInt;
        float time = allTime;
        while(time > 0){
            yield return new WaitForSeconds(Time.deltaTime);
            time -= Time.deltaTime;

            sleepDownTimeImg.fillAmount = time / allTime;
        }
        // The time scale is set back to 1 rather than to the value it had before sleep.
        Time.timeScale = 1;

        // Passes a negative amount, for example 3 hours gives -50.1.
        CareerController.Instance.people.ResetFatigue(-sleepHours * 16.7f);

        sleepStateObj.SetActive(false);
    }
}
