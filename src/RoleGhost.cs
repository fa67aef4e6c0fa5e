/*
 * Draws an afterimage trail behind a skinned mesh. While ActionAnim runs, it bakes the current
 * pose into a free shadow mesh every 0.1 seconds, growing the pool when no slot is free. AlphaAnim
 * fades each baked shadow in and out over one second through a material float, then frees its
 * slot. allShadows and shadowActionsTip are parallel by index, and a bake time of 0 marks a slot
 * as free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoleGhost : MonoBehaviour {

	private const float TimeDistance = 0.1f;
	private const float ActionDisplayTime = 1;
	private const float AlphaPro = 2f;

	public SkinnedMeshRenderer source;
	public GameObject myShadowPre;
	public Transform myShadowParent;

	private List<MeshFilter> allShadows = new List<MeshFilter>();
	private List<float> shadowActionsTip = new List<float>();

	void Start(){
		for(int i = 0; i < 10; i++) {
			MeshFilter shadow = (Instantiate(myShadowPre) as GameObject).GetComponent<MeshFilter>();
			shadow.transform.parent = myShadowParent;
			shadow.transform.localPosition = Vector3.zero;
			shadow.transform.localEulerAngles = Vector3.zero;
			shadow.transform.localScale = new Vector3(1,1,1);
			allShadows.Add(shadow);
			shadowActionsTip.Add(0f);
		}
	}

	public void Play(){
		// Cancelling a pending StopAnim keeps it from stopping the newly started AlphaAnim one
		// second later.
		StopCoroutine("StopAnim");
		StopCoroutine("ActionAnim");
		StartCoroutine("ActionAnim");
		StopCoroutine("AlphaAnim");
		StartCoroutine("AlphaAnim");
	}

	public void Stop(){
		StartCoroutine("StopAnim");
	}

	/// <summary>
	/// Stops new bakes at once but keeps fading for ActionDisplayTime, so the last shadows fade out
	/// instead of freezing mid-fade.
	/// </summary>
	IEnumerator StopAnim(){
		StopCoroutine("ActionAnim");
		yield return new WaitForSeconds(ActionDisplayTime);		
		StopCoroutine("AlphaAnim");
	}

	IEnumerator ActionAnim(){
		float currentTime = Time.time;
		while(true) {
			if(Time.time - currentTime >= TimeDistance) {
				currentTime = Time.time;
				bool isHave = false;
				for(int i = 0, max = shadowActionsTip.Count; i < max; i++) {
					if(shadowActionsTip[i] <= 0) {
						isHave = true;
                        MeshFilter shadow = allShadows[i];
                        shadowActionsTip[i] = currentTime;
                        source.BakeMesh(shadow.mesh);
						break;
					}
				}
				if(isHave == false) {
					MeshFilter shadow = (Instantiate(myShadowPre) as GameObject).GetComponent<MeshFilter>();
					shadow.transform.parent = myShadowParent;
					shadow.transform.localPosition = Vector3.zero;
					shadow.transform.localEulerAngles = Vector3.zero;
					shadow.transform.localScale = new Vector3(1,1,1);
					allShadows.Add(shadow);
					shadowActionsTip.Add(currentTime);
                    source.BakeMesh(shadow.mesh);
                }
			}
			yield return null;
		}
	}

	IEnumerator AlphaAnim(){
		while(true) {
            for (int i = 0, max = shadowActionsTip.Count; i < max; i++) {
                if (shadowActionsTip[i] > 0) {
                    float dis = Time.time - shadowActionsTip[i];
                    float al;
                    // Alpha follows a triangle peaking at 1 halfway through. With dis 0.25 it is
                    // 0.5, with dis 0.75 it is 2 - 1.5 = 0.5, and past one second it goes
                    // negative, which frees the slot.
                    if (dis <= ActionDisplayTime * 0.5f) {
                        al = (AlphaPro * dis) / ActionDisplayTime;
                    } else {
                        al = AlphaPro - (AlphaPro * dis) / ActionDisplayTime;
                    }
                    if (al < 0) {
                        shadowActionsTip[i] = 0;
                    } else {
                        allShadows[i].renderer.material.SetFloat("_AllPower", al);
                    }
                }
            }
            yield return null;
		}

	}

}
