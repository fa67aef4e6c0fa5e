/*
 * Shows one room entry of a room list from a RoomInfo record and switches its sprites between a
 * normal and a hover look. SetData stores the record, and FocusIn, FocusOut, id and createrName
 * all read it, so SetData must run first. FocusIn and FocusOut repaint only empty seats, stars
 * above the difficulty and the background.
 */
using UnityEngine;

public class RoomItem : MonoBehaviour {
    private const string StateIconPlayingStr = "GamePlaying";
    private const string StateIconWaitingStr = "GameWaiting";
    private const string BgDefaultStr = "StageRoom__Btn_Normal";
    private const string BgOverStr = "StageRoom__Btn_Over1";
    private const string StarDefaultStr = "DifficultyEmptyStar1";
    private const string StarOverStr = "DifficultyEmptyStar2";
    private const string PersonIconDefaultStr = "StageEmptySeat1";
    private const string PersonIconOverStr = "StageEmptySeat2";
    private const string PersonIconMaleStr = "ManInRoom";
    private const string PersonIconFemaleStr = "GirlInRoom";
    public UISprite myBg;
    public GameObject myLockIcon;
    public UILabel myIndexTxt;
    public UILabel myNameTxt;
    public UISprite myStateIcon;
    public UISprite[] myStars;
    public UISprite[] myPersonIcons;
    public UILabel myNumTxt;
    DataClass.RoomInfo data;
    int playerNum;

    public void SetData(DataClass.RoomInfo data) {
        this.data = data;
        // The lock icon shows whenever the room's password is not the empty string.
        myLockIcon.SetActive(data.password != string.Empty);
        myIndexTxt.text = data.index.ToString();
        myNameTxt.text = data.createrName + ScreenInfo.De + ScreenInfo.WuTai;
        myStateIcon.spriteName = data.isPlaying ? StateIconPlayingStr : StateIconWaitingStr;
        // Star 0 is always shown and keeps its sprite. Stars 1 and 2 are filled when difficulty
        // exceeds their index, so difficulty 2 fills star 1 only.
        myStars[0].gameObject.SetActive(true);
        myStars[1].spriteName = data.difficulty > 1 ? StarOverStr : StarDefaultStr;
        myStars[2].spriteName = data.difficulty > 2 ? StarOverStr : StarDefaultStr;
        char[] states = data.playerState.ToCharArray();
        playerNum = 0;
        // Each character of playerState sets the seat at the same index. Seats past the string's
        // end keep their current sprite, and a character other than '0', '1' or '2' leaves that
        // seat's sprite unchanged.
        for (int i = 0, l = states.Length; i < l; i++) {
            if (states[i].ToString() == "0") {
                myPersonIcons[i].spriteName = PersonIconDefaultStr;
            } else if (states[i].ToString() == "1") {
                playerNum++;
                myPersonIcons[i].spriteName = PersonIconMaleStr;
            } else if (states[i].ToString() == "2") {
                playerNum++;
                myPersonIcons[i].spriteName = PersonIconFemaleStr;
            }
            myPersonIcons[i].MakePixelPerfect();
        }
        // The count is shown over a fixed 5, so "1020" gives "2/5".
        myNumTxt.text = playerNum.ToString() + "/5";
    }

    public void FocusIn() {
        // Only the empty seats are repainted: a seat past playerState or marked '0'. For "1020",
        // seats 1, 3 and 4 are repainted.
        for (int i = 0, l = myPersonIcons.Length; i < l; i++) {
            if (i >= data.playerState.Length || data.playerState[i] == '0') {
                myPersonIcons[i].spriteName = PersonIconOverStr;
            }
        }
        // Stars from index difficulty upward are the ones SetData left unfilled. With difficulty 1
        // and three stars, stars 1 and 2 are repainted.
        for (int i = data.difficulty, l = myStars.Length; i < l; i++) {
            myStars[i].spriteName = StarOverStr;
        }
        myBg.spriteName = BgOverStr;
    }

    /// <summary>
    /// Reverses FocusIn on the same seats and stars, using the default sprites.
    /// </summary>
    public void FocusOut() {
        for (int i = 0, l = myPersonIcons.Length; i < l; i++) {
            if (i >= data.playerState.Length || data.playerState[i] == '0') {
                myPersonIcons[i].spriteName = PersonIconDefaultStr;
            }
        }
        for (int i = data.difficulty, l = myStars.Length; i < l; i++) {
            myStars[i].spriteName = StarDefaultStr;
        }
        myBg.spriteName = BgDefaultStr;
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public string id {
        get {
            return data.id;
        }
    }

    public string createrName {
        get {
            return data.createrName;
        }
    }
}
