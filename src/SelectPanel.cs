/*
 * Runs a room's song-selection screen. It has a scrolling song list, a detail item for the
 * highlighted song, mode buttons (four-key, five-key, hard) shown according to each song's flags,
 * and big and small stage buttons. Awake builds the song rows once per first room entry, as two
 * stacked grid copies that swap roles so scrolling can wrap. OnEnable subscribes to DataCenter
 * responses and to button clicks, then OnDisable removes them. Clicks update the shared
 * GameVO.roomDetail and send server requests unless GameVO.isDebug is set. Choosing a mode starts
 * a chain: load the song letter, parse it, load the song, then report SongComplete.
 */
using DataClass;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Works as a singleton through Instance, which Awake points at the most recently awakened panel.
/// </summary>
public class SelectPanel : DanceButtonPanel {

    /// <summary>
    /// Set in Awake and not cleared when the panel is disabled.
    /// </summary>
    private static SelectPanel m_instance;

    public static SelectPanel Instance {
        get { return m_instance; }
    }

    /// <summary>
    /// Public start button that the GetReady and CreateGame responses put into the hover state;
    /// OnDisable also detaches the click handler from it.
    /// </summary>
    public DanceButton myStartBtn;

    [SerializeField]
    private UILabel m_selectSongName;

    [SerializeField]
    private DanceButton m_selectBtn;

    [SerializeField]
    private DanceButton m_fourKeyBtn;

    [SerializeField]
    private DanceButton m_fiveKeyBtn;

    [SerializeField]
    private DanceButton m_hardKeyBtn;

    [SerializeField]
    private DanceButton m_bigStageBtn;

    [SerializeField]
    private DanceButton m_smallStageBtn;

    [SerializeField]
    private DanceButton m_startBtn;

    [SerializeField]
    private DanceButton m_randomBtn;

    [SerializeField]
    private Transform m_songItem;

    [SerializeField]
    private Transform m_grid;

    [SerializeField]
    private Transform m_container;
    /// <summary>
    /// Taken by ChangePosUp/ChangePosDown when a scroll starts and released by MoveUp/MoveDown when
    /// it ends; select and random clicks are ignored while it is held.
    /// </summary>
    private bool m_clickLock;

    /// <summary>
    /// Raised and lowered inside the same call of the start-button branch, so it only spans that
    /// one call.
    /// </summary>
    private bool m_startClickLock = false;

    private void Awake() {
        m_instance = this;
        // With 7, CreateSongItems uses point = 3. For 20 songs, row 3 is tagged changeDown and row
        // 16 changeUp.
        CreateSongItems(7);
    }

    /// <summary>
    /// Counts the other room members plus the local player against a fixed 5; for example, 2 mates
    /// gives "3/5".
    /// </summary>
    public void UpdateNum() {
        m_num.text = (GameVO.playerMates.Count+1).ToString()+"/5";       
    }
    bool m_isfirstEnterRoom = true;
    private void OnEnable() {
        // Awake runs before the first OnEnable, so m_currentGrid and m_idx already hold values
        // when Init reads them.
        Init();
        DataCenter.SC_ChangeSong += ChangeSongHandler;
        DataCenter.SC_SongComplete += SongComplete;
        DataCenter.SC_RoomDetailChanged += RoomDetailChanged;
        DataCenter.SC_CreateGame += CreateGame;
        DataCenter.SC_EnterStage += EnterStage;
        DataCenter.SC_GetReady += GetReadyHandler;
        DataCenter.SC_ChangeStage += ChangeStage;

        m_selectBtn.onClick += DanceBtnClickHandler;
        m_startBtn.onClick += DanceBtnClickHandler;
        m_randomBtn.onClick += DanceBtnClickHandler;
        m_fiveKeyBtn.onClick += DanceBtnClickHandler;
        m_fourKeyBtn.onClick += DanceBtnClickHandler;
        m_hardKeyBtn.onClick += DanceBtnClickHandler;
        m_bigStageBtn.onClick += DanceBtnClickHandler;
        m_smallStageBtn.onClick += DanceBtnClickHandler;

        // Setting the delegate to null drops handlers any other object had attached, so afterwards
        // this panel is the only BoardKeyDown listener.
        if (Interactive.instance.BoardKeyDown != null) {
            Interactive.instance.BoardKeyDown = null;
        }
        Interactive.instance.BoardKeyDown += BoardKeyDown;

    }

    /// <summary>
    /// Clears the selection flags and hides the progress bar so the next OnEnable starts with no
    /// song chosen. Each subscription made in OnEnable is removed here, so repeated enable/disable
    /// cycles do not stack handlers.
    /// </summary>
    private void OnDisable() {
        GameVO.m_isClickSong = false;
        m_isSelectSong = false;
        StopShowProcessSlider();
        DataCenter.SC_SongComplete -= SongComplete;
        DataCenter.SC_RoomDetailChanged -= RoomDetailChanged;
        DataCenter.SC_CreateGame -= CreateGame;
        DataCenter.SC_EnterStage -= EnterStage;
        DataCenter.SC_GetReady -= GetReadyHandler;
        DataCenter.SC_ChangeStage -= ChangeStage;
        DataCenter.SC_ChangeSong -= ChangeSongHandler;

        m_selectBtn.onClick -= DanceBtnClickHandler;
        m_startBtn.onClick -= DanceBtnClickHandler;
        m_randomBtn.onClick -= DanceBtnClickHandler;
        m_fiveKeyBtn.onClick -= DanceBtnClickHandler;
        m_fourKeyBtn.onClick -= DanceBtnClickHandler;
        m_bigStageBtn.onClick -= DanceBtnClickHandler;
        m_smallStageBtn.onClick -= DanceBtnClickHandler;
        m_hardKeyBtn.onClick -= DanceBtnClickHandler;
        myStartBtn.onClick -= DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;



        // Child 0 of the highlighted row is hidden while it is highlighted, so it is shown again
        // before leaving.
        m_currentSelectItem.GetChild(0).gameObject.SetActive(true);
        currentButton = null;
        // The string form matches the string-based StartCoroutine in StartShowProcessSlider; a
        // string stop only reaches coroutines started by name.
        StopCoroutine("ShowProcessSlider");
    }

