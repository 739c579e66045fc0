/*
 * Plays the named Animator state on demand, so UI events can trigger panel animations by state
 * name.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 控制界面动画的类（不是很常用 可以有可以没有）
    /// </summary>
    public class PanelAnim : MonoBehaviour
    {
        public Animator animator;


        public void OnPlayAnim(string name)
        {
            animator.Play(name); 
        }
    }
}
