/*
 * Reveals and collapses a tip by easing the y and w of a UIPanel's clip region, frame by frame,
 * between begin and end values held in protected fields.
 */
using UnityEngine;
using System.Collections;

public class DanceTipPanel : DanceButtonPanel {
  protected float myPanelBeginY, myPanelEndY;
  protected float myPanelBeginW = 1, myPanelEndW = 1;
  public UIPanel myPanel;

	// Use this for initialization
	protected void Awake () {
    gameObject.SetActive(false);
	}

  /// <summary>
  /// Snapping the clip region to the begin values first means every reveal starts from collapsed.
  /// </summary>
  protected virtual void Show() {
    Vector4 v4 = myPanel.baseClipRegion;
    v4.y = myPanelBeginY;
    v4.w = myPanelBeginW;
    myPanel.baseClipRegion = v4;
    // Stopping first keeps a running collapse from writing the region alongside the new reveal.
    StopCoroutine("TipAnim");
    StartCoroutine("TipAnim", true);
  }

  protected virtual void Hide() {
    StopCoroutine("TipAnim");
    StartCoroutine("TipAnim", false);
  }

  /// <summary>
  /// Each frame moves y and w a fifth of the remaining distance, so with w going 1 to 101 it reads
  /// 21, 37, 49.8 and so on until within 1.
  /// </summary>
  IEnumerator TipAnim(bool isShow) {
    var v4 = myPanel.baseClipRegion;
    if (isShow) {
      while (true) {
        v4.y = Mathf.Lerp(v4.y, myPanelEndY, 0.2f);
        v4.w = Mathf.Lerp(v4.w, myPanelEndW, 0.2f);
        // Finishing depends on w alone; y is snapped to its target at the same moment.
        if (Mathf.Abs(myPanelEndW - v4.w) < 1) {
          v4.y = myPanelEndY;
          v4.w = myPanelEndW;
          myPanel.baseClipRegion = v4;
          break;
        }
        myPanel.baseClipRegion = v4;
        yield return null;
      }
    }
    else {
      while (true) {
        v4.y = Mathf.Lerp(v4.y, myPanelBeginY, 0.2f);
        v4.w = Mathf.Lerp(v4.w, myPanelBeginW, 0.2f);
        if (Mathf.Abs(myPanelBeginW - v4.w) < 1) {
          v4.y = myPanelBeginY;
          v4.w = myPanelBeginW;
          myPanel.baseClipRegion = v4;
          break;
        }
        myPanel.baseClipRegion = v4;
        yield return null;
      }
    }

  }

  /// <summary>
  /// Button clicks are ignored on this panel.
  /// </summary>
  override protected void DanceBtnClickHandler(GameObject button) {
    return;
  }

  /// <summary>
  /// Sets the collapsed clip region at once, with no animation.
  /// </summary>
  public void Reset() {
    Vector4 v4 = myPanel.baseClipRegion;
    v4.y = myPanelBeginY;
    v4.w = myPanelBeginW;
    myPanel.baseClipRegion = v4;
  }

}
