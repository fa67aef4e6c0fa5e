/*
 * Drives one falling note marker on a three-track judging panel, using the KeyIconPanelMgr
 * singleton for track objects, counters and combo state. Show places the marker at y = -450 under
 * a track, counts it on that track and starts MoveTween, which pushes it upward and marks the
 * parent KeyIcon as clickable partway through its run. PlayAnim later receives a judgement.
 * PlayAnimCoroutine then plays a hit or miss frame sequence, stops the movement, plays the rating
 * word and updates the shared combo. WordAnim gives back the track count that Show took, and
 * OnDisable restores the start state so the object can be shown again.
 */
using UnityEngine;
using System.Collections;

public class KeyIconItem : MonoBehaviour {
	private const string IconSpriteName_Left = "L_arrows";

	/// <summary>
	/// Plain and lit sprite names for the double icon and its tail. ChangeSprit applies the plain
	/// pair and NoticeReadyClickDouble applies the lit pair.
	/// </summary>
	private const string IconSpriteName_D_N_tail = "double1_tail";
	private const string IconSpriteName_D_Normal = "double1";
	private const string IconSpriteName_D_L_tail = "double2_tail";
	private const string IconSpriteName_D_Light = "double2";
	private const string CircleSpriteName_Red = "RedCircle";
	private const string CircleSpriteName_Blue = "BlueCircle";
	
	private const string IconSpritrNameCanClick = "L_arrows_R";
	
	/// <summary>
	/// Sprite names that Show gives the icon for each direction; the "_2" names go with the Double
	/// members of the enum.
	/// </summary>
	private static readonly string m_U = "U";
	private static readonly string m_U2 = "U_2";
	private static readonly string m_D = "D";
	private static readonly string m_D2 = "D_2";
	private static readonly string m_L = "L";
	private static readonly string m_L2 = "L_2";
	private static readonly string m_R = "R";
	private static readonly string m_R2 = "R_2";
	private static readonly string m_LU = "LU";
	private static readonly string m_LU2 = "LU_2";
	private static readonly string m_LD = "LD";
	private static readonly string m_LD2 = "LD_2";
	private static readonly string m_RU = "RU";
	private static readonly string m_RU2 = "RU_2";
	private static readonly string m_RD = "RD";
	private static readonly string m_RD2 = "RD_2";
	private static readonly string m_M = "M";
	private static readonly string m_M2 = "M_2";

	public UISprite myIconSprite;
	public UISprite myTailIconSprit;
	public UISprite myAnimSprite;
	public UISprite myWordSprite;
	/// <summary>
	/// Six-frame sequences for the burst that Anim plays on a hit or a miss, indexed by the
	/// fraction of the animation time that has passed.
	/// </summary>
	private string[] KeyIconRightSpriteName = new string[6] {"AD01","AD02","AD03","AD04","AD05","AD06",};
	private string[] KeyIconMissSpriteName = new string[6] {"AM01","AM02","AM03","AM04","AM05","AM06",};
	
	/// <summary>
	/// WordAnim picks an entry as floor(Length * elapsed / duration), so a repeated name stays on
	/// screen longer. Over 0.8 s each of the 15 entries lasts about 0.053 s, so the six "05"
	/// entries hold that frame for about 0.32 s.
	/// </summary>
	private string[] NiceSpriteName = new string[15] {"Nice01","Nice02","Nice03","Nice04","Nice05","Nice05","Nice05","Nice05","Nice05","Nice05","Nice06","Nice07","Nice08","Nice09","Nice10",};
	private string[] CoolSpriteName = new string[15] {"Cool01","Cool02","Cool03","Cool04","Cool05","Cool05","Cool05","Cool05","Cool05","Cool05","Cool06","Cool07","Cool08","Cool09","Cool10",};
	private string[] GreatSpriteName = new string[15] {"Great01","Great02","Great03","Great04","Great05","Great05","Great05","Great05","Great05","Great05","Great06","Great07","Great08","Great09","Great10",};
	private string[] PerfectSpriteName = new string[15] {"Perfect01","Perfect02","Perfect03","Perfect04","Perfect05","Perfect05","Perfect05","Perfect05","Perfect05","Perfect05","Perfect06","Perfect07","Perfect08","Perfect09","Perfect10"};
	/// <summary>
	/// Ten entries over WordMissAnimTime (0.6 s) give each miss frame about 0.06 s.
	/// </summary>
	private string[] MissSpriteName = new string[10] {"Miss01","Miss02","Miss03","Miss04","Miss05","Miss06","Miss07","Miss08","Miss09","Miss10",};

