using UnityEngine;

public class MyspriteTest : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		// Logs the sprite size once at start; needs a UISprite on this object.
		Debug.Log (GetComponent<UISprite> ().width);
		Debug.Log (GetComponent<UISprite>().height);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
