/*
 * Blinks a text caret and shifts it sideways by about one character width per call.
 */
using UnityEngine;
using System.Collections;

public class Blinlcarte : MonoBehaviour {

	public UILabel m_uiTexture;

	void Start () {
		StartCoroutine (Blick (0.4f));
	}

	/// <summary>
	/// Toggles the label once more than _time seconds have gathered, then restarts the count; the
	/// toggling frame adds no time.
	/// </summary>
	IEnumerator Blick(float _time)
	{
		float _passTime = 0;

		while (true) {
			if(_passTime <= _time)
			{
				_passTime += Time.deltaTime;

			}else{
				m_uiTexture.enabled = !m_uiTexture.enabled;
				_passTime = 0;
			}

			yield return null;
		}

	}

	public void AddOneCharDistance()
	{
		// The step is fontSize × 0.4, so a fontSize of 30 moves the caret 12 units to the right.
		m_uiTexture.transform.localPosition = new Vector3 (m_uiTexture.transform.localPosition.x + m_uiTexture.fontSize * 0.4f, m_uiTexture.transform.localPosition.y, m_uiTexture.transform.localPosition.z);
	}

	public void RemoveOneCharDistance()
	{
		m_uiTexture.transform.localPosition = new Vector3 (m_uiTexture.transform.localPosition.x - m_uiTexture.fontSize * 0.4f, m_uiTexture.transform.localPosition.y, m_uiTexture.transform.localPosition.z);
	}
}
