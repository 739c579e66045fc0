/*
 * Public show and hide methods toggle this component's own GameObject, so they can be wired to UI
 * or animation events.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 因为很多动画都需要黑屏 所以单独预设
    /// </summary>
    public class BlackPanel : MonoBehaviour
    {

        public void OnShowBlackPanel()
        {
            this.gameObject.SetActive(true);
        }

        public void OnHideBlackPanel()
        {
            this.gameObject.SetActive(false);
        }
    }
}