    /// <summary>
    /// Repeats the reset at the end of CreateSongItems. m_grid becomes the current grid again,
    /// which undoes any grid swap made by scrolling, and the first row is highlighted with m_idx =
    /// 1.
    /// </summary>
    public void InitPos() {
        m_container.localPosition = UnityEngine.Vector3.zero;
        m_currentGrid = m_grid.GetComponent<UIGridContorl>();
        // Relies on the grid copy made in CreateSongItems sitting at sibling index 1 under the
        // same parent.
        m_noselectGrid = m_grid.parent.GetChild(1).GetComponent<UIGridContorl>();
        m_currentGrid.transform.localPosition = m_grid1OriginPos;
        m_noselectGrid.transform.localPosition = m_grid2OriginPos;
        m_currentSelectItem = m_currentGrid.transform.GetChild(0);
        m_idx = 1;
    }



    /// <summary>
    /// Chooses the host or non-host view by comparing the local player id with the room owner's id.
    /// A non-host whose room already has a non-zero difficulty starts the letter-then-song load for
    /// that song at once. Both paths then re-highlight the row stored in m_idx and hide the mode
    /// buttons and stage icons until a song is selected again. The debug path always shows the host
    /// view and clears the three debug load flags.
    /// </summary>
    private void Init() {
        GameVO.m_isClickSong = false;
        UpdateNum();
        if (!GameVO.isDebug) {
            m_isHost = GameVO.playerInfo.id == GameVO.roomDetail.userID;
            if (m_isHost) {
                m_hoster.gameObject.SetActive(true);
                m_notHoster.gameObject.SetActive(false);
            } else {
                m_hoster.gameObject.SetActive(false);
                m_notHoster.gameObject.SetActive(true);
                UINotHosterPanel.Instance.ResetData();
                if (GameVO.roomDetail.difficulty != 0) {
                    LoadManager.instance.LoadSongLetter(GameVO.roomDetail.songID, GameVO.roomDetail.difficulty, SongLetterLoadCompleteHandler);
                }
            }

            currentButton = m_selectBtn;
            // A negative m_idx counts from the bottom of the grid. With 20 songs, m_idx = -1 maps
            // to child 19, shown as number 20. A positive m_idx = 3 maps to child 2, shown as
            // number 3.
            if (m_idx < 0) {
                m_currentSelectItem = m_currentGrid.transform.GetChild(GameVO.songConfigInfo.Count + m_idx);
                m_selectItem.SetData(GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx], GameVO.songConfigInfo.Count + m_idx + 1);
                m_currentSelectItem.GetChild(0).gameObject.SetActive(false);
                m_currentSongInfo = GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx];
            } else {
                m_currentSelectItem = m_currentGrid.transform.GetChild(m_idx - 1);
                m_selectItem.SetData(GameVO.songConfigInfo[m_idx - 1], m_idx);
                m_currentSelectItem.GetChild(0).gameObject.SetActive(false);
                m_currentSongInfo = GameVO.songConfigInfo[m_idx - 1];
            }
            m_isSelectMode = false;
            m_isSelectStage = false;
            m_fourKeyBtn.gameObject.SetActive(false);
            m_fiveKeyBtn.gameObject.SetActive(false);
            m_hardKeyBtn.gameObject.SetActive(false);

