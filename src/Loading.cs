using UnityEngine;

/// <summary>
/// Loading场景的脚本：打开SceneController.Change指定的场景，大厅和准备界面同时显示MainUI对应的界面组
/// </summary>
public class Loading : MonoBehaviour
{
    void Start()
    {
        switch (SceneController.sceneName)
        {
            case "Hall":
                MainUI.instance.Show(MainUI.UIType.Hall);
                break;
            case "WaitingRoom":
                MainUI.instance.Show(MainUI.UIType.WaitingRoom);
                break;
        }
        Application.LoadLevel(SceneController.sceneName);
    }
}
