/*
 * Switches scenes by hiding the main UI and storing the target name in sceneName. Hall, waiting
 * room and dance stage all load the Loading scene, while login loads its own scene directly.
 */
using UnityEngine;

public class SceneController : MonoBehaviour {
	public static string sceneName;

    public static void Change(Type type )
    {
        MainUI.instance.Hide();
        switch (type)
        {
            case Type.danceStage:
                sceneName = "DanceStage";
                Application.LoadLevel("Loading");
                break;

            case Type.hall:
                sceneName = "Hall";

		// Going to the hall also clears GameVO's room-entry flag.
		GameVO.m_isEnterRoom = false;
                Application.LoadLevel("Loading");
                break;

            case Type.waittingRoom:
                sceneName = "WaitingRoom";
                Application.LoadLevel("Loading");
                break;

            case Type.login:
                sceneName = "Login";
                Application.LoadLevel("Login");
                break;


            default:
                break;
        }
    }

    public enum Type
    {
        hall,
        waittingRoom,
        danceStage,
        login
    }
}
