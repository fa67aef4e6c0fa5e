/*
 * Builds an input string from key presses and keeps the caret in step with its length.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonCol : MonoBehaviour {

	[SerializeField]
	private UILabel m_uilable;
	[SerializeField]
	private UILabel m_inputLable;

	private List<char> m_charList;

	[SerializeField]
	private Blinlcarte m_blinlCarte;

	void Awake () {
		m_charList = new List<char> ();
	}

	public void Onclick_A()
	{
		Debug.Log ("Onclick_A");
		m_blinlCarte.AddOneCharDistance ();

		// Takes the first character of the key label's text; an empty label throws
		// IndexOutOfRangeException here, after the caret has already moved.
		m_charList.Add (m_uilable.text.ToCharArray () [0]);
		string s = new string (m_charList.ToArray ());
		
		
		m_inputLable.text = s;
	}

	public void OnClick_Back()
	{
		Debug.Log ("OnClick_Back");
		// On an empty list it returns before the caret moves, so the caret cannot drift left.
		if (m_charList.Count == 0) {
			return;
		}
		m_blinlCarte.RemoveOneCharDistance ();
		m_charList.RemoveAt (m_charList.Count - 1);
		string s = new string (m_charList.ToArray ());
		
		
		m_inputLable.text = s;
	}
}
