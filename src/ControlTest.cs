/*
 * Moves a cube in steps from gamepad buttons. Buttons 0–9 and 10–19 of joystick 1 give the same
 * ten moves: 0.1 units along x, along y or on a diagonal, or 1 unit along z.
 */
using UnityEngine;

public class ControlTest : MonoBehaviour {

	public Transform myCube;

	void Start () {
		// Enables multi-touch at Start, though nothing else in this script reads touches.
		Input.multiTouchEnabled = true;
	}

	void Update () {
		// GetKeyDown fires only on the frame of the press, so holding a button moves the cube
		// once. The else-if chain applies at most one move per frame, and the lowest-numbered
		// pressed button wins.
		if (Input.GetKeyDown (KeyCode.Joystick1Button0)) {
			myCube.localPosition += new Vector3 (0.1f, 0, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button1)) {
			myCube.localPosition += new Vector3 (-0.1f, 0, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button2)) {
			myCube.localPosition += new Vector3 (0, 0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button3)) {
			myCube.localPosition += new Vector3 (0, -0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button4)) {
			// Buttons 4–7 step diagonally: right-up, left-up, left-down, then right-down.
			myCube.localPosition += new Vector3 (0.1f, 0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button5)) {
			myCube.localPosition += new Vector3 (-0.1f, 0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button6)) {
			myCube.localPosition += new Vector3 (-0.1f, -0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button7)) {
			myCube.localPosition += new Vector3 (0.1f, -0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button8)) {
			// Buttons 8 and 9 move along z by a whole unit, ten times the x/y step.
			myCube.localPosition += new Vector3 (0, 0, 1);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button9)) {
			myCube.localPosition += new Vector3 (0, 0, -1);
		}

		else if (Input.GetKeyDown (KeyCode.Joystick1Button10)) {
			// From here, buttons 10–19 repeat the moves of buttons 0–9 in the same order.
			myCube.localPosition += new Vector3 (0.1f, 0, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button11)) {
			myCube.localPosition += new Vector3 (-0.1f, 0, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button12)) {
			myCube.localPosition += new Vector3 (0, 0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button13)) {
			myCube.localPosition += new Vector3 (0, -0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button14)) {
			myCube.localPosition += new Vector3 (0.1f, 0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button15)) {
			myCube.localPosition += new Vector3 (-0.1f, 0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button16)) {
			myCube.localPosition += new Vector3 (-0.1f, -0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button17)) {
			myCube.localPosition += new Vector3 (0.1f, -0.1f, 0);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button18)) {
			myCube.localPosition += new Vector3 (0, 0, 1);
		} else if (Input.GetKeyDown (KeyCode.Joystick1Button19)) {
			myCube.localPosition += new Vector3 (0, 0, -1);
		}
	}
}
