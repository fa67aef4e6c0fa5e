/*
 * Start picks the visible stage from GameVO.roomDetail.stageIndex, where 1 shows the big stage. In
 * debug mode, any other value shows the small stage. Outside debug mode, only 2 shows the small
 * stage, and any other value hides both.
 */
using UnityEngine;

public class GameStage : MonoBehaviour {

    public GameObject myBigStage;
    public GameObject mySmallStage;

    void Start() {
        SetData();
    }

    private void SetData() {
        if (GameVO.isDebug) {
            if (GameVO.roomDetail.stageIndex == 1) {
                myBigStage.SetActive(true);
                mySmallStage.SetActive(false);
            } else {
                myBigStage.SetActive(false);
                mySmallStage.SetActive(true);
            }
        } else {
            myBigStage.SetActive(GameVO.roomDetail.stageIndex == 1);
            mySmallStage.SetActive(GameVO.roomDetail.stageIndex == 2);
        }
    }
}
