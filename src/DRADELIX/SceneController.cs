/*
 * Switches scenes from one component: Start loads startSceneName after waitTime seconds, and the
 * loading variants first switch synchronously to loadingSceneName, then run the same coroutine to
 * load the real target asynchronously after the wait. The coroutine runs on this component, so it
 * only finishes if this object survives the switch to the loading scene, which is what
 * isPersistentObject on the singleton base provides.
 */
using System;
using System.Collections;
using DRADELIX;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 再添加组件刚开始的时候更改启动场景
/// 场景切换的时候没有黑屏转场切换效果，看起来比较生硬（自己添加个蒙版可以解决问题）
/// </summary>
namespace DRADELIX
{
    public class SceneController : SingletonMonoBehaviour<SceneController>
    {
        #region Data
        public string startSceneName = "Scene";   //初始场景名称  
        public string loadingSceneName = "Loading"; // 加载场景  
        public float waitTime = 1f;  //两个场景切换的等待时间  
        private AsyncOperation async;
        #endregion

        void Start()
        {
            // An empty name skips the automatic load and leaves the scene that holds this
            // component as the first one.
            if (startSceneName != string.Empty)
            {
                StartCoroutine(loadScene(startSceneName));
            }
        }

        #region InterFace

        /// <summary>
        /// 得到当前的场景
        /// </summary>
        /// <returns></returns>
        public string GetCurrentSceneName()
        {
            return SceneManager.GetActiveScene().name;
        }

        /// <summary>
        /// 更改场景
        /// </summary>
        /// <param name="name"></param>
        public void GotoScene(string name)
        {
            SceneManager.LoadScene(name);
        }

        /// <summary>
        /// 更改当前场景（用于重新加载当前场景）
        /// </summary>
        public void GotoCurrentScene()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// LoadScene completes on the next frame, so the coroutine started just after it still
        /// begins on this object before the switch.
        /// </summary>
        public void GotoSceneLoading(string name)
        {
            SceneManager.LoadScene(loadingSceneName);
            StartCoroutine(loadScene(name));
        }

        /// <summary>
        /// 跳转到场景的时候清理当前场景内存垃圾
        /// </summary>
        public void GotoClearLoadingScene(string name)
        {
            SceneManager.LoadScene(loadingSceneName);
            clearData();
            StartCoroutine(loadScene(name));
        }
        #endregion

        /// <summary>
        /// Waits waitTime seconds, then yields the AsyncOperation so that the coroutine resumes
        /// only after the new scene has loaded and become active.
        /// </summary>
        IEnumerator loadScene(string name)
        {
            //等待  
            yield return new WaitForSeconds(waitTime);
            //异步读取场景  
            async = SceneManager.LoadSceneAsync(name);
            //读取完毕后返回， 系统会自动进入C场景  
            yield return async;
            if (async != null && async.isDone)
            {

            }
        }

        /// <summary>
        /// 释放场景内存
        /// </summary>
        private void clearData()
        {
            //将场景里面的材质球引用置空
            var objs = Resources.FindObjectsOfTypeAll<Material>();
            for (int i = 0; i < objs.Length; i++)
                objs[i] = null;
            //将场景里面的图片引用置空
            var objs1 = Resources.FindObjectsOfTypeAll<Texture>();
            for (int i = 0; i < objs1.Length; i++)
                objs1[i] = null;

            // UnloadUnusedAssets frees assets that nothing references any more; collecting twice
            // around WaitForPendingFinalizers also reclaims objects released by finalizers that
            // ran in between.
            Resources.UnloadUnusedAssets();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
