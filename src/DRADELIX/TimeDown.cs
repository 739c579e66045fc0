/*
 * Runs a reward cooldown that survives restarts. The last claim time is stored in PlayerPrefs
 * under key as a DateTime binary string, and Start turns the elapsed seconds into the remaining
 * count. A coroutine then counts this down once per second with the award button disabled, while
 * Update redraws the text and fill from downTimeValue every frame. Claiming saves the current time
 * and restarts the count from allTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace DRADELIX
{
    /// <summary>
    /// 倒计时广告类
    /// </summary>
    public class TimeDown : MonoBehaviour
    {
        public Button awardButton;
        public Text timeText;
        public Image timeImage;

        /// <summary>
        /// 倒计时总时间
        /// </summary>
        [Tooltip("倒计时总时间")]
        public int allTime;
        /// <summary>
        /// 倒计时剩余时间
        /// </summary>
        public int downTimeValue;
        /// <summary>
        /// key
        /// </summary>
        [Tooltip("存储时使用的KEY")]
        public string key = "KEY_LAST_TIME";

        void Start()
        {
            // With allTime 3600, a claim 1000 seconds ago leaves 2600; a claim 5000 seconds ago
            // gives -1400, which is clamped to 0. With no saved value the stored "0" makes the gap
            // huge, so the result is also 0.
            this.downTimeValue = this.allTime - this.getNowToSaveHaveSeconds();
            this.downTimeValue = Mathf.Clamp(this.downTimeValue, 0, this.allTime);
            StartCoroutine(downTime());
        }

        void Update()
        {
            if(timeText)
                timeText.text = ToStringTime();
            if(timeImage)
                timeImage.fillAmount = ToProportionalByAllTime();
        }

        public void OnGetAwardClick()
        {
            this.saveLastTime(DateTime.Now.ToBinary());
            this.downTimeValue = this.allTime;
            StartCoroutine(downTime());
        }

        /// <summary>
        /// 剩余时间
        /// </summary>
        public string ToStringTime()
        {
            // Hours do not wrap at 24, so 90061 seconds shows as 25:01:01.
            return string.Format("{0:D2}:{1:D2}:{2:D2}", this.downTimeValue / 3600, this.downTimeValue / 60 % 60, this.downTimeValue % 60);
        }

        public float ToProportionalByAllTime()
        {
            return 1f * this.downTimeValue / this.allTime;
        }

        IEnumerator downTime()
        {
            this.awardButton.interactable = false;
            while (this.downTimeValue > 0)
            {
                yield return new WaitForSeconds(1f);
                this.downTimeValue--;
            }
            this.awardButton.interactable = true;
        }

        /// <summary>
        /// 获取上次记录和现在时间相差多少秒
        /// </summary>
        /// <returns></returns>
        private int getNowToSaveHaveSeconds()
        {
            TimeSpan dateDiff = DateTime.Now - DateTime.FromBinary(this.getLastTime());
            // Math.Min caps the value before the cast, so a very old or default stored time cannot
            // overflow int.
            return (int)Math.Min(dateDiff.TotalSeconds, int.MaxValue);
        }

        /// <summary>
        /// 获取上次领取的时间
        /// </summary>
        private long getLastTime()
        {
            return long.Parse(PlayerPrefs.GetString(key, "0"));
        }

        /// <summary>
        /// 保存这次领取时间
        /// </summary>
        private void saveLastTime(long time)
        {
            PlayerPrefs.SetString(key, time.ToString());
        }
    }
}
