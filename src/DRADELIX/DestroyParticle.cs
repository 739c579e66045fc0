/*
 * Destroys its GameObject once its ParticleSystem stops playing, or once no camera renders it any
 * longer.
 */
using UnityEngine;

namespace DRADELIX
{
    /// <summary>
    /// 粒子销毁自身
    /// </summary>
    public class DestroyParticle : MonoBehaviour
    {

        ParticleSystem thisParticleSystem;

        void Start()
        {
            // 获得引用
            thisParticleSystem = GetComponent<ParticleSystem>();
        }

        /// <summary>
        /// Needs a ParticleSystem on the same object that is already playing, for example through
        /// play on awake. One that starts stopped is destroyed on its first Update.
        /// </summary>
        void Update()
        {
            // 检查粒子系统播放是否已经完成
            if (!thisParticleSystem.isPlaying)
            {
                // 销毁物体
                Destroy(gameObject);
            }
        }

        // 在物体离开屏幕之后销毁游戏对象
        void OnBecameInvisible()
        {
            // 销毁物体
            Destroy(gameObject);
        }
    }
}
