/*
 * Picks the season for the current survival day, draws a daily temperature from it, and derives an
 * hourly temperature that rises and falls over the day. TimeController calls the resets at each
 * day start, and Start refreshes the hourly value every 20 seconds.
 */
using UnityEngine;
using DRADELIX;
using UnityEngine.UI;

public class WeatherController : SingletonMonoBehaviour<WeatherController>{

    public enum WeatherType {
        Spring = 1,
        Summer,
        Autumn,
        Winter
    }

    [System.Serializable]
    public class Weather {
        public string Name;
        public string NameCN;
        public float Temperature;//平均气温(℃)
        public float FloatingDegree;//浮动数
        public float FloatingDegreeInDay;
        public int MinDay;
        public int MaxDay;
    }

    public Weather[] weatherData;
    [Space(10)]
    public int DayInYear = 365;
    public int startDayInYearIndex;
    [Space(10)]
    private int weatherIndex;
    private float dayTemperature;
    public float timeTemperature;

    void Start(){
        InvokeRepeating("ResetTimeTemperature",1,20);
    }

    public string GetWeatherPrint()
    {
        if (LocalizationManager.instance.IsChinese())
        {
            return weatherData[weatherIndex].NameCN + " " + Mathf.Round(timeTemperature) + "℃";
        }
        else
        {
            return weatherData[weatherIndex].Name + " " + Mathf.Round(timeTemperature) + "℃";
        }

    }

    public void ResetWeather()
    {
        // Example: start index 80 on day 1 gives day 81, and the first season with MinDay ≤ 81 <
        // MaxDay wins. If none matches, the previous index stays.
        int day = (startDayInYearIndex + TimeController.Instance.survivalDayCount) % DayInYear;

        for (int i = 0; i < weatherData.Length; i++)
        {
            if (day >= weatherData[i].MinDay && day < weatherData[i].MaxDay)
            {
                weatherIndex = i;
                break;
            }
        }
    }

    public void ResetDayTemperature()
    {
        dayTemperature = weatherData[weatherIndex].Temperature + Random.Range(-weatherData[weatherIndex].FloatingDegree, weatherData[weatherIndex].FloatingDegree);
    }

    public void ResetTimeTemperature()
    {
        int hour = TimeController.Instance.GetHTimeInDay();
        // The added term equals 0.025 × hour × (24 − hour). It is zero at hours 0 and 24 and peaks
        // at 3.6 degrees at hour 12.
        timeTemperature = dayTemperature + (-0.025f * hour * hour + 24 * hour * 0.025f);
    }
}
