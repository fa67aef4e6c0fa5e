/*
 * Keeps its GameObject alive across scene loads and reports application pause, resume and quit to
 * Umeng.Analytics.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour
{

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }

    //Application 运行到后台
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }

    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
