/*
 * Runs a one-shot intro card for the current song. One frame after Start it fills in the name,
 * artist, BPM and difficulty stars, and plays a crowd sound. It then slides the four groups in,
 * holds them, and slides them out toward the opposite side before deactivating them. The pacing
 * comes from the two two-second constants and the name alpha tween's duration.
 */
using UnityEngine;
using System.Collections;

public class GameInfoTipPanel : MonoBehaviour {

    private const float BeginWaitingTime = 2f;
    private const float WaitingTime = 2f;

    //名字
    public TweenAlpha myNameTweenA;

    public TweenPosition myNameTweenP;

    public UILabel myNameTxt;

    //作者
    public TweenAlpha myArtistTweenA;

    public TweenPosition myArtistTweenP;

    public UILabel myArtistTxt;

    //bpm
    public TweenAlpha myBPMTweenA;

    public TweenPosition myBPMTweenP;

    public UILabel myBPMTxt;

    //星级
    public TweenAlpha myStartTweenA;

    public TweenPosition myStartTweenP;

    public GameObject[] myStarts;

    // Use this for initialization
    void Start() {
        Show();
    }


    private void Show() {

        StartCoroutine("ShowAnim");

    }

    private IEnumerator ShowAnim() {

        // Yielding a plain value waits one frame before GameVO is read.
        yield return 1;

        SetData();
        //播放气氛音效

        Sound.instance.PlaySound(Sound.ClimaxType.preCheer);

        yield return new WaitForSeconds(BeginWaitingTime);

        Sound.instance.PlaySound(Sound.StaticType.preGameBeginIn);

        myNameTweenA.PlayForward();

        myNameTweenP.PlayForward();

        myArtistTweenA.PlayForward();

        myArtistTweenP.PlayForward();

        myBPMTweenA.PlayForward();

        myBPMTweenP.PlayForward();

        myStartTweenA.PlayForward();

        myStartTweenP.PlayForward();

        yield return new WaitForSeconds(WaitingTime);

        // Negating the from values sends the reverse play toward a mirrored point instead of back
        // the way the groups came. For example, a group that enters from from.x = -200 leaves
        // toward x = 200. Each alpha from value has its sign flipped as well.
        myNameTweenA.from *= -1;

        myNameTweenP.from.x *= -1;

        myArtistTweenA.from *= -1;

        myArtistTweenP.from.x *= -1;

        myBPMTweenA.from *= -1;

        myBPMTweenP.from.x *= -1;

        myStartTweenA.from *= -1;

        myStartTweenP.from.x *= -1;

        myNameTweenA.PlayReverse();

        myNameTweenP.PlayReverse();

        myArtistTweenA.PlayReverse();

        myArtistTweenP.PlayReverse();

        myBPMTweenA.PlayReverse();

        myBPMTweenP.PlayReverse();

        myStartTweenA.PlayReverse();

        myStartTweenP.PlayReverse();

        Sound.instance.PlaySound(Sound.StaticType.preGameBeginOut);

        // One wait, taken from the name alpha tween's duration, covers all eight reverse tweens
        // before the groups are turned off.
        yield return new WaitForSeconds(myNameTweenA.duration);

        myNameTweenA.gameObject.SetActive(false);

        myArtistTweenA.gameObject.SetActive(false);

        myBPMTweenA.gameObject.SetActive(false);

        myStartTweenA.gameObject.SetActive(false);

    }


    private void SetData() {

        // Debug mode reads the locally set song info and hides the second and third stars.
        // Otherwise the song is looked up in the config list by the room's song id. myStarts[0] is
        // not changed in either branch.
        if (GameVO.isDebug) {

            myNameTxt.text = GameVO.m_currentSongInfo.name;

            myArtistTxt.text = GameVO.m_currentSongInfo.artist;

            myBPMTxt.text = GameVO.songData.bpm.ToString();

            myStarts[1].SetActive(false);

            myStarts[2].SetActive(false);

        } else {

            var data = GameVO.songConfigInfo.Find(
                (DataClass.SongConfigInfo a) => {
                    return a.id == GameVO.roomDetail.songID;
                }
                );

            myNameTxt.text = data.name;

            myArtistTxt.text = data.artist;

            myBPMTxt.text = GameVO.songData.bpm.ToString();

            // Difficulty 1 leaves only the first star, 2 adds the second, and 3 or more shows all
            // three.
            myStarts[1].SetActive(GameVO.roomDetail.difficulty > 1);

            myStarts[2].SetActive(GameVO.roomDetail.difficulty > 2);


        }
    }
}
