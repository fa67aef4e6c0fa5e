/*
 * Moves the game camera. Start plays the intro clip and resets the camera pose after four seconds.
 * After GameBegin copies the climax list, CameraTick (called with elapsed seconds) starts a climax
 * once its begin time has passed. During a climax, LateUpdate keeps playing random climax clips;
 * otherwise it moves the parent to follow the target point. When the climax duration ends, the
 * effects are hidden and the camera returns to its default pose.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainCamera : MonoBehaviour {

    public Transform myTargetPoint;
    public Transform myCameraParent;

    private const string AnimDefaultName = "cameraAnim";
    private const string AnimBeginName = "cameraBeginAnim";
    private const int CameraClimaxAnimNum = 12;
    private const int BeginAnimWaitTime = 4;

    private Vector3 CameraDefaultP = new Vector3(-9, 1.2f, 0);
    private Vector3 CameraDefaultR = new Vector3(4, 90, 0);

    private List<ClimaxData> allClimaxDatas;
    private bool isClimaxBegin = false;
    private bool isMusicBegin = false;

    void Start() {
        PlayBeginAnim();
    }

    void LateUpdate() {
        Vector3 otherCameraV = camera.WorldToScreenPoint(myTargetPoint.position);
        otherCameraV = new Vector3(otherCameraV.x / Screen.width, otherCameraV.y / Screen.height, 1);

        // Whenever a clip ends during a climax, one of cameraAnim1 to cameraAnim12 is picked; the
        // integer Random.Range excludes its upper bound, hence the +1.
        if (isClimaxBegin && !animation.isPlaying) {
            myCameraParent.localPosition = Vector3.zero;
            animation.Play(AnimDefaultName + Random.Range(1, CameraClimaxAnimNum + 1));
        } else if (isMusicBegin && !isClimaxBegin && !animation.isPlaying) {
            // The parent takes the target's z and x swapped, with z negated. For example, a target
            // at (2, 0, 3) puts the parent at (-3, 0, 2).
            myCameraParent.localPosition = new Vector3(-myTargetPoint.localPosition.z, 0, myTargetPoint.localPosition.x);
        }
    }

    private void PlayBeginAnim() {
        animation.Play(AnimBeginName);
        StartCoroutine("BeginReset");
    }

    private IEnumerator BeginReset() {
        yield return new WaitForSeconds(BeginAnimWaitTime);
        EffectsController.instance.ResetAlpha();
        Reset();
    }

    public void GameBegin(List<ClimaxData> datas) {
        isMusicBegin = true;
        allClimaxDatas = new List<ClimaxData>();
        for (int i = 0, icount = datas.Count; i < icount; i++) {
            allClimaxDatas.Add(datas[i]);
        }
    }

    public void CameraTick(float passedTime) {
        ClimaxData temp;
        for (int i = 0, max = allClimaxDatas.Count; i < max; i++) {
            temp = allClimaxDatas[i];
            // Begin times are in milliseconds and passedTime is in seconds, so a begin time of
            // 1500 fires once passedTime reaches 1.5.
            if (passedTime >= temp.beginTime * 0.001f) {

                EffectsController.instance.Show(temp.type == 1);

                // Removing the entry and breaking out at once means each climax fires once, at
                // most one starts per tick, and the loop never reads a shifted list.
                allClimaxDatas.RemoveAt(i);

                // Starting a new climax drops the previous timer, so only the latest duration ends
                // the climax.
                StopCoroutine("CameraAnimTimer");
                StartCoroutine("CameraAnimTimer", temp.duration * 0.001f);
                break;
            }
        }
    }

    private IEnumerator CameraAnimTimer(float duration) {
        isClimaxBegin = true;
        float beginTime = Time.time;
        while (true) {
            if (Time.time - beginTime >= duration) {
                isClimaxBegin = false;

                EffectsController.instance.Hide();

                animation.Stop();
                Reset();
                break;
            }
            yield return null;
        }
    }

    private void Reset() {
        myCameraParent.localPosition = Vector3.zero;
        transform.localPosition = CameraDefaultP;
        transform.localEulerAngles = CameraDefaultR;
    }
}