            m_smallStageBtn.HideSelectIcon();
            m_bigStageBtn.HideSelectIcon();
        } else {
            GameVO.m_songAllDebugFinish = false;
            GameVO.m_songDebugFinish = false;
            GameVO.m_songLetterDebugFinish = false;
            currentButton = m_selectBtn;
            m_hoster.gameObject.SetActive(true);
            m_notHoster.gameObject.SetActive(false);

            m_selectItem.SetData(GameVO.songConfigInfo[0], 1);
            if(m_idx < 0) {
                m_currentSelectItem = m_currentGrid.transform.GetChild(GameVO.songConfigInfo.Count + m_idx);
                m_selectItem.SetData(GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx], GameVO.songConfigInfo.Count + m_idx + 1);
                m_currentSelectItem.GetChild(0).gameObject.SetActive(false);
                m_currentSongInfo = GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx];
            } else {
                m_currentSelectItem = m_currentGrid.transform.GetChild(m_idx - 1);
                m_selectItem.SetData(GameVO.songConfigInfo[m_idx - 1], m_idx);
                m_currentSelectItem.GetChild(0).gameObject.SetActive(false);
                m_currentSongInfo = GameVO.songConfigInfo[m_idx - 1];
            }
            m_isSelectMode = false;
            m_isSelectStage = false;
            m_fourKeyBtn.gameObject.SetActive(false);
            m_fiveKeyBtn.gameObject.SetActive(false);
            m_hardKeyBtn.gameObject.SetActive(false);

            m_smallStageBtn.HideSelectIcon();
            m_bigStageBtn.HideSelectIcon();
            return;
        }
    }

    /// <summary>
    /// Every server response handler here first shows its status through TipCanvas. A negative
    /// status is a failure and ends handling. On success, isGetReady flips, so two successful
    /// responses return it to its old value.
    /// </summary>
    private void GetReadyHandler(GetReady data) {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) {
            return;
        }
        isGetReady = !isGetReady;
        myStartBtn.Hover(true);
    }

    private void ChangeStage(ChangeStage data) {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) {
            return;
        }
    }

    /// <summary>
    /// Adopts the server's room state and recomputes host status. A non-host gets m_isClickSong
    /// set, which stays true until SongComplete or a matching ShowProcessSlider clears it. Then it
    /// previews the room's song and refreshes the host/non-host views.
    /// </summary>
    private  void RoomDetailChanged(RoomDetailChanged data) {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) {
            return;
        }
        GameVO.roomDetail = data.roomDetail;
        m_isHost = data.roomDetail.userID == GameVO.playerInfo.id;
        if (!m_isHost) {
            GameVO.m_isClickSong = true;
        }
        MusicPlayer.instance.Play(GameVO.roomDetail.songID);
        ResetData();
    }

    /// <summary>
    /// Closes the load chain that SongLoadCompleteHandler's Send_SongComplete starts: it hides the
    /// progress bar and clears m_isClickSong.
    /// </summary>
    private void SongComplete(SongComplete data) {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) {
            return;
        }
        StopShowProcessSlider();
        GameVO.m_isClickSong = false;
    }

    private void CreateGame(CreateGame data) {
        // Runs before the status check, so the hover is set even on a failed response.
        myStartBtn.Hover(true);//防止发送组队信息时，点击另一按钮上移导致显示不正确
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) {
            return;
        }
    }

    /// <summary>
    /// Only a successful response leaves the room. Music is told not to resume and sound is stopped
    /// before the scene changes to the dance stage.
    /// </summary>
    private void EnterStage(EnterStage data) {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) {
            return;
        }
        MusicPlayer.instance.SetNeedPlay(false);
        Sound.instance.Stop();
        SceneController.Change(SceneController.Type.danceStage);
    }



    protected override void BoardKeyDown(Interactive.KeyType keyType) {
       base.BoardKeyDown(keyType);
    }

    /// <summary>
    /// Finds the clicked button by comparing its GameObject with each button's gameObject; each
    /// button has exactly one branch.
    /// </summary>
    protected override void DanceBtnClickHandler(GameObject button) {
        if (button == m_selectBtn.gameObject) {
            // m_currentSongInfo is only updated after the scroll animation finishes. During a
            // scroll it still names the previous row, so selecting is blocked until m_clickLock is
            // released.
            if (!m_clickLock) {

                if (!GameVO.isDebug) {
                    // The host commits the highlighted song to roomDetail, clears old mode and
                    // stage choices, previews the song, sends ChangeSong, and then shows only the
                    // mode buttons the song supports. A non-host just previews the song and shows
                    // its name, leaving roomDetail untouched.
                    if (m_isHost) {
                        GameVO.m_isClickSong = true;
                        GameVO.roomDetail.songID = m_currentSongInfo.id;
                        GameVO.roomDetail.songName = m_currentSongInfo.name;
                        m_selectSongName.text = GameVO.roomDetail.songName;
                        ResetExtenPanel();
                        MusicPlayer.instance.Play(GameVO.roomDetail.songID);
                        GameVO.m_currentSongInfo = m_currentSongInfo;
                        if (!GameVO.isDebug) {
                            DataCenter.Send_ChangeSong(GameVO.m_currentSongInfo.id);
                        }
                        if (m_currentSongInfo.key4) {
                            m_fourKeyBtn.gameObject.SetActive(true);
                        }
                        if (m_currentSongInfo.key5) {
                            m_fiveKeyBtn.gameObject.SetActive(true);
                        }
                        if (m_currentSongInfo.difficult) {
                            m_hardKeyBtn.gameObject.SetActive(true);
                        }
                    } else {
                        m_selectSongName.text = m_currentSongInfo.name;
                        MusicPlayer.instance.Play(m_currentSongInfo.id);
                    }
                } else {
                    GameVO.m_isClickSong = true;
                    m_selectSongName.text = m_currentSongInfo.name;
                    ResetExtenPanel();
                    MusicPlayer.instance.Play(m_currentSongInfo.id);
                    GameVO.m_currentSongInfo = m_currentSongInfo;
                    if (!GameVO.isDebug) {
                        DataCenter.Send_ChangeSong(GameVO.m_currentSongInfo.id);
                    }
                    if (m_currentSongInfo.key4) {
                        m_fourKeyBtn.gameObject.SetActive(true);
                    }
                    if (m_currentSongInfo.key5) {
                        m_fiveKeyBtn.gameObject.SetActive(true);
                    }
                    if (m_currentSongInfo.difficult) {
                        m_hardKeyBtn.gameObject.SetActive(true);
                    }
                    if (GameVO.roomDetail == null) {
                        GameVO.roomDetail = new RoomDetail();
                    }
                    GameVO.roomDetail.songName = m_currentSongInfo.name;
                    GameVO.roomDetail.songID = m_currentSongInfo.id;
                    SetBtns();
                    m_isSelectSong = true;
                }

                // Makes the big stage the default after every unlocked select, for non-hosts as
                // well, matching the stage 1 that ChangeSongHandler sends for a host.
                m_smallStageBtn.HideSelectIcon();
                m_bigStageBtn.ShowSelectIcon();
                GameVO.roomDetail.stageIndex = 1;
                m_isSelectStage = true;
            }
            // Runs even while m_clickLock is held, so a host's navigation chain and selected flag
            // are refreshed on every select click.
            if (m_isHost) {
                SetBtns();
                m_isSelectSong = true;
            }
            // Stores m_idx with its sign, so it follows the same top/bottom counting convention.
            GameVO.m_songIndex = m_idx;
        } else if (button == m_fourKeyBtn.gameObject) {
            // Four-key maps to difficulty 1, five-key to 2 and hard to 3. Online, the choice is
            // sent to the server and the song letter is loaded, whose handler then loads the song.
            // Debug mode loads the letter straight from the song's matching songLetter URL field.
            if (!GameVO.isDebug) {
                DataCenter.Send_ChangeModeOrSong(GameVO.m_currentSongInfo.id, 1);
                GameVO.roomDetail.difficulty = 1;
                LoadManager.instance.LoadSongLetter(GameVO.m_currentSongInfo.id, 1, SongLetterLoadCompleteHandler);
            } else {
                StartCoroutine(LoadManager.instance.DebugLoadSongLetter(GameVO.m_currentSongInfo.songLetter1URL));
                GameVO.roomDetail.difficulty = 1;
            }
            // The three mode buttons act as a radio group: the other two icons are hidden before
            // this one is shown.
            m_fiveKeyBtn.HideSelectIcon();
            m_hardKeyBtn.HideSelectIcon();
            m_fourKeyBtn.ShowSelectIcon();
            m_isSelectMode = true;
        } else if (button == m_fiveKeyBtn.gameObject) {
            if (!GameVO.isDebug) {
                DataCenter.Send_ChangeModeOrSong(GameVO.m_currentSongInfo.id, 2);
                GameVO.roomDetail.difficulty = 2;
                LoadManager.instance.LoadSongLetter(GameVO.m_currentSongInfo.id, 2, SongLetterLoadCompleteHandler);
            } else {
                StartCoroutine(LoadManager.instance.DebugLoadSongLetter(GameVO.m_currentSongInfo.songLetter2URL));
                GameVO.roomDetail.difficulty = 2;
            }
            m_fourKeyBtn.HideSelectIcon();
            m_hardKeyBtn.HideSelectIcon();
            m_fiveKeyBtn.ShowSelectIcon();
            m_isSelectMode = true;
        } else if (button == m_hardKeyBtn.gameObject) {
            if (!GameVO.isDebug) {
                DataCenter.Send_ChangeModeOrSong(GameVO.m_currentSongInfo.id, 3);
                GameVO.roomDetail.difficulty = 3;
                LoadManager.instance.LoadSongLetter(GameVO.m_currentSongInfo.id, 3, SongLetterLoadCompleteHandler);
            } else {
                StartCoroutine(LoadManager.instance.DebugLoadSongLetter(GameVO.m_currentSongInfo.songLetter3URL));
                GameVO.roomDetail.difficulty = 3;
            }
            m_fourKeyBtn.HideSelectIcon();
            m_fiveKeyBtn.HideSelectIcon();
            m_hardKeyBtn.ShowSelectIcon();
            m_isSelectMode = true;
        } else if (button == m_bigStageBtn.gameObject) {
            m_smallStageBtn.HideSelectIcon();
            m_bigStageBtn.ShowSelectIcon();
            m_isSelectStage = true;
            if (!GameVO.isDebug) {
                DataCenter.Send_ChangeStage(1);
            }
            if (GameVO.roomDetail == null) {
                GameVO.roomDetail = new RoomDetail();
            }
            GameVO.roomDetail.stageIndex = 1;
        } else if (button == m_smallStageBtn.gameObject) {
            m_bigStageBtn.HideSelectIcon();
            m_smallStageBtn.ShowSelectIcon();
            m_isSelectStage = true;
            if (!GameVO.isDebug) {
                DataCenter.Send_ChangeStage(2);
            }
            if (GameVO.roomDetail == null) {
                GameVO.roomDetail = new RoomDetail();
            }
            GameVO.roomDetail.stageIndex = 2;
        } else if (button == m_startBtn.gameObject) {
            // Checks song, then mode, then stage, and the first missing one picks the tip code
            // shown. Debug mode enters the stage directly once both debug load flags are set.
            // Online mode only sends CreateGame; the scene change waits for the EnterStage
            // response.
            if (!m_startClickLock) {
                m_startClickLock = true;
                if (m_isSelectSong) {
                    if (m_isSelectMode) {
                        if (m_isSelectStage) {
                            if (GameVO.isDebug) {
                                if (GameVO.m_isDebugSongDone&&GameVO.m_songAllDebugFinish) {
                                    SceneController.Change(SceneController.Type.danceStage);
                                    Sound.instance.Stop();
                                } else {
                                    TipCanvas.instance.Show(-2002);
                                }
                            }else {
                                DataCenter.Send_CreateGame();
                            }
                        }
                        else {
                            TipCanvas.instance.Show(-4002);
                        }
                    }
                    else {
                        TipCanvas.instance.Show(-4003);
                    }

                }
                else {
                    TipCanvas.instance.Show(-4004);
                }
            }
            // Lowered on every path, including when the click was ignored.
            m_startClickLock = false;
        } else if (button == m_randomBtn.gameObject && !m_clickLock) {
            // Like the select button, ignored while a scroll runs.
            // Both completion flags are cleared before a new random song is chosen, so the old
            // download's state does not count for the new one.
            GameVO.m_songComplete = false;
            GameVO.m_songLetterComplete = false;
            GameVO.m_isClickSong = true;
            // RandomSong jumps without an animation, so it does not take m_clickLock.
            RandomSong();

        }
    }

    /// <summary>
    /// Builds a label from ScreenInfo strings: one piece for type2 (1 to 5), an optional piece for
    /// type1 (2 or 3; 1 adds nothing), then GeQu and SuiJi. Values outside those cases add nothing
    /// from that switch. For example, type2 = 3 and type1 = 2 gives OuMei + TuiJian + GeQu + SuiJi.
    /// </summary>
    private string PickRandomSongName(int type1, int type2) {
        StringBuilder sb = new StringBuilder();
        switch (type2) {
            case 1:
                sb.Append(ScreenInfo.QuanBu);
                break;
            case 2:
                sb.Append(ScreenInfo.HuaYu);
                break;
            case 3:
                sb.Append(ScreenInfo.OuMei);
                break;
            case 4:
                sb.Append(ScreenInfo.RiHan);
                break;
            case 5:
                sb.Append(ScreenInfo.QiTa);
                break;
            default:
                break;
        }
        switch (type1) {
            case 1: break;
            case 2:
                sb.Append(ScreenInfo.TuiJian);
                break;
            case 3:
                sb.Append(ScreenInfo.ShouCang);
                break;
            default:
                break;
        }
        sb.Append(ScreenInfo.GeQu);
        sb.Append(ScreenInfo.SuiJi);
        return sb.ToString();
    }



    /// <summary>
    /// Online, shows exactly one of the host and non-host roots and resets the non-host panel when
    /// it is shown. In debug mode the views are left as they are.
    /// </summary>
    private void ResetData() {
        if (!GameVO.isDebug) {
            if (m_isHost) {
                m_hoster.gameObject.SetActive(true);
                m_notHoster.gameObject.SetActive(false);
            } else {
                m_hoster.gameObject.SetActive(false);
                m_notHoster.gameObject.SetActive(true);
                UINotHosterPanel.Instance.ResetData();
            }
        }
        SongConfigInfo info = GameVO.songConfigInfo.Find(a => {
            return a.id == GameVO.roomDetail.songID;
        });

    }

    /// <summary>
    /// Online only. Writes isHost, which is a separate field from the m_isHost that Init and
    /// RoomDetailChanged use, and resets isGetReady, difficulty and observeNum to fixed starting
    /// values.
    /// </summary>
    public void Reset() {
        if (!GameVO.isDebug) {
            isGetReady = true;
            isHost = GameVO.roomDetail.userID == GameVO.playerInfo.id;
            difficulty = 1;
            observeNum = 8;
            ResetData();
        }
    }

    /// <summary>
    /// Last link of the load chain; tells the server the song is loaded and does not read either
    /// argument.
    /// </summary>
    private void SongLoadCompleteHandler(bool isComplete, string songID) {
        DataCenter.Send_SongComplete();
    }

    /// <summary>
    /// Middle link of the load chain: parses the letter into GameVO.songData, then loads the audio
    /// for roomDetail.songID rather than the songID argument.
    /// </summary>
    public void SongLetterLoadCompleteHandler(string songID,int level,string letter) {
        GameVO.songData = DataParse.Parse(letter);
        LoadManager.instance.LoadSong(GameVO.roomDetail.songID, SongLoadCompleteHandler);
    }

    /// <summary>
    /// A positive value is the 1-based row from the top of m_currentGrid, and a negative value
    /// counts from its bottom (-1 is the last row). The scroll code replaces 0 whenever it appears.
    /// </summary>
    private int m_idx;

    /// <summary>
    /// The grid whose rows are highlighted; ChangSelectGrid swaps it with m_noselectGrid when
    /// scrolling wraps.
    /// </summary>
    private UIGridContorl m_currentGrid;

    private UIGridContorl m_noselectGrid;

    [SerializeField]
    private UISelectSongItem m_selectItem;

    /// <summary>
    /// Row of the highlighted song; its child 0 is hidden while it holds the highlight.
    /// </summary>
    private Transform m_currentSelectItem;

    private SongConfigInfo m_currentSongInfo;

    /// <summary>
    /// These three flags are the start button's preconditions; Init and OnDisable reset them.
    /// </summary>
    public bool m_isSelectMode = false;

    public bool m_isSelectStage = false;

    public bool m_isSelectSong = false;

    private UIGrid m_uiGrid;
    public UILabel m_num;

    /// <summary>
    /// Written by Reset; isGetReady also flips on each successful GetReady response.
    /// </summary>
    private int difficulty;
    private int observeNum;
    private bool isHost;
    private bool isGetReady;

    private bool m_isHost;

    /// <summary>
    /// Roots of the host and non-host views; the code keeps exactly one of them active.
    /// </summary>
    [SerializeField]
    private Transform m_hoster, m_notHoster;

    /// <summary>
    /// Grid positions saved when the rows are built, so later resets can undo scroll offsets.
    /// </summary>
    private Vector3 m_grid1OriginPos;
    private Vector3 m_grid2OriginPos;

    /// <summary>
    /// On the first room entry only, tracked by a GameVO flag, it creates one row per song under
    /// m_grid and tags the two wrap rows. It adds a vertical UIGrid with 80-unit rows and clones
    /// the whole grid, rows included, as the second grid. The clone sits 80 × Count above, so the
    /// copies stack end to end; 20 songs put it at y = 1600. Every call then resets positions and
    /// highlights the first row.
    /// </summary>
    private void CreateSongItems(int _showNum) {
        //初始化歌曲项
        m_grid1OriginPos = m_grid.localPosition;
        if (GameVO.m_isFirstEnterRoom) {
            int point = _showNum / 2;
            for (int i = 0; i < GameVO.songConfigInfo.Count; i++) {
                //创建歌曲项
                Transform trans = Instantiate(m_songItem) as Transform;
                trans.SetParent(m_grid);
                trans.localPosition = Vector3.zero;
                trans.localScale = Vector3.one;

                //写入lab
                trans.GetComponent<UISongItem>().SetData(GameVO.songConfigInfo[i], i + 1);
                // The tag rows sit point rows in from each end, which is 3 with 7 visible rows.
                // Scrolling onto them tells the other grid to reposition before the list edge
                // comes into view.
                if (i == point) {
                    trans.gameObject.tag = "changeDown";
                }
                if (i == GameVO.songConfigInfo.Count - point - 1) {
                    trans.gameObject.tag = "changeUp";
                }
            }

            // cellHeight 80 matches the 80-unit step of MoveUp/MoveDown and the second grid's 80 ×
            // Count offset. Adding it before cloning puts the layout into the copy too.
            m_uiGrid = m_grid.gameObject.AddComponent<UIGrid>();
            m_uiGrid.enabled = true;
            m_uiGrid.cellWidth = 200f;
            m_uiGrid.cellHeight = 80f;
            m_uiGrid.arrangement = UIGrid.Arrangement.Vertical;

            GameObject secondGrid = Instantiate(m_grid.gameObject) as GameObject;
            secondGrid.transform.SetParent(m_grid.transform.parent);
            secondGrid.transform.localScale = Vector3.one;
            secondGrid.transform.localPosition = Vector3.up*80f*GameVO.songConfigInfo.Count;

          

            m_grid2OriginPos = secondGrid.transform.localPosition;
            GameVO.m_isFirstEnterRoom = false;
        }

        m_currentGrid = m_grid.GetComponent<UIGridContorl>();
        m_noselectGrid = m_grid.parent.GetChild(1).GetComponent<UIGridContorl>();
        m_currentGrid.transform.localPosition = m_grid1OriginPos;
        m_noselectGrid.transform.localPosition = m_grid2OriginPos;
        m_currentSelectItem = m_currentGrid.transform.GetChild(0);
        m_idx = 1;
    }

    /// <summary>
    /// Moves the container at a constant speed of distance / time each frame; for example, 80 units
    /// in 0.2 s is 400 units/s. It then snaps to start + distance and releases m_clickLock.
    /// </summary>
    private IEnumerator MoveUp(float _time, float _distance) {
        Vector3 _originPos = m_container.localPosition;
        float _speed = _distance / _time;
        float _passedTime = 0;
        while (true) {
            if (_passedTime < _time) {
                _passedTime += Time.deltaTime;
                m_container.transform.localPosition += Vector3.up * _speed * Time.deltaTime;
            } else {
                // Time is checked before it is added, so the last frame can overshoot. The snap
                // puts the container exactly one row away so errors do not build up across
                // scrolls.
                m_container.localPosition = new Vector3(_originPos.x, _originPos.y + _distance, _originPos.z);
                m_clickLock = false;
                break;
            }
            yield return null;
        }

    }

    /// <summary>
    /// Mirror of MoveUp that moves down. Its snap and lock release are the only place a downward
    /// scroll frees m_clickLock.
    /// </summary>
    private IEnumerator MoveDown(float _time, float _distance) {
        Vector3 _originPos = m_container.localPosition;
        float _speed = _distance / _time;
        float _passedTime = 0;
        while (true) {
            if (_passedTime < _time) {
                _passedTime += Time.deltaTime;
                m_container.transform.localPosition += Vector3.down * _speed * Time.deltaTime;
            } else {
                m_container.localPosition = new Vector3(_originPos.x, _originPos.y - _distance, _originPos.z);
                m_clickLock = false;
                break;
            }
            yield return null;
        }

    }

    /// <summary>
    /// Does nothing if a scroll is already running. Otherwise it advances m_idx, wraps to the other
    /// grid when needed, may trigger a reposition of the other grid, moves the highlight off the
    /// old row, and animates one row. The new row and song take effect only after MoveUp finishes.
    /// </summary>
    public IEnumerator ChangePosUp() {
        if (m_clickLock == false) {
            m_clickLock = true;
            // With 20 rows, moving past row 20 (m_idx 21) swaps grids and restarts at 1. Stepping
            // up from -1 reaches 0, which also swaps grids and restarts at 1.
            m_idx++;
            //在列表最低端往上滚动，切换grid
            if (m_idx > m_currentGrid.m_childCount||m_idx == 0) {
                ChangSelectGrid();
                m_idx =  1;
            }
            // Reaching the row tagged changeUp while the current grid's m_pos is 0 passes the
            // current grid to m_noselectGrid.ChangeUpToDown.
            if (m_currentGrid.m_pos == 0 && m_idx > 0) {
                if (m_currentGrid.transform.GetChild(m_idx - 1).CompareTag("changeUp")) {
                    m_noselectGrid.ChangeUpToDown(m_currentGrid);
                }
            }

            m_selectItem.HideLable();
            // Shows child 0 of the old row again before the move, since only the highlighted row
            // keeps it hidden.
            m_currentSelectItem.GetChild(0).gameObject.SetActive(true);
            yield return StartCoroutine(MoveUp(0.2f, 80f));
            // A negative m_idx that was not wrapped stays negative. For example, with 20 songs, -4
            // maps to child 16, shown as number 17.
            if (m_idx > 0) {

                m_currentSelectItem = m_currentGrid.transform.GetChild(m_idx - 1);
                m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
                m_selectItem.SetData(GameVO.songConfigInfo[m_idx - 1], m_idx);
                m_currentSongInfo = GameVO.songConfigInfo[m_idx - 1];
            } else {
                if(m_idx == 0) {
                    m_idx = 1;
                }
                m_currentSelectItem = m_currentGrid.transform.GetChild(GameVO.songConfigInfo.Count + m_idx);
                m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
                m_selectItem.SetData(GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx], GameVO.songConfigInfo.Count + m_idx + 1);
                m_currentSongInfo = GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx];
            }
        }

    }



    /// <summary>
    /// Mirror of ChangePosUp that moves down. With 20 rows, stepping down from 1 reaches 0, which
    /// swaps grids and continues at -1, the last row of the new current grid. Going below
    /// -m_childCount wraps the same way.
    /// </summary>
    public IEnumerator ChangePosDown() {
        if (m_clickLock == false) {
            m_clickLock = true;
            m_idx--;
            //在列表最顶端往下滚动，切换grid
            if (m_idx < -m_currentGrid.m_childCount||m_idx == 0) {
                ChangSelectGrid();
                m_idx = -1;
            }

            if (m_idx < 0) {
                // A negative position is counted back from the end of the grid. Reaching the row
                // tagged changeDown while m_pos is 1 passes the current grid to
                // m_noselectGrid.ChangeDownToUp_Room.
                if (m_currentGrid.m_pos == 1 && m_currentGrid.transform.GetChild(m_currentGrid.transform.childCount + m_idx).CompareTag("changeDown")) {
                    m_noselectGrid.ChangeDownToUp_Room(m_currentGrid);
                }
            }
            else if (m_currentGrid.m_pos == 1 && m_currentGrid.transform.GetChild(m_idx - 1).CompareTag("changeDown")) {
                m_noselectGrid.ChangeDownToUp_Room(m_currentGrid);
            }

            m_selectItem.HideLable();
            m_currentSelectItem.GetChild(0).gameObject.SetActive(true);
            yield return StartCoroutine(MoveDown(0.2f, 80f));
            if (m_idx < 0) {
                // Example with 20 rows: m_idx -1 gives child 19, shown as number 20.
                m_currentSelectItem = m_currentGrid.transform.GetChild(m_currentGrid.m_childCount + m_idx);
                m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
                m_selectItem.SetData(GameVO.songConfigInfo[m_currentGrid.m_childCount + m_idx], m_currentGrid.m_childCount + m_idx + 1);
                m_currentSongInfo = GameVO.songConfigInfo[m_currentGrid.m_childCount + m_idx];

            } else {
                if (m_idx == 0) {
                    m_idx = -1;
                }
                m_currentSelectItem = m_currentGrid.transform.GetChild(m_idx - 1);
                m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
                m_selectItem.SetData(GameVO.songConfigInfo[m_idx - 1], m_idx);
                m_currentSongInfo = GameVO.songConfigInfo[m_idx - 1];
            }
        }
    }

    /// <summary>
    /// Only swaps the two references; both callers reset m_idx right after, because the old value
    /// described the other grid.
    /// </summary>
    public void ChangSelectGrid() {
        UIGridContorl temp = m_currentGrid;
        m_currentGrid = m_noselectGrid;
        m_noselectGrid = temp;
    }

    /// <summary>
    /// Links the board-key navigation from the start button, through whichever of four-key,
    /// five-key and hard the song offers (in that order), down to the big stage. Each step sets
    /// both the down link and the reverse up link. For example, key5 and difficult without key4
    /// gives start ↔ five ↔ hard ↔ big. With none offered, no links change.
    /// </summary>
    public void SetBtns() {
        if (GameVO.m_currentSongInfo.key4) {
            m_startBtn.myDownButton = m_fourKeyBtn;
            m_fourKeyBtn.myUpButton = m_startBtn;
            if (GameVO.m_currentSongInfo.key5) {
                m_fourKeyBtn.myDownButton = m_fiveKeyBtn;
                m_fiveKeyBtn.myUpButton = m_fourKeyBtn;
                if (GameVO.m_currentSongInfo.difficult) {
                    m_fiveKeyBtn.myDownButton = m_hardKeyBtn;
                    m_hardKeyBtn.myUpButton = m_fiveKeyBtn;

                    m_hardKeyBtn.myDownButton = m_bigStageBtn;
                    m_bigStageBtn.myUpButton = m_hardKeyBtn;
                } else {
                    m_fiveKeyBtn.myDownButton = m_bigStageBtn;
                    m_bigStageBtn.myUpButton = m_fiveKeyBtn;
                }
            } else {
                if (GameVO.m_currentSongInfo.difficult) {
                    m_fourKeyBtn.myDownButton = m_hardKeyBtn;
                    m_hardKeyBtn.myUpButton = m_fourKeyBtn;

                    m_hardKeyBtn.myDownButton = m_bigStageBtn;
                    m_bigStageBtn.myUpButton = m_hardKeyBtn;
                } else {
                    m_fourKeyBtn.myDownButton = m_bigStageBtn;
                    m_bigStageBtn.myUpButton = m_fourKeyBtn;
                }
            }
        } else {
            if (GameVO.m_currentSongInfo.key5) {
                m_startBtn.myDownButton = m_fiveKeyBtn;
                m_fiveKeyBtn.myUpButton = m_startBtn;

                if (GameVO.m_currentSongInfo.difficult) {
                    m_fiveKeyBtn.myDownButton = m_hardKeyBtn;
                    m_hardKeyBtn.myUpButton = m_fiveKeyBtn;

                    m_hardKeyBtn.myDownButton = m_bigStageBtn;
                    m_bigStageBtn.myUpButton = m_hardKeyBtn;
                } else {
                    m_fiveKeyBtn.myDownButton = m_bigStageBtn;
                    m_bigStageBtn.myUpButton = m_fiveKeyBtn;
                }
            } else {
                // When only hard is offered, the chain is start ↔ hard ↔ big.
                if (GameVO.m_currentSongInfo.difficult) {
                    m_startBtn.myDownButton = m_hardKeyBtn;
                    m_bigStageBtn.myUpButton = m_hardKeyBtn;

                    m_hardKeyBtn.myDownButton = m_bigStageBtn;
                    m_hardKeyBtn.myUpButton = m_startBtn;
                }
            }

        }
    }

    /// <summary>
    /// Online, sets roomDetail.difficulty back to 0, the value Init treats as no mode chosen. It
    /// hides every mode and stage icon and the three mode buttons; callers re-show only the buttons
    /// the new song supports.
    /// </summary>
    private void ResetExtenPanel() {
        if (!GameVO.isDebug) {
            GameVO.roomDetail.difficulty = 0;
        }
        m_fourKeyBtn.HideSelectIcon();
        m_fiveKeyBtn.HideSelectIcon();
        m_hardKeyBtn.HideSelectIcon();
        m_bigStageBtn.HideSelectIcon();
        m_smallStageBtn.HideSelectIcon();
        m_fourKeyBtn.gameObject.SetActive(false);
        m_fiveKeyBtn.gameObject.SetActive(false);
        m_hardKeyBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Jumps without animation to the 1-based position _previosIdx. It shifts the container by the
    /// row difference times cellHeight; with m_idx 5 and target 2, the difference is 3, so it moves
    /// down 240. A negative m_idx is first turned into its 1-based position: with 20 songs, -1
    /// becomes 20.
    /// </summary>
    private void DestinationSong(int _previosIdx) {
        m_currentSelectItem.GetChild(0).gameObject.SetActive(true);
        int index;
        int target;
        if (m_idx < 0) {
            index = GameVO.songConfigInfo.Count + m_idx + 1 - _previosIdx;
            target = GameVO.songConfigInfo.Count + m_idx;
            Debug.Log(GameVO.songConfigInfo[_previosIdx - 1].name);
        } else {
            index = m_idx - _previosIdx;
            target = _previosIdx - 1;
            m_idx = _previosIdx;
        }
        if (index < 0) {
            m_container.transform.localPosition += Vector3.up * (-index * (int)m_uiGrid.cellHeight);
            m_idx = _previosIdx;
        } else {
            m_container.transform.localPosition += Vector3.down * (index * (int)m_uiGrid.cellHeight);
            m_idx = _previosIdx;
        }
        if (m_idx > 0) {
            m_currentSelectItem = m_currentGrid.transform.GetChild(m_idx - 1);
            m_selectItem.SetData(GameVO.songConfigInfo[m_idx - 1], m_idx);
        } else {
            m_currentSelectItem = m_currentGrid.transform.GetChild(GameVO.songConfigInfo.Count + m_idx);
            m_selectItem.SetData(GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx], GameVO.songConfigInfo.Count + m_idx);
        }
        m_currentSelectItem.GetChild(0).gameObject.SetActive(false);
        m_currentSongInfo = GameVO.songConfigInfo[_previosIdx - 1];
    }

    /// <summary>
    /// Like DestinationSong, but to a random row, and then it commits the song as a host select
    /// does. It shows the name, updates roomDetail, plays the preview, sends ChangeSong online,
    /// shows the supported mode buttons, rebuilds navigation, and defaults to the big stage.
    /// </summary>
    private void RandomSong() {
        // Unity's integer Range leaves out its upper bound, so with 20 songs Range(1, 16) picks a
        // position from 1 to 15.
        int indexTemp = UnityEngine.Random.Range(1, GameVO.songConfigInfo.Count - 4);
        m_currentSelectItem.GetChild(0).gameObject.SetActive(true);
        int index;
        int target;
        if (m_idx < 0) {
            index = GameVO.songConfigInfo.Count + m_idx + 1 - indexTemp;
            target = GameVO.songConfigInfo.Count + m_idx;
            Debug.Log(GameVO.songConfigInfo[indexTemp - 1].name);
        } else {
            index = m_idx - indexTemp;
            target = indexTemp - 1;
            m_idx = indexTemp;
        }
        // A negative difference means the target is lower in the list. For example, m_idx 3 to
        // target 10 gives -7, and the container moves up 560.
        if (index < 0) {
            m_container.transform.localPosition += Vector3.up * (-index * (int)m_uiGrid.cellHeight);
            m_idx = indexTemp;
        } else {
            m_container.transform.localPosition += Vector3.down * (index * (int)m_uiGrid.cellHeight);
            m_idx = indexTemp;
        }
        // m_idx now holds the positive target, so the row is counted from the top.
        m_currentSelectItem = m_currentGrid.transform.GetChild(m_idx - 1);
        m_currentSelectItem.GetChild(0).gameObject.SetActive(false);
        m_selectItem.SetData(GameVO.songConfigInfo[m_idx - 1], m_idx);
        m_currentSongInfo = GameVO.songConfigInfo[indexTemp - 1];

        m_selectSongName.text = m_currentSongInfo.name;
        GameVO.m_currentSongInfo = m_currentSongInfo;
        if (GameVO.roomDetail == null) {
            GameVO.roomDetail = new RoomDetail();
        }
        GameVO.roomDetail.songID = m_currentSongInfo.id;
        MusicPlayer.instance.Play(m_currentSongInfo.id);
        if (!GameVO.isDebug) {
            DataCenter.Send_ChangeSong(GameVO.m_currentSongInfo.id);
        }
        ResetExtenPanel();
        GameVO.m_currentSongInfo = m_currentSongInfo;
        if (m_currentSongInfo.key4) {
            m_fourKeyBtn.gameObject.SetActive(true);
        }
        if (m_currentSongInfo.key5) {
            m_fiveKeyBtn.gameObject.SetActive(true);
        }
        if (m_currentSongInfo.difficult) {
            m_hardKeyBtn.gameObject.SetActive(true);
        }
        SetBtns();
        m_isSelectSong = true;
        m_smallStageBtn.HideSelectIcon();
        m_bigStageBtn.ShowSelectIcon();
        m_isSelectStage = true;
        GameVO.m_songIndex = m_idx;
        GameVO.roomDetail.stageIndex = 1;
    }
    //加载进度条
    [SerializeField]
    private GameObject m_loadProcess;
    [SerializeField]
    private UISprite m_loadProcessSprite;
    [SerializeField]
    private UILabel m_uilab;

    /// <summary>
    /// Started by name so OnDisable's string-based StopCoroutine can end it.
    /// </summary>
    public void StartShowProcessSlider(LoadSongInfo _loadSongInfo) {
        StartCoroutine("ShowProcessSlider", _loadSongInfo);
    }

    /// <summary>
    /// Hides the bar and zeroes its fill and text; OnDisable and SongComplete both call it.
    /// </summary>
    public void StopShowProcessSlider() {
        m_loadProcess.SetActive(false);
        m_loadProcessSprite.fillAmount = 0;
        m_uilab.text = "0%";
    }

    /// <summary>
    /// Polls the download each frame until _www.isDone, showing the truncated percentage; for
    /// example, progress 0.457 shows 45% with fill 0.45. The bar is hidden and m_isClickSong
    /// cleared only if the finished song is still the room's song. In debug mode it marks the song
    /// loaded, and marks everything loaded only if the letter already finished.
    /// </summary>
    private IEnumerator ShowProcessSlider(LoadSongInfo _loadSongInfo) {
        if (GameVO.isDebug) {
            GameVO.m_songDebugFinish = false;
            GameVO.m_songAllDebugFinish = false;
        }
        m_loadProcessSprite.fillAmount = 0;
        m_loadProcess.SetActive(true);
        m_uilab.text = "0%";
        m_loadProcessSprite.fillAmount = 0;
        while (!_loadSongInfo._www.isDone) {
            int _process = (int)(_loadSongInfo._www.progress * 100);
            m_loadProcessSprite.fillAmount = _process / 100f;
            m_uilab.text = _process.ToString() + "%";
            yield return null;
        }
        m_loadProcessSprite.fillAmount = 1;
        m_uilab.text = "100%";
        if (_loadSongInfo.songId == GameVO.roomDetail.songID) {
            GameVO.m_isClickSong = false;
            m_loadProcess.SetActive(false);
        }
        if (GameVO.isDebug) {
            if (GameVO.m_songLetterDebugFinish) {
                GameVO.m_songDebugFinish = true;
                GameVO.m_songAllDebugFinish = true;
            } else {
                GameVO.m_songDebugFinish = true;
            }
        }



    }

    /// <summary>
    /// These three methods show the button's hover icon and return it to the caller.
    /// </summary>
    public DanceButton Select4KeyBtn() {
        m_fourKeyBtn.ShowHoverIcon();
        return m_fourKeyBtn;
    }

    public DanceButton Select5KeyBtn() {
        m_fiveKeyBtn.ShowHoverIcon();
        return m_fiveKeyBtn;
    }

    public DanceButton SelectHardKeyBtn() {
        m_hardKeyBtn.ShowHoverIcon();
        return m_hardKeyBtn;
    }

    /// <summary>
    /// On success, a host resets the stage to 1 on the server and locally, matching the big-stage
    /// default set when a song is selected.
    /// </summary>
    private void ChangeSongHandler(ChangeSong data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
        if(m_isHost)
        {
            DataCenter.Send_ChangeStage(1);
            GameVO.roomDetail.stageIndex = 1;
        }
    }

    /// <summary>
    /// Unlike the Select*Btn methods, it also makes the random button the panel's currentButton.
    /// </summary>
    public DanceButton SetCurrentRandomBtn() {
        m_randomBtn.ShowHoverIcon();
        currentButton = m_randomBtn;
        return currentButton;
    }
}