	/// <summary>
	/// Duration of the hit burst in Anim; endAnimTime adds it to the word delay and the word time.
	/// </summary>
	private float AnimRightTime = 0.2f;
	private float AnimMissTime = 0.4f;	//key miss动态表现总时间
	private float WordRightAnimTime = 0.8f;	//评分动态表现
	private float WordMissAnimTime = 0.6f;
	private float wordRightAnimDelay = 0.1f;	//key消失，显示评分动态相邻的延迟时间
	private float wordMissAnimDelay = 0.2f;	
	
	private KeyIcon m_parentKeyIcon;
	/// <summary>
	/// Units per second, worked out once in Init as a manager distance divided by the parent's
	/// keyIconDration; MoveTween uses the vertical speed and ScaleTween the circle speed.
	/// </summary>
	private float m_speed_v;
	private float m_speed_h;
	private float m_speed_f;
	private float m_speed_circle;
	/// <summary>
	/// How long MoveTween keeps moving the marker. OnEnable sets it to 1.2 times the parent's
	/// duration, so the marker keeps going past its nominal travel time.
	/// </summary>
	private float m_duringTime;
	/// <summary>
	/// Sprite name taken from the prefab in Awake, before Show changes it, so that OnDisable can
	/// put it back.
	/// </summary>
	private string m_originSpritName;
	/// <summary>
	/// Show maps these directions onto three tracks. Up, Down, Middle and their Double forms go to
	/// the middle track; Left, UpperLeft, LowerLeft and their Double forms go to the left; the
	/// matching Right forms go to the right.
	/// </summary>
	public enum KeyIconItemDirection {
		Up,
		Down,
		Left,
		Right,
		DoubleUp,
		Doubledown,
		DoubleLeft,
		DoubleRight,
		UpperLeft,
		UpperRight,
		LowerLeft,
		LowerRight,
		Middle,
		DoubleUpperLeft,
		DoubleUpperRight,
		DoubleLowerLeft,
		DoubleLowerRight,
		DoubleMiddle
	}

