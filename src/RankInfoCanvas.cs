/*
 * Slides and fades a ranking info card in and out. Reset puts it back at its hidden start point, x
 * = 120 with panel alpha 0, and turns it off.
 */
using UnityEngine;
using System.Collections;

public class RankInfoCanvas : MonoBehaviour {

    public TweenPosition myTweenP;

    public TweenAlpha myTweenA;

    public UIPanel myPanel;

    public UILabel myNameTxt;

    public UILabel myScoreTxt;

    public UILabel myLevelTxt;

    public UILabel myAgeTxt;

    public UILabel myConstellationTxt;

    public UILabel mySexTxt;


    public void Show() {

        gameObject.SetActive(true);

        // A close still under way would deactivate the card once its tween time is up.
        StopCoroutine("HideAnim");

        myTweenP.PlayForward();

        myTweenA.PlayForward();
    }

    public void Hide() {

        StopCoroutine("HideAnim");

        StartCoroutine("HideAnim");
    }

    IEnumerator HideAnim() {

        myTweenP.PlayReverse();

        myTweenA.PlayReverse();

        // Deactivation waits only for the position tween's duration.
        yield return new WaitForSeconds(myTweenP.duration);

        gameObject.SetActive(false);

    }

    public void Reset() {

        myTweenP.ResetToBeginning();

        myTweenA.ResetToBeginning();

        transform.localPosition = new Vector3(120, 0, 0);

        myPanel.alpha = 0;
        
        gameObject.SetActive(false);
    }
}
