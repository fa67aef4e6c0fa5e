/*
 * Routes direction-key focus between the hall's music player, main panel and function panel. Each
 * of them raises DirectionBeyond with a key type and a DanceButton. The handlers here map that key
 * to a button on another part and pass it to that part's SetButton. Handlers attach in OnEnable
 * and detach in OnDisable, so Show and Hide switch the routing on and off along with the
 * GameObject.
 */
using UnityEngine;
using DataClass;

/// <summary>
/// 大厅界面组
/// </summary>
public class HallUI : MonoBehaviour
{
    /// <summary>
    /// 主面板
    /// </summary>
    public MajorPanel myMajorPanel;

    /// <summary>
    /// 功能性面板
    /// </summary>
    public FunctionPanel_Hall myFunctionPanel_Hall;

    /// <summary>
    /// 显示大厅界面
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }
    
    /// <summary>
    /// 隐藏大厅界面
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // MusicPlayer.instance must already exist when this object is enabled.
        MusicPlayer.instance.DirectionBeyond += MusicPlayerKeyBeyond;
        myMajorPanel.DirectionBeyond += MajorPanelDirectionBeyond;
        myFunctionPanel_Hall.DirectionBeyond += FunctionPanelDirectionBeyond;
    }

    private void OnDisable()
    {
        // Detaching stops the MusicPlayer singleton from holding this hidden hall and keeps
        // handlers from doubling on the next enable.
        MusicPlayer.instance.DirectionBeyond -= MusicPlayerKeyBeyond;
        myMajorPanel.DirectionBeyond -= MajorPanelDirectionBeyond;
        myFunctionPanel_Hall.DirectionBeyond -= FunctionPanelDirectionBeyond;
    }

    private void MusicPlayerKeyBeyond(Interactive.KeyType type, DanceButton fromButton)
    {
        if (type == Interactive.KeyType.Right)
        {
            myFunctionPanel_Hall.SetButton(myFunctionPanel_Hall.myRankBtn);
        }
        else if (type == Interactive.KeyType.Down)
        {
            myMajorPanel.SetButton(myMajorPanel.myStageListBtn);
        }
    }

    /// <summary>
    /// Only Right is handled here; other keys from the main panel do nothing.
    /// </summary>
    private void MajorPanelDirectionBeyond(Interactive.KeyType keyType, DanceButton button)
    {
        if (keyType == Interactive.KeyType.Right)
        {
            myFunctionPanel_Hall.SetButton(myFunctionPanel_Hall.myInfoBtn);
        }
    }

    private void FunctionPanelDirectionBeyond(Interactive.KeyType keyType, DanceButton button)
    {
        if (keyType == Interactive.KeyType.Down)
        {
            myMajorPanel.SetButton(myMajorPanel.myStageListBtn);
        }
        else if (keyType == Interactive.KeyType.Left)
        {
            MusicPlayer.instance.SetButton(MusicPlayer.instance.myMuteBtn);
        }
    }
}
