/*
 * At Start, picks the Chinese or English font from LocalizationManager and applies it to every
 * Text under this object. The true argument includes inactive children.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRADELIX
{
    /// <summary>
    /// 字体切换
    /// </summary>
    public class LocalizedFont : MonoBehaviour
    {
        void Start()
        {
            //字体
            Font myFont = LocalizationManager.instance.enFont;
            //中文
            if (LocalizationManager.instance.IsChinese())
            {
                // LocalizationManager.instance must already exist when this Start runs, or the
                // lookups throw.
                myFont = LocalizationManager.instance.cnFont;
            }

            //所有的字体都要改变，一次改多个
            Text[] texts = this.gameObject.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++)
            {
                //改变字体
                texts[i].font = myFont;
            }
        }
    }
}