	/// <summary>
	/// Direction that WordAnim switches on to decide which track counter to decrement;
	/// PlayAnimCoroutine also passes it to ReduceLightCircle.
	/// </summary>
	private KeyIconItemDirection m_currentIcon;
	/// <summary>
	/// Built by Show and handed to MoveTween. YieldCreateEffect reads its _dir, and OnDisable sets
	/// it to null.
	/// </summary>
	private KeyIconPanelMgr.MoveAtt m_curMoveAtt;
	/// <summary>
	/// Needs a parent that carries a KeyIcon component, because every timing value here is read
	/// from it.
	/// </summary>
	void Awake(){
		m_parentKeyIcon = transform.parent.GetComponent<KeyIcon>();
		m_originSpritName = myIconSprite.spriteName;
	}
	/// <summary>
	/// Init runs only here, so the speeds are fixed by the parent's keyIconDration when the object
	/// first starts; a later change to that duration does not change them.
	/// </summary>
	void Start(){
		Reset();
		Init ();
	}
	/// <summary>
	/// Puts the marker back to its start state (origin position, tail hidden, prefab sprite) so the
	/// next Show begins clean. Coroutines also stop here, because Unity stops them when the object
	/// is deactivated.
	/// </summary>
	void OnDisable(){
		transform.localPosition = Vector3.zero;
		myTailIconSprit.gameObject.SetActive(false);
		myIconSprite.spriteName = m_originSpritName;
		myIconSprite.MakePixelPerfect();
		m_curMoveAtt = null;
	}
	/// <summary>
	/// Recomputed on every activation from the current duration. For example, a duration of 0.5 s
	/// gives a 0.6 s run.
	/// </summary>
	void OnEnable(){
		m_duringTime = m_parentKeyIcon.keyIconDration * 1.2f;
	}
	/// <summary>
	/// Each speed is distance divided by duration. For example, m_distance_v = 900 with a 1.5 s
	/// duration gives 600 units per second. The manager instance must already exist when Start
	/// runs.
	/// </summary>
	private void Init(){
		m_speed_v = KeyIconPanelMgr.m_instance.m_distance_v / m_parentKeyIcon.keyIconDration;
		m_speed_h = KeyIconPanelMgr.m_instance.m_distance_h / m_parentKeyIcon.keyIconDration;
		m_speed_f = KeyIconPanelMgr.m_instance.m_distance_f / m_parentKeyIcon.keyIconDration;
		m_speed_circle = KeyIconPanelMgr.m_instance.m_circlOriginSize / m_parentKeyIcon.keyIconDration;
	}
	/// <summary>
	/// Reset comes first so that fade, word and burst state left from the last judgement is
	/// cleared. The value time (0.8) is passed into each MoveAtt that MoveTween receives.
	/// </summary>
	public void Show(KeyIconItemDirection type){
		float time = 0.8f;

		Reset ();
		gameObject.SetActive (true);
		_type = type;
		// Each case raises the counter of its track, which WordAnim later lowers. It then shows
		// that track's target, sets the sprite, puts the marker at the track's x and y = -450, and
		// restarts MoveTween. Stopping first matters: two running MoveTweens would each add the
		// speed, and the marker would rise twice as fast.
		switch (type) {
			case KeyIconItemDirection.Up:
				KeyIconPanelMgr.m_instance.m_middleCount ++;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				m_currentIcon = KeyIconItemDirection.Up;
				myIconSprite.spriteName = m_U;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_middleTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.Up, KeyIconPanelMgr.m_instance.m_upTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.Down:
				KeyIconPanelMgr.m_instance.m_middleCount ++;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				m_currentIcon = KeyIconItemDirection.Down;
				myIconSprite.spriteName = m_D;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_middleTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.Down, KeyIconPanelMgr.m_instance.m_downTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.Left:
				KeyIconPanelMgr.m_instance.m_leftCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				m_currentIcon = KeyIconItemDirection.Left;
				myIconSprite.spriteName = m_L;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_leftTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.Left, KeyIconPanelMgr.m_instance.m_leftTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.Right:
				KeyIconPanelMgr.m_instance.m_rightCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				m_currentIcon = KeyIconItemDirection.Right;
				myIconSprite.spriteName = m_R;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_rightTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.Right, KeyIconPanelMgr.m_instance.m_rightTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.DoubleUp:
				KeyIconPanelMgr.m_instance.m_middleCount ++;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				m_currentIcon = KeyIconItemDirection.DoubleUp;
				myIconSprite.spriteName = m_U2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_middleTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleUp, KeyIconPanelMgr.m_instance.m_upTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
			
			case KeyIconItemDirection.Doubledown:
				KeyIconPanelMgr.m_instance.m_middleCount ++;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				m_currentIcon = KeyIconItemDirection.Doubledown;
				myIconSprite.spriteName = m_D2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_middleTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.Doubledown, KeyIconPanelMgr.m_instance.m_downTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
			
			case KeyIconItemDirection.DoubleLeft:
				KeyIconPanelMgr.m_instance.m_leftCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				m_currentIcon = KeyIconItemDirection.DoubleLeft;
				myIconSprite.spriteName = m_L2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_leftTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleLeft, KeyIconPanelMgr.m_instance.m_leftTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
			
			case KeyIconItemDirection.DoubleRight:
				KeyIconPanelMgr.m_instance.m_rightCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				m_currentIcon = KeyIconItemDirection.DoubleRight;
				myIconSprite.spriteName = m_R2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_rightTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleRight, KeyIconPanelMgr.m_instance.m_rightTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.UpperLeft:
				KeyIconPanelMgr.m_instance.m_leftCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				m_currentIcon = KeyIconItemDirection.UpperLeft;
				myIconSprite.spriteName = m_LU;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_leftTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.UpperLeft, KeyIconPanelMgr.m_instance.m_upperLeftTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.UpperRight:
				KeyIconPanelMgr.m_instance.m_rightCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				m_currentIcon = KeyIconItemDirection.UpperRight;
				myIconSprite.spriteName = m_RU;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_rightTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.UpperRight, KeyIconPanelMgr.m_instance.m_upperRightTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.LowerLeft:
				KeyIconPanelMgr.m_instance.m_leftCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				m_currentIcon = KeyIconItemDirection.LowerLeft;
				myIconSprite.spriteName = m_LD;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_leftTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.LowerLeft, KeyIconPanelMgr.m_instance.m_lowerLeftTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.LowerRight:
				KeyIconPanelMgr.m_instance.m_rightCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				m_currentIcon = KeyIconItemDirection.LowerRight;
				myIconSprite.spriteName = m_RD;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_rightTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.LowerRight, KeyIconPanelMgr.m_instance.m_lowerLeftTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
			case KeyIconItemDirection.DoubleUpperLeft:
				KeyIconPanelMgr.m_instance.m_leftCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				m_currentIcon = KeyIconItemDirection.UpperLeft;
				myIconSprite.spriteName = m_LU2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_leftTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleUpperLeft, KeyIconPanelMgr.m_instance.m_upperLeftTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
			case KeyIconItemDirection.DoubleUpperRight:
				KeyIconPanelMgr.m_instance.m_rightCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				m_currentIcon = KeyIconItemDirection.DoubleUpperRight;
				myIconSprite.spriteName = m_RU2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_rightTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleUpperRight, KeyIconPanelMgr.m_instance.m_upperRightTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
			case KeyIconItemDirection.DoubleLowerLeft:
				KeyIconPanelMgr.m_instance.m_leftCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				m_currentIcon = KeyIconItemDirection.DoubleLowerLeft;
				myIconSprite.spriteName = m_LD2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_leftTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleLowerLeft, KeyIconPanelMgr.m_instance.m_lowerLeftTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
			case KeyIconItemDirection.DoubleLowerRight:
				KeyIconPanelMgr.m_instance.m_rightCount ++ ;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				m_currentIcon = KeyIconItemDirection.DoubleLowerRight;
				myIconSprite.spriteName = m_RD2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_rightTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleLowerRight, KeyIconPanelMgr.m_instance.m_lowerRightTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.Middle:
				KeyIconPanelMgr.m_instance.m_middleCount ++ ;
				m_currentIcon = KeyIconItemDirection.Middle;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				myIconSprite.spriteName = m_M;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_middleTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.Middle, KeyIconPanelMgr.m_instance.m_lowerRightTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;

			case KeyIconItemDirection.DoubleMiddle:
				KeyIconPanelMgr.m_instance.m_middleCount ++ ;
				m_currentIcon = KeyIconItemDirection.DoubleMiddle;
				ShowTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				myIconSprite.spriteName = m_M2;
				transform.localPosition = new Vector3(KeyIconPanelMgr.m_instance.m_middleTrack.transform.localPosition.x, -450,0);
				m_curMoveAtt = new KeyIconPanelMgr.MoveAtt(KeyIconItemDirection.DoubleMiddle, KeyIconPanelMgr.m_instance.m_lowerRightTarget, time);
				StopCoroutine("MoveTween");
				StartCoroutine("MoveTween", m_curMoveAtt);
				break;
		}
		// Resizes the widget to match the sprite name chosen above.
		myIconSprite.MakePixelPerfect ();
	}
	/// <summary>
	/// Changes to the blue circle at a fixed size of 300 by 300 rather than the sprite's own size.
	/// </summary>
	private void SetBuleSprite(){
		myIconSprite.spriteName = CircleSpriteName_Blue;
		myIconSprite.width = 300;
		myIconSprite.height = 300;
	}
	/// <summary>
	/// Waits _time seconds, then changes the icon to the red circle.
	/// </summary>
	private IEnumerator NoticeMiddleClick(float _time){
		yield return new WaitForSeconds(_time);
		SetRedSprite();	
	}
	private void SetRedSprite(){
		myIconSprite.spriteName = CircleSpriteName_Red;
	}
	/// <summary>
	/// Shrinks the icon by m_speed_circle per second until keyIconDration has passed, and sets
	/// m_isCanClick once duration * _rate has passed. The int cast truncates on every frame: at 100
	/// units/s and 60 fps, a width of 300 becomes (int)298.33 = 298.
	/// </summary>
	private IEnumerator ScaleTween(float _rate){
		float _passedTime = Time.time;
		while(true){
			if(Time.time - _passedTime >= m_parentKeyIcon.keyIconDration * _rate){
				m_parentKeyIcon.m_isCanClick = true;
			}
			if(Time.time - _passedTime >= m_parentKeyIcon.keyIconDration)
				break;
			myIconSprite.width = (int)(myIconSprite.width - m_speed_circle * Time.deltaTime);
			myIconSprite.height = (int)(myIconSprite.height - m_speed_circle * Time.deltaTime);
			yield return null;
		}
	}
	private void ShowMiddleCircle(){
		myIconSprite.spriteName = CircleSpriteName_Blue;
		myIconSprite.MakePixelPerfect();
	}
	/// <summary>
	/// The track target objects are shared by every marker on the track, which is why WordAnim
	/// hides one only when that track's count reaches zero.
	/// </summary>
	private void ShowTargetCircle(Transform _target){
		_target.gameObject.SetActive(true);
	}

