/*
 * A MonoBehaviour whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class TestMD5 : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
