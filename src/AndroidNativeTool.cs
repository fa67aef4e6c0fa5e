/*
 * Calls Java methods by name on the current Android activity. Init looks up Unity's UnityPlayer
 * class and stores its currentActivity object. Each other method makes one call through that
 * stored object, passing either its own arguments or a single-space string.
 */
using UnityEngine;

public class AndroidNativeTool : MonoBehaviour {
    static AndroidJavaClass jc;
    static AndroidJavaObject jo;

    /// <summary>
    /// Must run before any other method here, because each of them calls through the object stored
    /// in the second static field; until Init runs that field is null and every call throws
    /// NullReferenceException.
    /// </summary>
    public static void Init()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static void SaveData(string key , string val)
    {
        jo.Call("SaveData", key, val);
    }

    public static void GetData(string objName,string objFunction,string key)
    {
        jo.Call("GetData", objName, objFunction, key);
    }

    public static void ClearData()
    {
        jo.Call("clearAccount", " ");       
    }

    public static void UpdateApk(string url,string md5)
    {
        jo.Call("updateApk", url, md5);
    }

    public static void AliInit()
    {
        jo.Call("initAliOS", " ");
    }

    public static void CheckAuthorization()
    {
        jo.Call("checkAndLogin", " ");
    }

    public static void GetAliUserInfo()
    {
        jo.Call("getAliOSUserInfo", " ");
    }

    public static void KukaiUpdateApk()
    {
        jo.Call("kukaiUpdateApk"," ");
    }

    public static void OpenOtherApp(string _url)
    {
        jo.Call("openOtherApp",_url);
    }
}
