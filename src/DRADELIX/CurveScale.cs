/*
 * Drives a pulsing scale: each frame the curve is sampled at a time that advances by scaleSpeed
 * per second, and the result becomes the uniform local scale.
 */
using UnityEngine;
using DRADELIX;

/*
 * 
 * 使用方法：
 * 1、编写两条缩放曲线（缩放速度会因曲线而异）
 * 2、将脚本挂载在需要产生动态缩放效果的控件下，绑定缩放曲线 
 * 
 */
namespace DRADELIX
{
    public class CurveScale : MonoBehaviour
    {

        public AnimationCurve aCurve;           //动画曲线 

        private Transform _transform;           //控件
        private float step;                     //曲线每一帧
        private float objScale;                 //每帧产生的大小控件

        [Range(0.1f, 5)]
        public float scaleSpeed = 0.25f;        //缩放速度
        public bool isLoop = true;              // 是否循环播放

        public void Start()
        {

            _transform = this.transform;
        }
        void Update()
        {
            step += scaleSpeed * Time.deltaTime;
            objScale = aCurve.Evaluate(step);      //产生的缩放大小值
            _transform.localScale = new Vector3(objScale, objScale, objScale);
            //一轮缩放结束
            if (isLoop && step >= 1.0f)
            {
                // With isLoop set, only the 0 to 1 part of the curve plays; at the default
                // scaleSpeed 0.25 one round takes 4 seconds.
                step = 0f;
            }
        }
    }
}
