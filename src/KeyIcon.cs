/*
 * Runs one timed key prompt: Show turns a BasicType into one or two required keys and the matching
 * icon items, Enter crosses those keys off as they are pressed, and the LifeCount coroutine times
 * the prompt. When the last key arrives, EnterOver grades how close the press was to the end of
 * keyIconDration; if 1.2 times that duration passes first, the grade is Miss. Either way
 * ResultState gets the grade, IconOverAnim plays the end animation, then the object deactivates
 * and passes itself to LifeOver. Init must come before Show, because Init deactivates the object
 * and installs both callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using static Interactive;

public class KeyIcon : MonoBehaviour 
{
	/// <summary>
	/// Also serves as the 0.3 factor for the Great/Cool boundary in EnterOver.
	/// </summary>
	const float CircleMinScale = 0.3f;

	public KeyIconItem myItem1;
	public KeyIconItem myItem2;
	public UISprite myLine;
	/// <summary>
	/// Gets exactly one grade per Show, either from EnterOver or as Miss from LifeCount.
	/// </summary>
	System.Action<KeyIconData.ResultType> ResultState;
	/// <summary>
	/// Called with this icon once the end animation has waited out and the object is deactivated.
	/// </summary>
	System.Action<KeyIcon> LifeOver;
	KeyIconData.BasicType _type;
	/// <summary>
	/// Time.time at the moment LifeCount started; EnterOver measures elapsed time from it.
	/// </summary>
	[HideInInspector]public float lifeTime;
	/// <summary>
	/// Keys still to be pressed: filled by Show, emptied one by one by Enter, and cleared on Miss.
	/// </summary>
	List<Interactive.KeyType> EnterStep; //进入的数据

	float circleScalePro;

	[HideInInspector]public bool isDoubleIcon;
	public float keyIconDration;

	GameKey m_gameKey;
	[HideInInspector]public bool m_isCanClick;


	void Awake()
	{
		EnterStep = new List<KeyType> ();
		// Show time arrives in milliseconds and is kept in seconds, e.g. 1500 becomes 1.5; it is
		// read only once, in Awake.
		keyIconDration = GameVO.songData.keyIconShowTime * 0.001f;
	}

	void OnDisable()
	{
		// Every deactivation, including the one in Reset, leaves the icon not clickable.
		m_isCanClick = false;
	}

	/// <summary>
	/// Scale fraction per second needed to go from 1 down to CircleMinScale over keyIconDration,
	/// e.g. 0.7 per second for a 1 s duration.
	/// </summary>
	void Start()
	{
		//圆的缩放进度
		circleScalePro = (1f - CircleMinScale) / keyIconDration;
	}

	/// <summary>
	/// Leaves the object inactive; Show must be called afterwards to display it and start timing.
	/// </summary>
	public void Init(System.Action<KeyIconData.ResultType> ResultState, System.Action<KeyIcon> LifeOver)
	{
		Reset ();
		this.ResultState = ResultState;
		this.LifeOver = LifeOver;
	}

	//进入判定状态
	public void Show(KeyIconData.BasicType type, float keyBeginTime)
	{
		// The object has to be active before the LifeCount coroutine is started at the end of this
		// method, because Unity cannot start a coroutine on an inactive object.
		gameObject.SetActive (true);

		_type = type;

		// Single types add one key, show myItem1 and hide myItem2; paired types add two keys and
		// show both items. A type with no case adds no key and keeps the isDoubleIcon value from
		// the previous Show.
		switch (type) 
		{
		case KeyIconData.BasicType.Up:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.Up);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.Up);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.Down:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.Down);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.Down);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.Left:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.Left);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.Left);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.Right:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.Right);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.Right);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.UpDown:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Up);
			EnterStep.Add (KeyType.Down);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUp);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.Doubledown);
			break;
		case KeyIconData.BasicType.UpLeft:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Up);
			EnterStep.Add (KeyType.Left);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUp);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLeft);
			break;
		case KeyIconData.BasicType.UpRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Up);
			EnterStep.Add (KeyType.Right);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUp);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleRight);
			break;
		case KeyIconData.BasicType.DownLeft:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Down);
			EnterStep.Add (KeyType.Left);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.Doubledown);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLeft);
			break;
		case KeyIconData.BasicType.DownRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Down);
			EnterStep.Add (KeyType.Right);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.Doubledown);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleRight);
			break;
		case KeyIconData.BasicType.LeftRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Left);
			EnterStep.Add (KeyType.Right);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleRight);
			break;
		case KeyIconData.BasicType.UpperLeft:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.UpperLeft);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.UpperLeft);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.UpperRight:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.UpperRight);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.UpperRight);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.LowerLeft:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.LowerLeft);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.LowerLeft);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.LowerRight:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.LowerRight);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.LowerRight);
			myItem2.Hide ();
			break;
		case KeyIconData.BasicType.UpperLeftUpperRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperLeft);
			EnterStep.Add (KeyType.UpperRight);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperRight);
			break;
		case KeyIconData.BasicType.UpperLeftLowerLeft:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperLeft);
			EnterStep.Add (KeyType.LowerLeft);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerLeft);
			break;
		case KeyIconData.BasicType.UpperLeftLowerRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperLeft);
			EnterStep.Add (KeyType.LowerRight);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerRight);
			break;
		case KeyIconData.BasicType.UpperLeftMiddle:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperLeft);
			EnterStep.Add (KeyType.Middle);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleMiddle);
			break;
		case KeyIconData.BasicType.UpperRightLowerLeft:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperRight);
			EnterStep.Add (KeyType.LowerLeft);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperRight);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerLeft);
			break;
		case KeyIconData.BasicType.UpperRightLowerRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperRight);
			EnterStep.Add (KeyType.LowerRight);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperRight);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerRight);
			break;
		case KeyIconData.BasicType.UpperRightMiddle:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperRight);
			EnterStep.Add (KeyType.Middle);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperRight);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleMiddle);
			break;
		case KeyIconData.BasicType.LowerLeftLowerRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.LowerLeft);
			EnterStep.Add (KeyType.LowerRight);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerRight);
			break;
		case KeyIconData.BasicType.LowerLeftMiddle:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.LowerLeft);
			EnterStep.Add (KeyType.Middle);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleMiddle);
			break;
		case KeyIconData.BasicType.LowerRightMiddle:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.LowerRight);
			EnterStep.Add (KeyType.Middle);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerRight);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleMiddle);
			break;
		case KeyIconData.BasicType.LeftMiddle:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Left);
			EnterStep.Add (KeyType.Middle);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleMiddle);
			break;
		case KeyIconData.BasicType.RightMiddle:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.Right);
			EnterStep.Add (KeyType.Middle);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleRight);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleMiddle);
			break;
		case KeyIconData.BasicType.UpperLeftRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperLeft);
			EnterStep.Add (KeyType.Right);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleRight);
			break;
		case KeyIconData.BasicType.UpperRightLeft:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.UpperRight);
			EnterStep.Add (KeyType.Left);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleUpperRight);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLeft);
			break;
		case KeyIconData.BasicType.LowerLeftRight:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.LowerLeft);
			EnterStep.Add (KeyType.Right);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerLeft);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleRight);
			break;
		case KeyIconData.BasicType.LowerRightLeft:
			isDoubleIcon = true;
			EnterStep.Add (KeyType.LowerRight);
			EnterStep.Add (KeyType.Left);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.DoubleLowerRight);
			myItem2.Show (KeyIconItem.KeyIconItemDirection.DoubleLeft);
			break;
		case KeyIconData.BasicType.Middle:
			isDoubleIcon = false;
			EnterStep.Add (KeyType.Middle);
			myItem1.Show (KeyIconItem.KeyIconItemDirection.Middle);
			myItem2.Hide ();
			break;
		}

		if (isDoubleIcon)
		{
			Vector3 pos1 = myItem1.transform.localPosition;
			Vector3 pos2 = myItem2.transform.localPosition;

			// The line is placed at the local origin and rotated toward the second item, with its
			// width set to the truncated distance between the items, e.g. items at (-50,0) and
			// (50,50) give width 111 and an angle of about 26.6 degrees.
			myLine.gameObject.SetActive (true);
			//大小
			myLine.width = (int)Vector3.Distance (pos1, pos2);
			//位置
			myLine.transform.localPosition = Vector3.zero;
			//旋转角度
			float angle = Mathf.Atan2(pos2.y - pos1.y, pos2.x - pos1.x) * Mathf.Rad2Deg;
			myLine.transform.localEulerAngles = new Vector3 (0, 0, angle);
		}
		else
		{
			myLine.gameObject.SetActive (false);
		}

		//开始生命计时
		StartCoroutine ("LifeCount");

	}

	//进入图标
	public bool Enter(Interactive.KeyType keyType)
	{
		// Returns true only for a key that is still pending, and presses of a pair may come in
		// either order, e.g. for UpLeft, Enter(Left) leaves [Up], then Enter(Up) empties the list
		// and grades. A repeated key, or any key after completion or Miss, returns false.
		if (EnterStep.Count <= 0)
		{
			return false;
		}

		//验证所有的图标是否都按了下去
		for (int i = 0, count = EnterStep.Count; i < count; i++) 
		{
			if (keyType == EnterStep [i]) 
			{
				// Returning right after the removal keeps the cached count from being used on the
				// shortened list.
				EnterStep.RemoveAt (i);
				if (EnterStep.Count <= 0) 
				{
					EnterOver ();
				}
				return true;
			}
		}

		return false;
	}

	//结束判定
	void EnterOver()
	{
		// The grade depends on pro, the distance in seconds between the press and the end of
		// keyIconDration; with a 1 s duration, cool is 0.2 s.
		float cool = 0.2f * keyIconDration;
		float circlePro_Nice = 1f - ((float)GameVO.configInfo.KeyIcon_NiceTime * 0.001f) / keyIconDration;
		float circlePro_Cool = 1f - ((float)GameVO.configInfo.KeyIcon_CoolTime * 0.001f) / keyIconDration;
		float circlePro_Great = 1f - ((float)GameVO.configInfo.KeyIcon_GreatTime * 0.001f) / keyIconDration;

		KeyIconData.ResultType resultType;

		// Time since LifeCount began, so a press before the duration ends gives a passedTime below
		// keyIconDration.
		float passedTime = Time.time - lifeTime;

		float pro = Mathf.Abs (keyIconDration - passedTime);
		// With a 1 s duration: Perfect within 0.02 s, Great up to 0.06 s, Cool up to 0.1 s, Nice
		// beyond that; a press at 0.95 s gives pro 0.05 and so Great.
		if (pro <= cool * 0.5f && pro > cool * CircleMinScale)
		{
			resultType = KeyIconData.ResultType.Cool;
		} 
		else if (pro <= cool * CircleMinScale && pro > cool * 0.1f)
		{
			resultType = KeyIconData.ResultType.Great;
		} 
		else if (pro <= cool * 0.1f) 
		{
			resultType = KeyIconData.ResultType.Perfect;
		}
		else
		{
			// Covers every press more than 0.1 times the duration from the target, whether early
			// or late up to the Miss cut-off.
			resultType = KeyIconData.ResultType.Nice;
		}
			
		// Stopping by name works because LifeCount was started by name; without this the prompt
		// could also report Miss after being graded.
		StopCoroutine ("LifeCount");
		if (ResultState != null)
		{
			ResultState.Invoke (resultType);
		}
		// The grade is passed on so the items can play the matching end animation.
		StartCoroutine ("IconOverAnim", resultType);
	}

	/// <summary>
	/// Code before the first yield runs inside StartCoroutine, so lifeTime is set as soon as Show
	/// starts timing.
	/// </summary>
	IEnumerator LifeCount()
	{
		//开始计时
		lifeTime = Time.time;

		while (true) 
		{
			float passedTime = Time.time - lifeTime;
			// The window runs 20% past the show time, e.g. a 1.5 s icon reports Miss at 1.8 s.
			if (passedTime >= keyIconDration * 1.2f)
			{
				if (ResultState != null) 
				{
					ResultState.Invoke (KeyIconData.ResultType.Miss);
				}

				// Emptying the list makes any later Enter return false, so a late press cannot
				// grade the icon again.
				EnterStep.Clear ();
				StartCoroutine ("IconOverAnim", KeyIconData.ResultType.Miss);
				break;
			}

			yield return null;
		}
	}

	//结束动画
	IEnumerator IconOverAnim(KeyIconData.ResultType type)
	{
		// The connecting line is hidden first for both the graded and Miss endings.
		myLine.gameObject.SetActive (false);

		myItem1.PlayAnim (type);
		// myItem2 only animates for paired icons, since single icons hid it in Show.
		if (isDoubleIcon)
		{
			myItem2.PlayAnim (type);
		}
		// Both items share myItem1's end animation time.
		yield return new WaitForSeconds (myItem1.endAnimTime);

		//重置
		Reset ();

		// Reset has already deactivated the object, which also runs OnDisable, before the owner is
		// notified.
		if (LifeOver != null)
		{
			LifeOver.Invoke (this);
		}
	}


	/// <summary>
	/// Deactivates the object; Init and IconOverAnim rely on this.
	/// </summary>
	void Reset()
	{	
		gameObject.SetActive (false);
	}


	/// <summary>
	/// The BasicType given to the most recent Show.
	/// </summary>
	public KeyIconData.BasicType type
	{
		get { return _type; }
	}

}
