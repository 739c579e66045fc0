/*
 * Runs the in-game clock, where H24InGameToRealWorld real seconds make one game day. It restores
 * the day count and time from saved data and saves the game whenever a day ends.
 */
using System.Collections;
using UnityEngine;
using DRADELIX;

public class TimeController : SingletonMonoBehaviour<TimeController>
{
    public int H1InGameToRealWorldInt;
    public float timeInDay;
    public float H24InGameToRealWorld = 720f;
    public int survivalDayCount = 1;

    void Start()
    {
        // 720 / 24 gives 30 seconds per game hour. Until Start runs this stays 0, and the hour
        // methods would divide by zero.
        H1InGameToRealWorldInt = Mathf.FloorToInt(H24InGameToRealWorld) / 24;
    }

    public void StartTheDay()
    {
        survivalDayCount = DataManager.Instance.GetSurvivalDayCount();
        timeInDay = DataManager.Instance.GetTimeInDay();

        StartCoroutine(IE_startTheDay());
    }

    IEnumerator IE_startTheDay()
    {
        // Each day resets the weather first; after the save, a new coroutine runs the next day.
        WeatherController.Instance.ResetWeather();
        WeatherController.Instance.ResetDayTemperature();
        WeatherController.Instance.ResetTimeTemperature();

        while (timeInDay < H24InGameToRealWorld)
        {
            timeInDay += Time.deltaTime;

            yield return null;
        }

        survivalDayCount++;
        timeInDay = 0;
        Debug.Log("Save Data!");
        DataManager.Instance.SaveGameData();

        StartCoroutine(IE_startTheDay());
    }
    public float GetTimeInTheDay()
    {
        return timeInDay / H24InGameToRealWorld;
    }

    public int GetHTimeInDay()
    {
        return Mathf.FloorToInt(timeInDay) / H1InGameToRealWorldInt;
    }

    public string GetTimePrint()
    {
        return ToFormatTime(timeInDay);
    }

    public string ToFormatTime(float time)
    {
        if (time > 0)
        {
            // Example: 400.5 gives hour 400 / 30 = 13 and minutes 10.5 × 2 = 21, so "13:21". The
            // factor 2 turns seconds into minutes only for 30-second hours, and zero gives empty
            // text.
            return (Mathf.FloorToInt(time) / H1InGameToRealWorldInt).ToString("D2") + ":" + Mathf.FloorToInt(time % H1InGameToRealWorldInt * 2).ToString("D2");
        }
        return string.Empty;
    }
}
