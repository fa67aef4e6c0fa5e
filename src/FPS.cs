/*
 * Selects the input field when its button is clicked, and a coroutine shows frames per second in a
 * label.
 */
using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour {

	public UILabel m_uiLabel;
	public UIInput m_uiInput;
	
	void Start () {
		
	}
		
	public void OnClick_Btn()
	{
		Debug.Log ("OnClick_Btn");
		m_uiInput.isSelected = true;
	}

	/// <summary>
	/// Each count it shows covers the frames until more than one second has gathered.
	/// </summary>
	IEnumerator FPSCount()
	{
		int count = 0;
		float _time = 0;

		while (true) {

			if(_time < 1){
				_time += Time.deltaTime;

				count ++;

			} else {
				m_uiLabel.text = count.ToString();
				_time = 0;
				count = 0;
			}

			yield return null;
		}
	}
}
