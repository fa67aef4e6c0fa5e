/*
 * Shows the room's song name, difficulty and stage from GameVO.roomDetail. OnEnable fills the
 * labels through Init and then listens to DataCenter.SC_ChangeStage, and OnDisable stops
 * listening, so stage changes update the sprites only while the panel is enabled. ResetData
 * refills the same fields but looks the name up in songConfigInfo by songID instead of reading
 * roomDetail.songName.
 */
using UnityEngine;
using DataClass;


public class UINotHosterPanel : MonoBehaviour
{
    [SerializeField]
    private UILabel m_songName;
    [SerializeField]
    private UILabel m_songMode;
    [SerializeField]
    private UISprite m_bigStage;
    [SerializeField]
    private UISprite m_smallStage;
    private static UINotHosterPanel m_instance = null;
    public static UINotHosterPanel Instance
    {
        get
        {
            return m_instance;
        }
    }
    void Awake()
    {
        // The static Instance is whichever panel woke last.
        m_instance = this;
    }
    void OnEnable()
    {
        // Init runs before the subscription, so the panel shows the stored room state before any
        // change event arrives.
        Init();
        DataCenter.SC_ChangeStage += ChangeStage;
    }
    void OnDisable()
    {
        DataCenter.SC_ChangeStage -= ChangeStage;
    }
    public void ResetData()
    {
        SongConfigInfo _info = GameVO.songConfigInfo.Find((SongConfigInfo a) => { return a.id == GameVO.roomDetail.songID; });
        m_songName.text = _info.name;
        // Stage 0, or any value other than 1 or 2, leaves both sprites as they were, and a
        // difficulty outside 0 to 3 leaves the mode label unchanged.
        switch (GameVO.roomDetail.stageIndex)
        {
            case 0:
                break;
            case 1:
                m_bigStage.gameObject.SetActive(true);
                m_smallStage.gameObject.SetActive(false);
                break;
            case 2:
                m_bigStage.gameObject.SetActive(false);
                m_smallStage.gameObject.SetActive(true);
                break;
        }
        switch (GameVO.roomDetail.difficulty)
        {
            case 0:
                m_songMode.text = "未选择模式";
                break;
            case 1:
                m_songMode.text = "简单模式";
                break;
            case 2:
                m_songMode.text = "中等模式";
                break;
            case 3:
                m_songMode.text = "困难模式";
                break;
        }
    }
    private void Init()
    {
        switch (GameVO.roomDetail.difficulty)
        {
            case 0:
                m_songMode.text = "未选择模式";
                break;
            case 1:
                m_songMode.text = "简单模式";
                break;
            case 2:
                m_songMode.text = "中等模式";
                break;
            case 3:
                m_songMode.text = "困难模式";
                break;
        }
        m_songName.text = GameVO.roomDetail.songName;
        switch (GameVO.roomDetail.stageIndex)
        {
            case 0:
                break;
            case 1:
                m_bigStage.gameObject.SetActive(true);
                m_smallStage.gameObject.SetActive(false);
                break;
            case 2:
                m_bigStage.gameObject.SetActive(false);
                m_smallStage.gameObject.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// Unlike Init, stage 0 here hides both sprites; each stage is also written back to roomDetail.
    /// </summary>
    private void ChangeStage(ChangeStage _data)
    {
        Debug.Log(_data.m_stage);
        // A stage outside 0 to 2 falls through the switch and leaves both sprites and
        // roomDetail.stageIndex untouched. Storing the index lets a later Init or ResetData draw
        // the same stage.
        switch (_data.m_stage)
        {
            case 0:
                m_bigStage.gameObject.SetActive(false);
                m_smallStage.gameObject.SetActive(false);
                GameVO.roomDetail.stageIndex = 0;
                break;
            case 1:
                m_bigStage.gameObject.SetActive(true);
                m_smallStage.gameObject.SetActive(false);
                GameVO.roomDetail.stageIndex = 1;
                break;
            case 2:
                m_bigStage.gameObject.SetActive(false);
                m_smallStage.gameObject.SetActive(true);
                GameVO.roomDetail.stageIndex = 2;
                break;
        }
    }
}
