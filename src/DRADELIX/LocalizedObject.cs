/*
 * At Start, shows cnObject or enObject according to the current language and hides the other. Both
 * objects must be assigned.
 */
using UnityEngine;

namespace DRADELIX
{
    public class LocalizedObject : MonoBehaviour
    {
        //处理图片的国际化
        public GameObject enObject;//英文
        public GameObject cnObject;//中文

        void Start()
        {
            // Runs only once, so switching language later does not swap the objects.
            if (LocalizationManager.instance.IsChinese())
            {
                cnObject.SetActive(true);
                enObject.SetActive(false);
            }
            else
            {
                cnObject.SetActive(false);
                enObject.SetActive(true);
            }
        }
    }
}
