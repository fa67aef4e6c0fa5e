/*
 * Places name and level labels over each dancer. Awake works out the UI width in UIRoot units.
 * SetData fills slot 0 from GameVO.playerInfo and the following slots from GameVO.playerMates,
 * choosing the boy or girl anchor by gender. Every Update projects a point above each anchor
 * through myCamera and converts it into centred UI coordinates.
 */
using UnityEngine;

public class RoleInfo : MonoBehaviour {

    public UIRoot myRoot;

    public GameObject[] myAllRoleInfo;
    public UILabel[] myAllNameTxt;
    public UILabel[] myAllLevelTxt;

    public Transform[] myBoyTargetTrans;
    public Transform[] myGirlTargetTrans;

    public Camera myCamera;

    private int playerMateNum;
    private float realWidth;
    private Transform[] currentTargetTrans;
    private Vector3 v;

    void Awake() {
        currentTargetTrans = new Transform[5];
        // Manual height times the screen aspect ratio; for example, 720 on a 1920×1080 screen
        // gives 1280. The float cast avoids integer division.
        realWidth = myRoot.manualHeight * (float)Screen.width / Screen.height;
    }

    void Start() {
        SetData();
    }

    private void SetData() {
        playerMateNum = GameVO.playerMates.Count;

        myAllNameTxt[0].text = GameVO.playerInfo.nickName;
        myAllLevelTxt[0].text = ScreenInfo.DengJi + " " +  GameVO.playerInfo.level;

        if (GameVO.playerInfo.gender == 0) {
            currentTargetTrans[0] = myBoyTargetTrans[0];
        } else {
            currentTargetTrans[0] = myGirlTargetTrans[0];
        }

        for (int i = 0; i < playerMateNum; i++) {
            myAllRoleInfo[i + 1].SetActive(true);
            myAllNameTxt[i + 1].text = GameVO.playerMates[i].nickName;
            myAllLevelTxt[i + 1].text = ScreenInfo.DengJi + " " + GameVO.playerMates[i].level;

            if (GameVO.playerMates[i].gender == 0) {
                currentTargetTrans[i + 1] = myBoyTargetTrans[i + 1];
            } else {
                currentTargetTrans[i + 1] = myGirlTargetTrans[i + 1];
            }
        }
    }

    void Update() {
        // The anchor is raised 1.1 in local space only for the projection and then lowered again.
        // This puts the label above the anchor without moving the transform.
        currentTargetTrans[0].localPosition += new Vector3(0, 1.1f, 0);
        v = myCamera.WorldToScreenPoint(currentTargetTrans[0].position);
        currentTargetTrans[0].localPosition -= new Vector3(0, 1.1f, 0); ;
        // These lines turn screen pixels into UI units with the origin at the centre. On
        // 1920×1080, with a width of 1280 and a height of 720, pixel (960, 540) becomes (0, 0) and
        // (1920, 1080) becomes (640, 360).
        v.x = v.x / Screen.width;
        v.y = v.y / Screen.height;
        v.x *= realWidth;
        v.y *= myRoot.manualHeight;
        v.x -= realWidth * 0.5f;
        v.y -= myRoot.manualHeight * 0.5f;
        myAllRoleInfo[0].transform.localPosition = v;

        for (int i = 0; i < playerMateNum; i++) {
            currentTargetTrans[i + 1].localPosition += new Vector3(0, 1.1f, 0);
            v = myCamera.WorldToScreenPoint(currentTargetTrans[i + 1].position);
            currentTargetTrans[i + 1].localPosition -= new Vector3(0, 1.1f, 0); ;
            v.x = v.x / Screen.width;
            v.y = v.y / Screen.height;
            v.x *= realWidth;
            v.y *= myRoot.manualHeight;
            v.x -= realWidth * 0.5f;
            v.y -= myRoot.manualHeight * 0.5f;
            myAllRoleInfo[i + 1].transform.localPosition = v;
        }
    }
}
