/*
 * Shows the waiting-room line-up. Slot 0 is the local player and slots 1 onward follow
 * GameVO.playerMates in list order. Each slot shows a boy or girl animator by gender, plus name
 * and level labels. ResetData rebuilds the whole line-up from GameVO. It runs on enable outside
 * debug mode and after each successful server message: a player leaving, the player's own info
 * changing, or mates' info changing. Handlers are subscribed in OnEnable and removed in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaitingRoom : MonoBehaviour
{
    public Animator[] myAllBoyRole;
    public Animator[] myAllGirlRole;
    public UILabel[] myAllNameTxt;
    public UILabel[] myAllLevelTxt;
    public GameObject[] myRoleInfoTxt;

    private static WaitingRoom m_instance;
    public static WaitingRoom Instance
    {
        get { return m_instance; }
    }

    private void Awake()
    {
        m_instance = this;
    }

    public void ResetData()
    {
        SelectPanel.Instance.UpdateNum();

        // The loop length comes from myAllGirlRole, so the boy and info arrays must be at least as
        // long. With 4 slots, for example, at most 3 mates fit before i + 1 runs past the end.
        for (int i = 0, max = myAllGirlRole.Length; i < max; i++)
        {
            myAllBoyRole[i].gameObject.SetActive(false);
            myAllGirlRole[i].gameObject.SetActive(false);
            myRoleInfoTxt[i].gameObject.SetActive(false);
        }

        // Gender 0 shows the boy model and any other value shows the girl model.
        if (GameVO.playerInfo.gender == 0)
        {
            myAllBoyRole[0].gameObject.SetActive(true);
            myAllBoyRole[0].SetBool("isWaiting", true);
        }
        else
        {
            myAllGirlRole[0].gameObject.SetActive(true);
            myAllGirlRole[0].SetBool("isWaiting", true);
        }

        myAllNameTxt[0].text = GameVO.playerInfo.nickName;
        // The level label is ScreenInfo.DengJi, a space, then the level number, for example DengJi
        // followed by " 12".
        myAllLevelTxt[0].text = ScreenInfo.DengJi + " " + GameVO.playerInfo.level.ToString();
        myRoleInfoTxt[0].gameObject.SetActive(true);
        for (int i = 0, max = GameVO.playerMates.Count; i < max; i++)
        {
            if (GameVO.playerMates[i].gender == 0)
            {
                myAllBoyRole[i + 1].gameObject.SetActive(true);
                myAllBoyRole[i + 1].SetBool("isWaiting", true);
            }
            else
            {
                myAllGirlRole[i + 1].gameObject.SetActive(true);
                myAllGirlRole[i + 1].SetBool("isWaiting", true);
            }
            myAllNameTxt[i + 1].text = GameVO.playerMates[i].nickName;
            myAllLevelTxt[i + 1].text = ScreenInfo.DengJi + " " + GameVO.playerMates[i].level.ToString();
            myRoleInfoTxt[i + 1].gameObject.SetActive(true);
        }
    }

    private void OnEnable()
    {
        if (!GameVO.isDebug)
        {
            ResetData();
        }
        else
        {
            // Debug mode skips ResetData and only shows the girl model in slot 0, leaving the
            // labels as they were.
            myAllGirlRole[0].gameObject.SetActive(true);
        }

        DataCenter.SC_PlayerOutRoom += PlayerOutRoom;
        DataCenter.SC_PlayerInfoChanged += PlayerInfoChangedHandler;
        DataCenter.SC_PlayerMatesInfoChanged += PlayerMatesInfoChangedHandler;
    }

    private void OnDisable()
    {
        DataCenter.SC_PlayerOutRoom -= PlayerOutRoom;
        DataCenter.SC_PlayerInfoChanged -= PlayerInfoChangedHandler;
        DataCenter.SC_PlayerMatesInfoChanged -= PlayerMatesInfoChangedHandler;
    }

    private void PlayerOutRoom(DataClass.PlayerOutRoom data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
            return;

        // Removes the first mate with a matching id. If none matches, the list is unchanged but
        // the line-up is still redrawn.
        DataClass.UserInfo userInfo = GameVO.playerMates.Find(a => a.id == data.playerInfo.id);
        if (userInfo != null)
        {
            GameVO.playerMates.Remove(userInfo);
        }
        ResetData();
    }

    private void PlayerInfoChangedHandler(DataClass.PlayerInfoChanged data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
            return;

        // The whole playerInfo object is replaced with the one from the message.
        GameVO.playerInfo = data.userInfo;

        ResetData();
    }

    private void PlayerMatesInfoChangedHandler(DataClass.PlayerMatesInfoChanged data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
            return;

        // The message contents are not read here. The redraw uses GameVO.playerMates as it already
        // stands.
        ResetData();
    }
}
