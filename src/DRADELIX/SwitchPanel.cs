/*
 * Shows a target panel at once and, after delayHideTime seconds, hides hidePanel if one is set, so
 * the two panels overlap during the transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRADELIX
{
    public class SwitchPanel : MonoBehaviour
    {
        /// <summary>
        /// 如果这个不设置则显示界面时不隐藏 其他情况隐藏
        /// </summary>
        [Tooltip("未设置则默认不隐藏该面板")]
        public GameObject hidePanel;
        public float delayHideTime;

        public void OnSwitchPanel(GameObject showPanel)
        {
            StartCoroutine(switchPanel(showPanel));
        }

        IEnumerator switchPanel(GameObject showPanel)
        {
            showPanel.SetActive(true);
            yield return new WaitForSeconds(delayHideTime);
            // Unity's overloaded bool check also skips a hidePanel that was destroyed during the
            // wait.
            if (hidePanel)
            {
                hidePanel.SetActive(false);
            }
        }
    }
}
