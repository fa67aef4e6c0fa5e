/*
 * Writes network messages, prefixed NetInfo, to Unity's log at error level.
 */
using UnityEngine;

public class Debugger : MonoBehaviour
{
    public static void Log_Net(string str)
    {
        Debug.LogError("NetInfo: " + str);
    }
}
