/*
 * At Start, logs each decimal digit of 45 with its index: "0 = 4", then "1 = 5".
 */
using UnityEngine;

public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		fun (45);
	}

	void fun(int _num)
	{
		string s = _num.ToString ();

		char[] _nums = s.ToCharArray ();

		for (int i = 0; i < _nums.Length; i++) {
			Debug.Log(i + " = " + _nums[i].ToString());
		}
	}
}
