/*
 * Pops up the local player's profile card with key-driven focus. Show fills the labels from
 * GameVO.playerInfo, activates the card and plays a mask fade followed by a scale-in. The exit
 * button reverses both, raises ExitBtnClick so the owner can take focus back, and then deactivates
 * the card. Reset closes the card at once without raising the event.
 */
using UnityEngine;
using System.Collections;

public class InfoPanel : DanceButtonPanel {

    public System.Action ExitBtnClick;

    public TweenScale myTweenS;

    public TweenAlpha myMaskTween;

    public DanceButton myExitBtn;

    public UILabel myNameTxt;

    public UILabel myScoreTxt;

    public UILabel myLevelTxt;

    public UISprite myExpVa;

    public UILabel myExpTxt;

    public UILabel myAgeTxt;

    public DanceButton myAgeBtn;

    public UILabel myConstellationTxt;

    public DanceButton myConstellationBtn;

    public UILabel mySexTxt;

    public DanceButton mySexBtn;

    public UISprite myPhoto;

    public UILabel myCointTxt;


    public void Show() {


        SetData();

        // Activation comes before StartCoroutine because Unity does not start coroutines on an
        // inactive object. Activating also runs OnEnable, which hooks up the buttons and board
        // keys.
        gameObject.SetActive(true);

        // Stopping first means a repeated Show restarts the animation instead of running two
        // copies.
        StopCoroutine("ShowAnim");

        StartCoroutine("ShowAnim");
    }

    void SetData() {

        myNameTxt.text = GameVO.playerInfo.nickName;

        myScoreTxt.text = GameVO.playerInfo.score.ToString();

        myLevelTxt.text = GameVO.playerInfo.level.ToString();

        myExpTxt.text = GameVO.playerInfo.experience.ToString();

        // Values 1 to 12 each pick a constellation label; any other value leaves the previous
        // text.
        if (GameVO.playerInfo.constellation == 1) {

            myConstellationTxt.text = ScreenInfo.MoJieZuo;

        } else if (GameVO.playerInfo.constellation == 2) {

            myConstellationTxt.text = ScreenInfo.ShuiPingZuo;

        } else if (GameVO.playerInfo.constellation == 3) {

            myConstellationTxt.text = ScreenInfo.ShuangYuZuo;

        } else if (GameVO.playerInfo.constellation == 4) {

            myConstellationTxt.text = ScreenInfo.BaiYangZuo;

        } else if (GameVO.playerInfo.constellation == 5) {

            myConstellationTxt.text = ScreenInfo.JinNiuZuo;

        } else if (GameVO.playerInfo.constellation == 6) {

            myConstellationTxt.text = ScreenInfo.ShuangZiZuo;

        } else if (GameVO.playerInfo.constellation == 7) {

            myConstellationTxt.text = ScreenInfo.JuXieZuo;

        } else if (GameVO.playerInfo.constellation == 8) {

            myConstellationTxt.text = ScreenInfo.ShiZiZuo;

        } else if (GameVO.playerInfo.constellation == 9) {

            myConstellationTxt.text = ScreenInfo.ChuNvZuo;

        } else if (GameVO.playerInfo.constellation == 10) {

            myConstellationTxt.text = ScreenInfo.TianChengZuo;

        } else if (GameVO.playerInfo.constellation == 11) {

            myConstellationTxt.text = ScreenInfo.TianXieZuo;

        } else if (GameVO.playerInfo.constellation == 12) {

            myConstellationTxt.text = ScreenInfo.SheShouZuo;

        } 

        // Gender 0 picks one label, and every other value picks the other.
        mySexTxt.text = GameVO.playerInfo.gender == 0 ? ScreenInfo.LiangNv : ScreenInfo.ShuaiGe;

        myCointTxt.text = GameVO.playerInfo.coin.ToString();
    }

    IEnumerator ShowAnim() {

        myMaskTween.gameObject.SetActive(true);

        myMaskTween.PlayForward();

        yield return new WaitForSeconds(myMaskTween.duration);

        myTweenS.PlayForward();

        // Focus lands on the exit button only after the mask has finished fading in.
        currentButton = myExitBtn;
    } 

    void Hide() {

        StopCoroutine("HideAnim");

        StartCoroutine("HideAnim");
    }

    IEnumerator HideAnim() {

        // Focus is dropped first so that no button stays focused during the close.
        currentButton = null;

        myTweenS.PlayReverse();

        yield return new WaitForSeconds(myTweenS.duration);

        myMaskTween.PlayReverse();

        // The event fires once the scale-out is done but before the mask fade ends, so the owner
        // reclaims focus while the mask is still fading.
        if (ExitBtnClick != null) {

            ExitBtnClick();

        }

        yield return new WaitForSeconds(myMaskTween.duration);

        myMaskTween.gameObject.SetActive(false);

        // Deactivating ends this coroutine and runs OnDisable, which removes every handler added
        // in OnEnable.
        gameObject.SetActive(false);
    }

    public void Reset() {

        // Scale is zeroed as well as the tween rewound, so the card starts collapsed the next
        // time. The object is turned off directly, so ExitBtnClick is not raised.
        myTweenS.transform.localScale = Vector3.zero;

        myTweenS.ResetToBeginning();

        gameObject.SetActive(false);
    }

    void OnEnable() {

        myExitBtn.onClick += DanceBtnClickHandler;

        myAgeBtn.onClick += DanceBtnClickHandler;

        myConstellationBtn.onClick += DanceBtnClickHandler;

        mySexBtn.onClick += DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;

    }

    void OnDisable() {

        myExitBtn.onClick -= DanceBtnClickHandler;

        myAgeBtn.onClick -= DanceBtnClickHandler;

        myConstellationBtn.onClick -= DanceBtnClickHandler;

        mySexBtn.onClick -= DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;

    }


    protected override void DanceBtnClickHandler(GameObject button) {

        if (button == myExitBtn.gameObject) {

            currentButton = null;

            Hide();

        } else if (button == myAgeBtn.gameObject) {

            // Pressing the age, constellation or sex button does nothing beyond keeping its hover
            // highlight on.
            myAgeBtn.Hover(true);

        } else if (button == myConstellationBtn.gameObject) {

            myConstellationBtn.Hover(true);

        } else if (button == mySexBtn.gameObject) {

            mySexBtn.Hover(true);

        }
    }
}
