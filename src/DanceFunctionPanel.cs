/*
 * Base for panels that start inactive, fade in through a TweenAlpha on Show, and deactivate once
 * the reverse fade ends.
 */
using UnityEngine;
using System.Collections;

public abstract class DanceFunctionPanel : MonoBehaviour {
  public TweenAlpha myTweenA;

  private void Awake() {
    gameObject.SetActive(false);
  }

  protected void Show() {
    // A hide still fading would deactivate the panel just shown.
    StopCoroutine("HideAnim");
    gameObject.SetActive(true);
    myTweenA.PlayForward();
  }
  public void Hide() {
    StopCoroutine("HideAnim");
    StartCoroutine("HideAnim");
  }
  IEnumerator HideAnim() {
    myTweenA.PlayReverse();
    // Waits the tween's full duration so the panel stays active until fully faded.
    yield return new WaitForSeconds(myTweenA.duration);
    gameObject.SetActive(false);
  }

}
