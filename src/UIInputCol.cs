/*
 * Keeps the characters typed so far and a cursor label that blinks and slides along the text.
 * AddCharList and RemoveCharList change the list and return the whole current text for the caller
 * to display. Each also moves the cursor right or left by an estimated glyph width, which is a
 * per-character factor times the content label's font size. The list is created in Start, so both
 * calls need Start to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInputCol : MonoBehaviour
{
	[SerializeField]
	private UILabel m_cursor;

	/// <summary>
	/// Only its fontSize is read here, as the scale for every cursor step.
	/// </summary>
	public UILabel m_contentLable;

	/// <summary>
	/// Holds the typed characters in order; the returned text is always rebuilt from this list.
	/// </summary>
	private List<char>  m_charList;

	private void Start()
	{
		this.m_charList = new List<char>();
	}

	private void OnEnable()
	{
		// Each enable starts a new blink loop with a 0.4 second interval.
		this.StartCoroutine(this.CursorBlink(0.4f));
	}

	/// <summary>
	/// Frame time is added until the sum exceeds _timeSpace; then the sum resets to zero, dropping
	/// any leftover time, and the cursor toggles. Example at 60 frames per second: 25 frames bring
	/// the sum to about 0.417, which is over 0.4, so the next frame toggles. That gives a toggle
	/// about every 26 frames.
	/// </summary>
	private System.Collections.IEnumerator CursorBlink(float _timeSpace)
	{
		float _passedTime = 0;
		while(true)
		{
			if(_passedTime<=_timeSpace)
			{
				_passedTime+=Time.deltaTime;
			}else{
				_passedTime = 0;
				this.m_cursor.enabled = !this.m_cursor.enabled;
			}

			yield return null;
		}
	}

	public string AddCharList(string _s)
	{
		// The limit is on the cursor's local x, so the cap depends on the glyph widths typed, not
		// on a character count; past it the key is ignored and the unchanged text is returned.
		if(this.m_cursor.transform.localPosition.x<=534)
		{
			// Only the first character of _s is stored.
			char _tmp = _s.ToCharArray()[0];
			this.m_charList.Add(_tmp);
			this.CursorMoveRight(_tmp);
		}
		
		return new string(this.m_charList.ToArray());
	}

	public string RemoveCharList()
	{
		if(this.m_charList.Count>0)
		{
			// The removed character is kept so the cursor steps back by the same width it moved
			// when that character was added.
			char _tmp = this.m_charList[this.m_charList.Count-1];
			this.m_charList.RemoveAt(this.m_charList.Count-1);
			var _retStr = new string(this.m_charList.ToArray());
			this.CursorMoveLeft(_tmp);
			return _retStr;
		}
		// With nothing typed, the cursor stays where it is and an empty string is returned.
		return String.Empty;
	}

	/// <summary>
	/// Each step is factor times fontSize, with y and z unchanged. Example at fontSize 40: 'M'
	/// moves 33.8, 'W' moves 38, digits and any unlisted character move 22, and 'i' moves 8. Checks
	/// run in order, so a character only ever matches its first group.
	/// </summary>
	private void CursorMoveRight(char _c)
	{
		if(_c=='M'||_c=='m')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.845f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='J')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.5f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='C'||_c=='D'||_c=='H'||_c=='R'||_c=='N'||_c=='U'||_c=='w')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.7f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='F'||_c=='Z'||_c=='T')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.6f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='G'||_c=='Q'||_c=='O')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.8f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='W')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.95f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='L'||_c=='1'||_c=='2'||_c=='3'||_c=='4'||_c=='5'||_c=='6'||_c=='7'||_c=='8'||_c=='9'||_c=='0')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.55f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='I'||_c=='f'||_c=='r'||_c=='t')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.3f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='i'||_c=='j'||_c=='l')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.2f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x+0.55f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
	}

	/// <summary>
	/// Mirrors CursorMoveRight so deleting undoes the move.
	/// </summary>
	private void CursorMoveLeft(char _c)
	{
		// Steps use the font size at the time of each call, so a font size change between adding
		// and deleting leaves the cursor off by the difference; these factors must match
		// CursorMoveRight's.
		if(_c=='M'||_c=='m')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.845f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='J')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.5f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='C'||_c=='D'||_c=='H'||_c=='R'||_c=='N'||_c=='U'||_c=='w')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.7f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='F'||_c=='Z'||_c=='T')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.6f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='G'||_c=='Q'||_c=='O')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.8f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='W')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.95f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='L'||_c=='1'||_c=='2'||_c=='3'||_c=='4'||_c=='5'||_c=='6'||_c=='7'||_c=='8'||_c=='9'||_c=='0')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.55f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='I'||_c=='f'||_c=='r'||_c=='t')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.3f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else if(_c=='i'||_c=='j'||_c=='l')
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.2f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
		else
			this.m_cursor.transform.localPosition = new Vector3(this.m_cursor.transform.localPosition.x-0.55f*this.m_contentLable.fontSize,this.m_cursor.transform.localPosition.y,this.m_cursor.transform.localPosition.z);
	}
}
