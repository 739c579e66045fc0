/*
 * Plays a flip-book by enabling one child object at a time. Start shows only frames[lastFrameIndex],
 * then IR_changeFrame runs every animTime seconds: it hides lastFrameIndex, advances it with a
 * wrap to 0, and shows the new frame.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 帧播放类
    /// </summary>
    public class FarmsAnim : MonoBehaviour
    {
        /// <summary>
        /// 帧动画
        /// </summary>
        public GameObject[] frames;
        /// <summary>
        /// 帧动画间隔
        /// </summary>
        public float animTime;

        /// <summary>
        /// 最后一帧索引
        /// </summary>
        public int lastFrameIndex;

        private void Start()
        {
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i].SetActive(i == lastFrameIndex);
            }
            // InvokeRepeating finds the method by its string name, so renaming IR_changeFrame
            // silently stops the animation.
            InvokeRepeating("IR_changeFrame", animTime, animTime);
        }

        private void Update()
        {

        }

        /// <summary>
        /// 改变帧
        /// </summary>
        void IR_changeFrame()
        {
            //之前的帧隐藏
            frames[lastFrameIndex].SetActive(false);
            lastFrameIndex++;
            if (lastFrameIndex >= frames.Length)
            {
                lastFrameIndex = 0;
            }
            //当前的帧显示
            frames[lastFrameIndex].SetActive(true);
        }
    }
}
