/*
 * At Start, replaces its Text content with the localized value for key, looked up through
 * LocalizationManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRADELIX
{
    public class LocalizedText : MonoBehaviour
    {
        public string key;
        void Start()
        {
            //获得Text组件
            Text text = GetComponent<Text>();
            // A missing Text component, a null key or an empty key leaves the existing text as it
            // is.
            if (text != null && key != null && !key.Equals(string.Empty))
            {
                //“传入Key，获得它的值”
                text.text = LocalizationManager.instance.GetLocalizedValue(key);
            }
        }
    }
}
