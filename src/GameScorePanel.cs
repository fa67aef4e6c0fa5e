/*
 * Shows the live scoreboard. Slot 0 is the local player, and the following slots are room mates in
 * GameVO.playerMates order. Local hits arrive through SetScore, which updates the GameVO tallies
 * and reports them through DataCenter. Mates' scores arrive as DataCenter events and are written
 * to the slot whose id matches.
 */
using UnityEngine;
using System.Collections;

public class GameScorePanel : MonoBehaviour {

    public GameScoreItem[] myAllItems;

	// Use this for initialization
	void Start () {

        Reset();
    }

    private IEnumerator TryDebugCoroutine() {

        yield return new WaitForSeconds(18f);

        float ti = 0;

        while (true) {

            for (int i = 1, j = 3; i < j; i++) {

                if (Random.Range(0, 1f) < 0.5f) {

                    myAllItems[i].SetScore(myAllItems[i].score + Random.Range(50, 100));

                }

            }

            ti += 0.4f;

            if (ti >= 155f) {

                break;

            }

            yield return new WaitForSeconds(1.5f);
        }


    }

    void OnEnable() {

        DataCenter.SC_SendScore += SendScoreHandler;

        DataCenter.SC_PlayerMateScore += PlayerMateScoreHandler;

    }

    void OnDisable() {

        DataCenter.SC_SendScore -= SendScoreHandler;

        DataCenter.SC_PlayerMateScore -= PlayerMateScoreHandler;
    }

    void SendScoreHandler(DataClass.SendScore data) {

        // The status is passed to TipCanvas before the check, so a negative status is still shown
        // even though nothing else happens.
        TipCanvas.instance.Show(data.status);

        if (data.status < 0) {
            return;
        }


    }

    void PlayerMateScoreHandler(DataClass.PlayerMateScore data) {

        TipCanvas.instance.Show(data.status);

        if (data.status < 0) {

            return;

        }

        for (int i = 0, j = myAllItems.Length; i < j; i++) {

            if (myAllItems[i].id == data.userID) {

                // Mates' displayed scores stop changing once the local note count reaches the last
                // ten key icons. The loop stops at the first slot with a matching id, and an
                // unknown id changes nothing.
                if (GameVO.m_arrow < GameVO.songData.allKeyIcons.Count - 10) {

                    myAllItems[i].SetScore(data.score);
                }

                break;
            }
        }
    }



    public void SetScore(int score, KeyIconData.ResultType resultType) {

        // GameVO.score is the running total. The result type only chooses which counter to bump,
        // so a type outside the five cases adds its score without being counted.
        GameVO.score += score;

        myAllItems[0].SetScore(GameVO.score);

        switch (resultType) {
            case KeyIconData.ResultType.Nice:
                GameVO.niceNum += 1;
                break;
            case KeyIconData.ResultType.Cool:
                GameVO.coolNum += 1;
                break;
            case KeyIconData.ResultType.Great:
                GameVO.greatNum += 1;
                break;
            case KeyIconData.ResultType.Perfect:
                GameVO.perfectNum += 1;
                break;
            case KeyIconData.ResultType.Miss:
                GameVO.missNum += 1;
                break;
        }

        // m_arrow counts processed notes and decides below whether the running total or the final
        // percentage is sent.
        GameVO.m_arrow += 1;

        if (!GameVO.isDebug) {
            // With 100 key icons, calls that leave m_arrow below 96 send the running total; from
            // 96 on, the score is turned into a percentage.
            if (GameVO.m_arrow < GameVO.songData.allKeyIcons.Count - 4) {

                DataCenter.Send_SendScore(GameVO.score, GameVO.niceNum, GameVO.coolNum, GameVO.greatNum, GameVO.perfectNum, GameVO.missNum);
            } else {
                int sendScore = 0;

                switch (GameVO.roomDetail.difficulty) {

                    case 1:

                        // The score ratio is squared and then scaled: 800 of 1000 full marks gives
                        // 0.8 × 0.8 × 100 = 64. All three difficulties use the same formula, and
                        // any other difficulty sends 0.
                        sendScore = (int)(((float)GameVO.score / (float)GameVO.m_fullMarks) * ((float)GameVO.score / (float)GameVO.m_fullMarks) * 100);

                        break;

                    case 2:

                        sendScore = (int)(((float)GameVO.score / (float)GameVO.m_fullMarks) * ((float)GameVO.score / (float)GameVO.m_fullMarks) * 100);

                        break;
                    case 3:

                        sendScore = (int)(((float)GameVO.score / (float)GameVO.m_fullMarks) * ((float)GameVO.score / (float)GameVO.m_fullMarks) * 100);

                        break;
                }

                // A result above 100, which happens when the score is past m_fullMarks, is sent as
                // 0.
                if (sendScore > 100) {

                    sendScore = 0;

                }

                DataCenter.Send_SendScore(sendScore, GameVO.niceNum, GameVO.coolNum, GameVO.greatNum, GameVO.perfectNum, GameVO.missNum);

            }

        }

    }

    private void Reset() {

        // myAllItems needs at least playerMates.Count + 1 entries; any slots beyond that keep
        // whatever the scene gave them.
        myAllItems[0].Show(GameVO.playerInfo.nickName, GameVO.playerInfo.id);

        for (int i = 0, j = GameVO.playerMates.Count; i < j; i++) {

            myAllItems[i + 1].Show(GameVO.playerMates[i].nickName, GameVO.playerMates[i].id);
        }

    }
}
