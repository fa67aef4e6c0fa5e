/*
 * Shows the current song's title, difficulty label, stars and a countdown. SetData runs on Start.
 * TimeCountBegin must come after it, because the countdown uses the songTime read there.
 */
using UnityEngine;
using System.Collections;

public class GameStatePanel : MonoBehaviour {

    const int TimeMaskDefaultHight = 140;

    const float TimeMaskRate = 29f;

    public UILabel myNameTxt;

    public UILabel myTimeTxt;

    public UILabel myStateTxt;

    public GameObject[] myStars;

    public UILabel myNowTimeTxt;

    public UILabel myTotalTimeTxt;

    public UISprite myTimeMask;

    private float songTime;

    // Use this for initialization
    void Start() {

        SetData();
    }

    void SetData() {

        var data = GameVO.songConfigInfo.Find(
                 (DataClass.SongConfigInfo a) => {
                     return a.id == GameVO.roomDetail.songID;
                 }
                 );

        myNameTxt.text = data.name;

        // A difficulty other than 1, 2 or 3 leaves the label and stars as they were.
        if (GameVO.roomDetail.difficulty == 1) {

            myStateTxt.text = ScreenInfo.JianDan;

            myStars[1].SetActive(false);

            myStars[2].SetActive(false);
        } else if (GameVO.roomDetail.difficulty == 2) {

            myStateTxt.text = ScreenInfo.ZhongDeng;

            myStars[1].SetActive(true);

            myStars[2].SetActive(false);
        } else if (GameVO.roomDetail.difficulty == 3) {

            myStateTxt.text = ScreenInfo.KunNan;

            myStars[1].SetActive(true);

            myStars[2].SetActive(true);

        }

        songTime = data.time;

        // Both counters divide seconds by TimeMaskRate and round up, so a 100-second song shows 4
        // here.
        myTotalTimeTxt.text = Mathf.CeilToInt(songTime / TimeMaskRate).ToString();

        myTimeTxt.text = DataParse.SecondToTxt((int)(songTime));
    }

    public void TimeCountBegin() {

        StartCoroutine("LeftTimeCoroutine", songTime);

    }

    IEnumerator LeftTimeCoroutine(float songTime) {

        float t = Time.time;

        while (true) {

            float passTime = Time.time - t;

            // Time.time is scaled game time. A zero-length song reaches this branch on the first
            // frame, which keeps songTime out of the division below. Finishing snaps the texts and
            // the mask to their end values and ends the loop.
            if (passTime >= songTime) {

                myTimeTxt.text = DataParse.SecondToTxt(0);

                myNowTimeTxt.text = Mathf.CeilToInt(songTime / TimeMaskRate).ToString();

                myTimeMask.height = TimeMaskDefaultHight;

                break;

            }

            myTimeTxt.text = DataParse.SecondToTxt((int)(songTime - passTime));

            myNowTimeTxt.text = Mathf.CeilToInt(passTime / TimeMaskRate).ToString();

            // The height grows linearly from 0 to 140. At 50 of 100 seconds it is 70, and the
            // elapsed counter shows CeilToInt(50/29) = 2.
            myTimeMask.height = (int)(TimeMaskDefaultHight * passTime / songTime);


            yield return null;

        }

    }

}
