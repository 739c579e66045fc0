/*
 * Generic base for components that must exist once: the first instance to run Awake claims the
 * static Instance and, if it is marked persistent, survives scene loads, while any later copy
 * destroys its whole GameObject.
 */
using UnityEngine;
/// <summary>
/// 只继承该类为单例类
/// </summary>
/// <typeparam name="T"></typeparam>
namespace DRADELIX
{
    /// <summary>
    /// 基本单例的父类
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        public bool isPersistentObject = false;

        /// <summary>
        /// 实例
        /// </summary>
        private static T _instance;
        public static T Instance
        {
            get
            {
                return _instance;
            }
        }
        /// <summary>
        /// Subclasses that override Awake must call base.Awake, or Instance stays null.
        /// </summary>
        protected virtual void Awake()
        {
            if (_instance == null)
            {
                if (isPersistentObject)
                {
                    DontDestroyOnLoad(gameObject);
                }
                _instance = this as T;
            }
            else if (_instance != this)
            {
                Destroy(gameObject);
            }
        }
    }
}
