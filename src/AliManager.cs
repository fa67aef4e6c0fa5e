/*
 * Keeps its game object alive across scene loads by calling DontDestroyOnLoad in Awake.
 */
using UnityEngine;

public class AliManager : MonoBehaviour {
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void Start () {
	}
	
	void Update () {
	
	}

    void AliInit()
    {
    }

    void CheckAuthorization()
    {
    }

    void GetAliUserInfo()
    {
    }

}
