/*
 * Exposes the last awakened instance statically, so other code can set its label text.
 */
using UnityEngine;

public class TestLab : MonoBehaviour {

	public UILabel m_lab;


	private static TestLab m_instance;
	public static TestLab Instance{
		get{
			return m_instance;
		}
	}

	void Awake () {
		m_instance = this;
	}

	public void ShowLab(string s)
	{
		m_lab.text = s;
	}
}