	private void HideTargetCircle(Transform _target){
		_target.gameObject.SetActive(false);
	}
	/// <summary>
	/// Deactivating the object runs OnDisable, which handles the reset.
	/// </summary>
	public void Hide(){
		gameObject.SetActive(false);
	}
	/// <summary>
	/// isMiss is set before the coroutine starts, because Anim, WordAnim and endAnimTime all read
	/// it. A second call restarts PlayAnimCoroutine.
	/// </summary>
	public void PlayAnim(KeyIconData.ResultType resultType){
		isMiss = resultType == KeyIconData.ResultType.Miss;
		StopCoroutine("PlayAnimCoroutine");
		StartCoroutine("PlayAnimCoroutine", resultType);
		
		
		
	}

	/// <summary>
	/// Reset sets this to 0, and Anim sets it to 1 on each frame of a non-miss burst; nothing in
	/// this class reads it.
	/// </summary>
	[HideInInspector]
	public int m_isRight;
	public void SetCircleRotation(Vector3 v){
	}
	/// <summary>
	/// Runs in this order: dims the direction's light circle, starts the burst, waits 0.1 s on a
	/// hit or 0.2 s on a miss, stops motion, then starts the word for the result. Hits add one to
	/// the shared combo and show combo - 1 only once it passes 1. So the first hit shows nothing
	/// and the second shows 1. A miss sets the combo to zero and hides it.
	/// </summary>
	private IEnumerator PlayAnimCoroutine (KeyIconData.ResultType resultType){

		KeyIconPanelMgr.m_instance.ReduceLightCircle(m_currentIcon);

		StartCoroutine("Anim");
		yield return new WaitForSeconds(isMiss?wordMissAnimDelay:wordRightAnimDelay);
		
		StopCoroutine("MoveTween");
		StopCoroutine("ScaleTween");

		switch (resultType) {
			case KeyIconData.ResultType.Nice:
				StartCoroutine("WordAnim", NiceSpriteName);
				KeyIconPanelMgr.m_instance.m_comboNum +=1;
				if(KeyIconPanelMgr.m_instance.m_comboNum > 1){
					KeyIconPanelMgr.m_instance.ShowComboNum(KeyIconPanelMgr.m_instance.m_comboNum-1);
				}
				break;
			case KeyIconData.ResultType.Cool:
				StartCoroutine("WordAnim", CoolSpriteName);
				KeyIconPanelMgr.m_instance.m_comboNum +=1;
				if(KeyIconPanelMgr.m_instance.m_comboNum > 1){
					KeyIconPanelMgr.m_instance.ShowComboNum(KeyIconPanelMgr.m_instance.m_comboNum-1);
				}
				break;
			case KeyIconData.ResultType.Great:
				StartCoroutine("WordAnim", GreatSpriteName);
				KeyIconPanelMgr.m_instance.m_comboNum +=1;
				if(KeyIconPanelMgr.m_instance.m_comboNum > 1){
					KeyIconPanelMgr.m_instance.ShowComboNum(KeyIconPanelMgr.m_instance.m_comboNum-1);
				}
				break;
			case KeyIconData.ResultType.Perfect:
				StartCoroutine("WordAnim", PerfectSpriteName);
				YieldCreateEffect();
				KeyIconPanelMgr.m_instance.m_comboNum +=1;
				if(KeyIconPanelMgr.m_instance.m_comboNum > 1){
					KeyIconPanelMgr.m_instance.ShowComboNum(KeyIconPanelMgr.m_instance.m_comboNum-1);
				}
				break;
			case KeyIconData.ResultType.Miss:
				StartCoroutine("WordAnim", MissSpriteName);
				KeyIconPanelMgr.m_instance.m_comboNum = 0;
				KeyIconPanelMgr.m_instance.HideComboNum();
				break;
		}
	
		
	}
	/// <summary>
	/// Creates the red effect for the up and down directions and the blue effect for the left and
	/// right directions; diagonals and Middle get no effect. The effect is parented at the marker's
	/// origin at half scale and destroyed after 1 s. It depends on m_curMoveAtt, which is null
	/// after OnDisable.
	/// </summary>
	private void YieldCreateEffect(){
		KeyIconItemDirection dir = m_curMoveAtt._dir;
		if(dir == KeyIconItemDirection.DoubleUp || dir == KeyIconItemDirection.Up || dir == KeyIconItemDirection.Doubledown || dir == KeyIconItemDirection.Down){
			GameObject redEffect = Instantiate(KeyIconPanelMgr.m_instance.m_effect_red) as GameObject;
			redEffect.transform.SetParent(transform);
			redEffect.transform.localPosition = Vector3.zero;
			redEffect.transform.localScale = Vector3.one * 0.5f;
			Destroy(redEffect, 1f);
		}else if(dir == KeyIconItemDirection.DoubleLeft || dir == KeyIconItemDirection.Left || dir == KeyIconItemDirection.DoubleRight || dir == KeyIconItemDirection.Right){
			GameObject blueEffect = Instantiate(KeyIconPanelMgr.m_instance.m_effect_blue) as GameObject;
			blueEffect.transform.SetParent(transform);
			blueEffect.transform.localPosition = Vector3.zero;
			blueEffect.transform.localScale = Vector3.one * 0.5f;
			Destroy(blueEffect, 1f);
		}
	}
	/// <summary>
	/// Frame index is floor(6 * elapsed / overTime). For a hit (0.2 s), 0.1 s elapsed gives
	/// floor(3.0) = 3, which is "AD04". The time check runs before indexing, so the index stays at
	/// 5 or below. On a miss the icon is hidden and its rotation cleared. On a hit its alpha drops
	/// as 1 - elapsed / 0.1, reaching 0 halfway through.
	/// </summary>
	private IEnumerator Anim(){
		float t = Time.time;
		int spriteNameIndex = 0;
		float overTime = isMiss ? AnimMissTime : AnimRightTime;
		if(isMiss){
			myIconSprite.transform.localEulerAngles = Vector3.zero;
		}
		myIconSprite.gameObject.SetActive(!isMiss);
		myAnimSprite.spriteName = KeyIconRightSpriteName[0];
		myAnimSprite.gameObject.SetActive(true);
		myAnimSprite.MakePixelPerfect();
		while(true){
			if(Time.time - t >= overTime){
				myAnimSprite.gameObject.SetActive(false);
				break;
			}
			if(isMiss){
				spriteNameIndex = Mathf.FloorToInt(KeyIconMissSpriteName.Length * (Time.time - t) / overTime);
				myAnimSprite.spriteName = KeyIconMissSpriteName[spriteNameIndex];
			}else{
				m_isRight = 1;
				myIconSprite.alpha = Mathf.Max(0, 1 - (Time.time - t) / ((isMiss?AnimMissTime:AnimRightTime) * 0.5f));
				spriteNameIndex = Mathf.FloorToInt(KeyIconRightSpriteName.Length * (Time.time - t) / overTime);
				myAnimSprite.spriteName = KeyIconRightSpriteName[spriteNameIndex];
			}
			yield return null;
		}
		
	}
	/// <summary>
	/// Gives back the track count that Show took and hides the shared target when it reaches zero.
	/// For the cardinal directions it otherwise resets that key's circle sprite if its light count
	/// is zero. On a hit it also calls the matching ClickRightKey method; overTime equals
	/// WordRightAnimTime only when the result is not a miss.
	/// </summary>
	private IEnumerator WordAnim(string[] SPnames){
		float t = Time.time;
		int spriteNameIndex = 0;
		float overTime = isMiss ? WordMissAnimTime : WordRightAnimTime;
		switch (m_currentIcon) {
			case KeyIconItemDirection.Up:
				if(--KeyIconPanelMgr.m_instance.m_middleCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_upLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_upKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_up();
					}
				}
				break;
			case KeyIconItemDirection.Down:
				if(--KeyIconPanelMgr.m_instance.m_middleCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_downLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_downKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_down();
					}
				}
				break;
			case KeyIconItemDirection.Left:
				if(--KeyIconPanelMgr.m_instance.m_leftCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_leftLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_leftKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_left();
					}
				}
				break;
			case KeyIconItemDirection.Right:
				if(--KeyIconPanelMgr.m_instance.m_rightCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_rightLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_rightKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_right();
					}
				}
				break;
			case KeyIconItemDirection.DoubleUp:
				if(--KeyIconPanelMgr.m_instance.m_middleCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_upLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_upKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_up();
					}
				}
				break;
			case KeyIconItemDirection.Doubledown:
				if(--KeyIconPanelMgr.m_instance.m_middleCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_downLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_downKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_down();
					}
				}
				break;
			case KeyIconItemDirection.DoubleLeft:
				if(--KeyIconPanelMgr.m_instance.m_leftCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_leftLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_leftKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_left();
					}
				}
				break;
			case KeyIconItemDirection.DoubleRight:
				if(--KeyIconPanelMgr.m_instance.m_rightCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				}else{
					if(KeyIconPanelMgr.m_instance.m_rightLightCount == 0){
						KeyIconPanelMgr.m_instance.ResetCircleSprite(KeyIconPanelMgr.m_instance.m_rightKeyCircleContorl);
					}
					if(overTime == WordRightAnimTime){
						KeyIconPanelMgr.m_instance.ClickRightKey_right();
					}
				}
				break;
			// Diagonal and middle directions only release the track count; they have no circle
			// reset or click callback.
			case KeyIconItemDirection.UpperRight:
				if(--KeyIconPanelMgr.m_instance.m_rightCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				}
				break;
			case KeyIconItemDirection.DoubleUpperRight:
				if(--KeyIconPanelMgr.m_instance.m_rightCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				}
				break;
			case KeyIconItemDirection.UpperLeft:
				if(--KeyIconPanelMgr.m_instance.m_leftCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				}
				break;
			case KeyIconItemDirection.DoubleUpperLeft:
				if(--KeyIconPanelMgr.m_instance.m_leftCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				}
				break;
			case KeyIconItemDirection.LowerLeft:
				if(--KeyIconPanelMgr.m_instance.m_leftCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				}
				break;
			case KeyIconItemDirection.DoubleLowerLeft:
				if(--KeyIconPanelMgr.m_instance.m_leftCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_leftTrack);
				}
				break;
			case KeyIconItemDirection.DoubleLowerRight:
				if(--KeyIconPanelMgr.m_instance.m_rightCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				}
				break;
			case KeyIconItemDirection.LowerRight:
				if(--KeyIconPanelMgr.m_instance.m_rightCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_rightTrack);
				}
				break;
			case KeyIconItemDirection.Middle:
				if(--KeyIconPanelMgr.m_instance.m_middleCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				}
				break;
			case KeyIconItemDirection.DoubleMiddle:
				if(-- KeyIconPanelMgr.m_instance.m_middleCount == 0){
					HideTargetCircle(KeyIconPanelMgr.m_instance.m_middleTrack);
				}
				break;
			default:
				break;
			}
		myWordSprite.spriteName = SPnames[0];
		myWordSprite.gameObject.SetActive(true);
		myWordSprite.MakePixelPerfect();
		if(!isMiss){
			StopCoroutine("MoveTween");
		}
		// Same indexing as Anim. For Perfect over 0.8 s, 0.4 s elapsed gives floor(15 * 0.5) = 7,
		// which is "Perfect05". The word hides itself when time runs out.
		while(true){
			if(Time.time - t >= overTime){
				myWordSprite.gameObject.SetActive(false);
				break;
			}
			spriteNameIndex = Mathf.FloorToInt(SPnames.Length * Mathf.Max(0,Time.time - t) / overTime);
			myWordSprite.spriteName = SPnames[spriteNameIndex];
			yield return null;
		}
	}
	/// <summary>
	/// Restores visibility, alpha and scale only; position and sprite name are set by Show and
	/// OnDisable.
	/// </summary>
	private void Reset () {
		m_isRight = 0;
		myIconSprite.alpha = 1;
		myIconSprite.gameObject.SetActive (true);
		myIconSprite.gameObject.transform.localScale = Vector3.one;
		myAnimSprite.gameObject.SetActive(false);
		myWordSprite.gameObject.SetActive(false);
	}
	/// <summary>
	/// Position of the icon sprite relative to this item, not the position of the item on the
	/// panel.
	/// </summary>
	public Vector3 spritePosition{
		get{
			return myIconSprite.transform.localPosition;
		}
	}
	/// <summary>
	/// Total time from judgement to the end of the word: a hit gives 0.2 + 0.1 + 0.8 = 1.1 s and a
	/// miss gives 0.4 + 0.2 + 0.6 = 1.2 s. It reflects isMiss, so it is meaningful only after
	/// PlayAnim.
	/// </summary>
	public float endAnimTime{
		get {
			if(isMiss){
				return AnimMissTime + wordMissAnimDelay + WordMissAnimTime;
			}else{
				return AnimRightTime + wordRightAnimDelay + WordRightAnimTime;
			}
		}
	}
	/// <summary>
	/// The type last passed to Show, kept apart from m_currentIcon.
	/// </summary>
	public KeyIconItemDirection type{
		get{
			return _type;
		}
	}
	private KeyIconItemDirection _type;
	private bool isMiss;
	/// <summary>
	/// Stores its start time in the parent's lifeTime. Each frame it sets m_isCanClick once
	/// keyIconDration * _rate has passed, ends after m_duringTime, and otherwise moves up by
	/// m_speed_v * deltaTime. With distance 900 and duration 1 s the marker travels about 1080
	/// units in 1.2 s, from -450 to about 630.
	/// </summary>
	private IEnumerator MoveTween(KeyIconPanelMgr.MoveAtt _moveAt){
		Vector3 endPos = Vector3.zero;
		float lifeTime = Time.time;
		m_parentKeyIcon.lifeTime = Time.time;
		while(true){
			if(Time.time - lifeTime >= m_parentKeyIcon.keyIconDration * _moveAt._rate){
				m_parentKeyIcon.m_isCanClick = true;
			}
			if(Time.time - lifeTime >= m_duringTime)
				break;
			transform.localPosition += Vector3.up * m_speed_v * Time.deltaTime;
			yield return null;
			}
	}
	/// <summary>
	/// Waits _time seconds, then changes to the clickable arrow sprite and resizes the widget to
	/// fit it.
	/// </summary>
	private IEnumerator NoticeReadyClick(float _time){
		yield return new WaitForSeconds(_time);
		myIconSprite.spriteName = IconSpritrNameCanClick;
		myIconSprite.MakePixelPerfect();
	}
	/// <summary>
	/// Gives the pair the plain double sprite and tail and makes the tail visible.
	/// </summary>
	private void ChangeSprit (UISprite _sprite, UISprite _tailSprit ) {
		_sprite.spriteName = IconSpriteName_D_Normal;
		_sprite.MakePixelPerfect ();
		_tailSprit.spriteName = IconSpriteName_D_N_tail;
		_tailSprit.MakePixelPerfect ();
		_tailSprit.gameObject.SetActive (true);
	}
	/// <summary>
	/// Changes both sprites to their lit forms after _time seconds without activating the tail, so
	/// the tail is seen only if something else has already turned it on.
	/// </summary>
	private IEnumerator NoticeReadyClickDouble(float _time){
		yield return new WaitForSeconds(_time);
		myIconSprite.spriteName = IconSpriteName_D_Light;
		myIconSprite.MakePixelPerfect ();
		myTailIconSprit.spriteName = IconSpriteName_D_L_tail;
		myTailIconSprit.MakePixelPerfect ();
	}
}
