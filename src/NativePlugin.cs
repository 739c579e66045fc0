/*
 * Passes game requests to the Android host: each static method logs its call when isDebug is set
 * and, when isNative is set, gets the current activity from the UnityPlayer Java class and calls a
 * static Java method on it by name. Nothing is kept between calls, and the flags are private, so
 * only this class decides whether calls reach Java. ShowVideoAd alone returns a value from the
 * host; IAPRestore, LoadGC, ResportGC and ShowGC stop at the gate and call nothing native.
 */
using UnityEngine;
using UnityEngine.UI;

public class NativePlugin : MonoBehaviour
{
    #region Android与IOS数据/方法交互相关调用
    /// <summary>
    /// When true, each method first writes its name, and for some its argument, to the Unity log.
    /// </summary>
    private static bool isDebug = true;
    /// <summary>
    /// The only switch between calling Java and just logging; no method checks the running
    /// platform, so while this is true every call expects the UnityPlayer class and the named Java
    /// method to exist.
    /// </summary>
    private static bool isNative = true;

    public static void Analysis(string info)
    {
        if (isDebug)
        {
            Debug.Log("analysis:" + info);
        }

        if (!isNative)
            return;
        // 第一个参数是从安卓调用java类的名字 
        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // 第二个参数是从安卓调用java类中的activity变量 
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // CallStatic on the activity object finds a static method on the activity's Java
                // class by name and argument types, so the host needs a static analytics(String)
                // there.
                jo.CallStatic("analytics", info);
            }
        }
    }
    
    /// <summary>
    /// Starts a purchase for the product id through gotoBuyAndroid; nothing is returned, so the
    /// outcome is not known when this returns.
    /// </summary>
    public static void IAPBuy(string id)
    {
        if (isDebug)
        {
            Debug.Log("IAPBuy:" + id);
        }

        if (!isNative)
            return;
        // 第一个参数是从安卓调用java类的名字 
        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            // 第二个参数是从安卓调用java类中的activity变量 
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("gotoBuyAndroid", id);
            }
        }
    }

    public static void IAPRestore()
    {
        if (isDebug)
        {
            Debug.Log("IAPRestore");
        }

        if (!isNative)
            return;
    }

    public static void LoadGC()
    {
        if (isDebug)
        {
            Debug.Log("LoadGC");
        }

        if (!isNative)
            return;
    }

    public static void ResportGC(string id, int score)
    {
        if (isDebug)
        {
            Debug.Log("ResportGC:" + id + "," + score);
        }

        if (!isNative)
            return;
    }

    public static void ShowGC()
    {
        if (isDebug)
        {
            Debug.Log("ShowGC");
        }


        if (!isNative)
            return;
    }

    /// <summary>
    /// Asks the host to show an ad through showInsertAd; no result comes back.
    /// </summary>
    public static void ShowInsertAd()
    {
        if (isDebug)
        {
            Debug.Log("ShowInsertAd");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("showInsertAd");
            }
        }
    }

    /// <summary>
    /// Returns the boolean that the host's showVideoAd reports; with isNative off it returns false
    /// without calling Java, which is the same value a host reporting false would give.
    /// </summary>
    public static bool ShowVideoAd()
    {
        if (isDebug)
        {
            Debug.Log("ShowVideoAd");
        }

        if (!isNative)
            return false;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // CallStatic<bool> converts the Java boolean, and returning from inside both using
                // blocks still disposes the class and activity references.
                return jo.CallStatic<bool>("showVideoAd");
            }
        }
    }

    /// <summary>
    /// Banner and native ads come in show and hide pairs, each mapped to one host method; no
    /// visibility state is kept here, so repeated calls go straight through.
    /// </summary>
    public static void ShowBannerAd()
    {
        if (isDebug)
        {
            Debug.Log("ShowBannerAd");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("showBannerAd");
            }
        }
    }

    public static void HideBannerAd()
    {
        if (isDebug)
        {
            Debug.Log("HideBannerAd");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("hideBannerAd");
            }
        }
    }

    public static void ShowNativeAd()
    {
        if (isDebug)
        {
            Debug.Log("ShowNativeAd");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("showNativeAd");
            }
        }
    }

    public static void HideNativeAd()
    {
        if (isDebug)
        {
            Debug.Log("HideNativeAd");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("hideNativeAd");
            }
        }
    }

    /// <summary>
    /// Calls gotoDevelopmentWeb, the same host method that ShowDevelopmentWeb calls.
    /// </summary>
    public static void ShowMoreGame()
    {
        if (isDebug)
        {
            Debug.Log("ShowMoreGame");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("gotoDevelopmentWeb");
            }
        }
    }

    public static void ShowDevelopmentWeb()
    {
        if (isDebug)
        {
            Debug.Log("ShowDevelopmentWeb");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("gotoDevelopmentWeb");
            }
        }
    }

    /// <summary>
    /// Passes the url to the host's gotoOtherGame; the log line records only the method name, not
    /// the url.
    /// </summary>
    public static void OpenURL(string url)
    {
        if (isDebug)
        {
            Debug.Log("OpenURL");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("gotoOtherGame", url);
            }
        }
    }

    public static void ShowComment()
    {
        if (isDebug)
        {
            Debug.Log("ShowComment");
        }

        if (!isNative)
            return;

        using (var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.CallStatic("gotoComment");
            }
        }
    }
    #endregion
}
