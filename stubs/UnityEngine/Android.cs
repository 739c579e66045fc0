/*
 * Stand-in for the Android host that the game calls through Unity's Java bridge. The UnityPlayer
 * class's currentActivity prints one line a call ("android: method(args)"); showVideoAd answers
 * false, and the billing call gotoBuyAndroid answers unpaid, so no purchase is ever made.
 */
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject();
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("android: " + methodName + "(" + string.Join(", ", args) + ")" + (methodName == "gotoBuyAndroid" ? " -> unpaid" : string.Empty));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
