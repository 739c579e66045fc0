/*
 * Reads the language table of the system language from StreamingAssets at Awake and answers
 * lookups by key; a key the table lacks comes back as it is. Chinese systems (Chinese, simplified
 * or traditional) read cnFileName, all others enFileName. The two fonts are for LocalizedFont.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DRADELIX
{
    public class LocalizationManager : MonoBehaviour
    {
        //单例模式
        public static LocalizationManager instance;

        public Font enFont;
        public Font cnFont;

        public string enFileName = "localizedText_en.json";
        public string cnFileName = "localizedText_cn.json";

        private Dictionary<string, string> localizedText;

        void Awake()
        {
            instance = this;

            string path = Path.Combine(Application.streamingAssetsPath, IsChinese() ? cnFileName : enFileName);
            LocalizationData data = JsonUtility.FromJson<LocalizationData>(File.ReadAllText(path));

            localizedText = new Dictionary<string, string>();
            for (int i = 0; i < data.items.Length; i++)
            {
                localizedText[data.items[i].key] = data.items[i].value;
            }
        }

        public bool IsChinese()
        {
            SystemLanguage language = Application.systemLanguage;
            return language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional;
        }

        /// <summary>
        /// “传入Key，获得它的值”，表中没有则返回Key
        /// </summary>
        public string GetLocalizedValue(string key)
        {
            string value;
            return localizedText.TryGetValue(key, out value) ? value : key;
        }
    }
}
