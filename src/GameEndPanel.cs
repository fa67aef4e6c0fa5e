/*
 * Shows the end-of-round result. Show fades in the mask and the panel, picks a grade sprite from
 * the score ratio, fills in the rank, coin and difficulty text, and stores the room data in
 * GameVO. The score label then counts up frame by frame in ScoreCoroutine, which starts
 * GameEndCoroutine when it finishes. GameEndCoroutine waits five seconds, zeroes the shared GameVO
 * counters and switches to the waiting-room scene. Awake must run before Show because it caches
 * the panel's TweenAlpha.
 */
using UnityEngine;
using System.Collections;
using DataClass;

public class GameEndPanel : MonoBehaviour {
	public UISprite myIcon;
	public UILabel myRankTxt;
	public UILabel myCoinTxt;
	public UILabel myScoreTxt;
	public UILabel myModelTxt;
	public TweenAlpha myMaskTween;

    public UISprite myIcon1;
    public UISprite myIcon2;

    private TweenAlpha tweenA;

    void Awake() {
        tweenA = GetComponent<TweenAlpha>();
    }

    public void Show(GameEnd data) {
        myIcon1.enabled = false;
        myIcon2.enabled = false;

        myMaskTween.gameObject.SetActive(true);
        myMaskTween.PlayForward();

        gameObject.SetActive(true);
        tweenA.PlayForward();

        // The float cast avoids integer division. Examples: 980 out of 1000 is 0.98, which shows
        // the S sprite plus myIcon1; 850 out of 1000 is 0.85, which shows B.
        float perfectRate = (float)GameVO.score / GameVO.m_fullMarks;
        if (perfectRate >= 0.95f && perfectRate < 0.975) {
            myIcon.spriteName = "OverStar_S";
        } else if (perfectRate >= 0.975f && perfectRate < 0.995) {
            myIcon1.enabled = true;
            myIcon.spriteName = "OverStar_S";
        } else if (perfectRate >= 0.995f) {
            myIcon1.enabled = true;
            myIcon2.enabled = true;
            myIcon.spriteName = "OverStar_S";
        } else if (perfectRate >= 0.9f && perfectRate < 0.95f) {
            myIcon.spriteName = "OverStar_A";
        } else if (perfectRate >= 0.8f && perfectRate < 0.9f) {
            myIcon.spriteName = "OverStar_B";
        } else if (perfectRate >= 0.6f && perfectRate < 0.8f) {
            myIcon.spriteName = "OverStar_C";
        } else if (perfectRate <= 0.6f) {
            myIcon.spriteName = "OverStar_D";
        }

        myRankTxt.text = data.rank.ToString();
        myCoinTxt.text = data.score.ToString();
        StartCoroutine("ScoreCoroutine", GameVO.score);

        if (data.model == 1) {
            myModelTxt.text = ScreenInfo.PuTong;
        } else if (data.model == 2) {
            myModelTxt.text = ScreenInfo.ZhongDeng;
        } else if (data.model == 3) {
            myModelTxt.text = ScreenInfo.KunNan;
        }

        // The returned room and player list replace the GameVO values, so the waiting room reads
        // them after the scene change.
        GameVO.roomDetail = data.roomDetail;
        GameVO.playerMates = data.allPlayerInfos;
    }

    private IEnumerator ScoreCoroutine(int target) {
        int begin = 0;
        while (true) {
            if (target - begin <= 2) {
                myScoreTxt.text = target.ToString();
                break;
            }
            // Each frame closes a tenth of the remaining gap, rounded up so it always advances.
            // For a target of 100 the label shows 0, 10, 19, 28 and so on. Once the gap is 2 or
            // less, the exact target is written; a target of 2 or below is written at once.
            begin = Mathf.CeilToInt(Mathf.Lerp(begin, target, 0.1f));
            myScoreTxt.text = begin.ToString();
            yield return null;
        }
        StartCoroutine("GameEndCoroutine");
    }

    private IEnumerator GameEndCoroutine() {
        // The counters are cleared only after this five-second pause. Only the non-debug path also
        // starts a random music track.
        yield return new WaitForSeconds(5);
        GameVO.score = 0;
        GameVO.coolNum = 0;
        GameVO.greatNum = 0;
        GameVO.perfectNum = 0;
        GameVO.niceNum = 0;
        GameVO.missNum = 0;
        if (GameVO.isDebug) {
            SceneController.Change(SceneController.Type.waittingRoom);
        } else {
            SceneController.Change(SceneController.Type.waittingRoom);
            MusicPlayer.instance.PlayRandom();
        }
    }
}
