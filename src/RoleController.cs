/*
 * Drives the dancer animators for the local player and the room mates. Slot 0 is the local player
 * and slot i+1 is GameVO.playerMates[i]. Awake picks a boy or girl animator for each slot by
 * gender, scales its speed to the song's BPM and starts the entry animation. GameBegin copies the
 * dance-action list and starts ActionBegin, which gives the next action type to every slot
 * whenever the local animator is back in Default. Miss animations come from RolePlayMissAction for
 * the local player, or from DataCenter events matched by user id for mates.
 */
using UnityEngine;
using System.Collections;
using DataClass;
using System.Collections.Generic;

public class RoleController : MonoBehaviour {

    public Animator[] myBoyRoleAnimators;
    public Animator[] myGirlRoleAnimators;

    private Animator[] currentRoleAnimators;
    private List<FigureActionData> allFigureActionDatas;
    private int playerMatsNum;

    void Awake() {
        // With five slots, at most four mates fit after the local player.
        currentRoleAnimators = new Animator[5];
        SetRole();
    }

    void OnEnable() {
        DataCenter.SC_RoleMissAction += RoleMissActionHandler;
        DataCenter.SC_PlayerMateMissAction += PlayerMateMissActionHandler;
    }

    void OnDisable() {
        DataCenter.SC_RoleMissAction -= RoleMissActionHandler;
        DataCenter.SC_PlayerMateMissAction -= PlayerMateMissActionHandler;
    }

    private void RoleMissActionHandler(RoleMissAction data) {
        TipCanvas.instance.Show(data.status);

        if (data.status < 0) {
            return;
        }
    }

    private void PlayerMateMissActionHandler(PlayerMateMissAction data) {
        TipCanvas.instance.Show(data.status);

        if (data.status < 0) {
            return;
        }

        // The mate at list position i plays in slot i+1. An id that matches no mate plays nothing.
        for (int i = 0, imax = GameVO.playerMates.Count; i < imax; i++) {
            if (GameVO.playerMates[i].id == data.userID) {
                StartCoroutine("PlayMissActionCoroutine", i + 1);
                break;
            }
        }
    }

    /// <summary>
    /// 进场+舞蹈动作管理
    /// </summary>
    private void SetRole() {
        for (int i = 0, max = myGirlRoleAnimators.Length; i < max; i++) {
            // Speed is the song BPM divided by the base BPM; for example, 150 over 100 plays at
            // 1.5x. The loop runs over the girl array's length, so the boy array must be at least
            // that long.
            myBoyRoleAnimators[i].speed = (float)GameVO.songData.bpm / GameVO.configInfo.SongBaseBPM;
            myBoyRoleAnimators[i].gameObject.SetActive(false);

            myGirlRoleAnimators[i].speed = (float)GameVO.songData.bpm / GameVO.configInfo.SongBaseBPM;
            myGirlRoleAnimators[i].gameObject.SetActive(false);
        }

        if (GameVO.playerInfo.gender == 0) {
            currentRoleAnimators[0] = myBoyRoleAnimators[0];
        } else {
            currentRoleAnimators[0] = myGirlRoleAnimators[0];
        }

        for (int i = 0, imax = GameVO.playerMates.Count; i < imax; i++) {
            if (GameVO.playerMates[i].gender == 0) {
                currentRoleAnimators[i + 1] = myBoyRoleAnimators[i + 1];
            } else {
                currentRoleAnimators[i + 1] = myGirlRoleAnimators[i + 1];
            }
        }

        // Entry state: isWaiting is off and isBegin is on; GameBegin turns isBegin off later.
        currentRoleAnimators[0].gameObject.SetActive(true);
        currentRoleAnimators[0].SetBool("isWaiting", false);
        currentRoleAnimators[0].SetBool("isBegin", true);

        for (int i = 0, imax = GameVO.playerMates.Count; i < imax; i++) {
            currentRoleAnimators[i + 1].gameObject.SetActive(true);
            currentRoleAnimators[i + 1].SetBool("isWaiting", false);
            currentRoleAnimators[i + 1].SetBool("isBegin", true);
        }
    }

    public void GameBegin(List<FigureActionData> datas) {
        allFigureActionDatas = new List<FigureActionData>();
        for (int i = 0, icount = datas.Count; i < icount; i++) {
            allFigureActionDatas.Add(datas[i]);
        }

        currentRoleAnimators[0].SetBool("isBegin", false);
        for (int i = 0, imax = GameVO.playerMates.Count; i < imax; i++) {
            currentRoleAnimators[i + 1].SetBool("isBegin", false);
        }
        StartCoroutine("ActionBegin");
    }

    private IEnumerator ActionBegin() {
        yield return new WaitForSeconds(0.4f);
        while (true) {
            // A new action is issued only when the local animator is in Default, and every slot
            // gets the same type. The 0.4 s pause gives the animator time to leave Default before
            // the check repeats.
            if (currentRoleAnimators[0].GetCurrentAnimatorStateInfo(0).IsName("Default")) {
                // This reads the first entry before any emptiness check, so GameBegin needs a
                // non-empty list.
                FigureActionData figureActionDatas = allFigureActionDatas[0];
                allFigureActionDatas.RemoveAt(0);
                currentRoleAnimators[0].SetInteger("danceType", figureActionDatas.type);
                for (int i = 0, max = GameVO.playerMates.Count; i < max; i++) {
                    currentRoleAnimators[i + 1].SetInteger("danceType", figureActionDatas.type);
                }

                yield return new WaitForSeconds(0.4f);
            }

            // Once the list runs out, every slot gets danceType 0 and the coroutine ends.
            if (allFigureActionDatas.Count == 0) {
                // 舞蹈动作播放完毕
                Debug.Log("Action Over");
                currentRoleAnimators[0].SetInteger("danceType", 0);
                for (int i = 0, max = GameVO.playerMates.Count; i < max; i++) {
                    currentRoleAnimators[i + 1].SetInteger("danceType", 0);
                }

                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// 失误动作
    /// </summary>
    public void RolePlayMissAction() {
        // Outside debug mode the server is told about the local miss; the animation plays in slot
        // 0 either way.
        if (!GameVO.isDebug) {
            DataCenter.Send_RoleMissAction();
        }

        StartCoroutine("PlayMissActionCoroutine", 0);
    }

    /// <summary>
    /// 播放失误
    /// </summary>
    private IEnumerator PlayMissActionCoroutine(int index) {
        currentRoleAnimators[index].SetLayerWeight(1, 1);
        currentRoleAnimators[index].SetBool("isFailed", true);
        // Layer 1 stays at full weight for base BPM × 2 / song BPM seconds; for example, base 100
        // and song 120 hold it for about 1.67 s.
        yield return new WaitForSeconds((float)GameVO.configInfo.SongBaseBPM * 2 / GameVO.songData.bpm);
        currentRoleAnimators[index].SetLayerWeight(1, 0);
        currentRoleAnimators[index].SetBool("isFailed", false);
    }

    /// <summary>
    /// 游戏结束的退场动作
    /// </summary>
    public void PlayFinish() {
        // Only slot 0 gets isRole true. The mates are reactivated with isRole false, so all slots
        // take isFinish and the role flag tells them apart.
        currentRoleAnimators[0].SetBool("isRole", true);
        currentRoleAnimators[0].SetBool("isFinish", true);
        for (int i = 0, imax = GameVO.playerMates.Count; i < imax; i++) {
            currentRoleAnimators[i + 1].gameObject.SetActive(true);
            currentRoleAnimators[i + 1].SetBool("isRole", false);
            currentRoleAnimators[i + 1].SetBool("isFinish", true);
        }
    }
}
