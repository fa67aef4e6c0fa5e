/*
 * Resets the local position and rotation every frame to the values captured at Start, holding the
 * object still.
 */
using UnityEngine;

public class MyTestAnimation : MonoBehaviour {

	private Vector3 m_originPos;
	private Quaternion m_originRot;
	
	void Start () {
		m_originPos = transform.localPosition;
		m_originRot = transform.localRotation;
	}
	
	void Update () {
		transform.localPosition = m_originPos;
		transform.localRotation = m_originRot;
	}
}
