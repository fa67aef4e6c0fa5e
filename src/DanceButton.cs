/*
 * Keyboard-navigable UI button that links to up, down, left and right neighbours. DirectionEnter
 * moves the hover highlight to an active neighbour and returns the button that should hold focus,
 * which DanceButtonPanel stores. Buttons tagged selectSongBtn or selectRoomBtn also drive
 * SelectPanel or StagePanel while navigating. Visual state comes from toggling child icon objects
 * (hover, selected, down) and from rewriting a state word inside the normal sprite's name. onClick
 * fires at once from EnterConfirm, or after ClickDuration from the ClickAnim coroutine that
 * Confirm starts.
 */
using static Interactive;
using UnityEngine;
using System.Collections;

public class DanceButton : MonoBehaviour {

    public ButtonType m_curBtnType;

    const int OverAnimTotalNum = 5;

    /// <summary>
    /// Sprite names carry one of these state words, which Confirm, ClickAnim and isSelect swap in
    /// place; for example a name "Play_Over" becomes "Play_Down" on Confirm and "Play_Normal" after
    /// ClickAnim when not selected.
    /// </summary>
    const string NormalStr = "Normal";
    const string OverStr = "Over";
    const string DownStr = "Down";
    const string SelectStr = "Select";

    /// <summary>
    /// Neighbour links are followed only when set and active; otherwise DirectionEnter keeps focus
    /// on this button, except in the Right case described there.
    /// </summary>
    public DanceButton myUpButton;

    public DanceButton myDownButton;

    public DanceButton myLeftButton;

    public DanceButton myRightButton;

    public System.Action<GameObject> onClick;

    [SerializeField]
    UISprite m_hoverIcon;
    [SerializeField]
    UISprite m_selectedSpriteIcon;
    [SerializeField]
    UISprite m_nomalIcon;
    [SerializeField]
    UISprite m_downIcon;
    /// <summary>
    /// Set to the normal icon in Awake; the state-word rewrites are written to this sprite's name.
    /// </summary>
    UISprite _sprite;
    UISprite m_sprite_nomal;
    UISprite m_sprite_hover;
    UISprite m_sprite_down;

    /// <summary>
    /// Working copy of _sprite's name; methods edit this string and then assign it back, so it has
    /// to stay in step with the sprite.
    /// </summary>
    string spriteStr;

    bool _isSelected = false;

    int overIndex;

    bool isOver;

    float timeCount;

    public ButtonType m_type;

    /// <summary>
    /// Seconds between Confirm showing the down sprite and ClickAnim restoring it and firing
    /// onClick.
    /// </summary>
    public float ClickDuration = .1f;

    void Awake() {
        // m_nomalIcon must be assigned in the inspector, since Confirm and isSelect read the
        // spriteStr captured here.
        _sprite = m_nomalIcon;
        spriteStr = _sprite.spriteName;
    }
    void OnEnable() {
    }
    /// <summary>
    /// 初始化按钮选中状态
    /// </summary>
    public void InitBtn() {
        // Hides all three overlay icons, leaving only the normal icon; Init hides just the down
        // icon.
        m_hoverIcon.gameObject.SetActive(false);
        m_selectedSpriteIcon.gameObject.SetActive(false);
        m_downIcon.gameObject.SetActive(false);
    }

    void Update() {
    }

    public void Hover(bool isIn) {
        // isOver is recorded before the tag check, so tagged buttons still track hover state but
        // never show the hover icon.
        isOver = isIn;
        if ((this.CompareTag("selectSongBtn") || this.CompareTag("selectRoomBtn"))) {
            return;
            
        }
        if (isIn) {
            m_hoverIcon.gameObject.SetActive(true);
        } else {
            m_hoverIcon.gameObject.SetActive(false);
        }
    }
    public void Init() {
        m_downIcon.gameObject.SetActive(false);
    }
    /// <summary>
    /// 当方向按键按下，根据当前停留按钮，返回下一个
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public DanceButton DirectionEnter(KeyType type) {
        // Starts as this button, so any key that does not move focus leaves the caller's current
        // button unchanged.
        DanceButton nextBtn = this;
        switch (type) {
            case KeyType.Up:

                // Song-list buttons start SelectPanel's ChangePosDown coroutine on Up whether or
                // not focus moves; room buttons likewise call ClickUp_roomBtn.
                if (this.CompareTag("selectSongBtn")) {
                    StartCoroutine(SelectPanel.Instance.ChangePosDown());
                }
                if (this.CompareTag("selectRoomBtn")) {
                    StagePanel.Instance.ClickUp_roomBtn();

                }
              
                if (myUpButton != null && myUpButton.gameObject.activeSelf) {

                    Hover(false);
                    myUpButton.Hover(true);
                    nextBtn = myUpButton;
                }
                break;
            case KeyType.Down:

                if (this.CompareTag("selectSongBtn")) {

                    StartCoroutine(SelectPanel.Instance.ChangePosUp());
                }
                if (this.CompareTag("selectRoomBtn")) {
                    StagePanel.Instance.ClickDown_roomBtn();
                }
                if (myDownButton != null && myDownButton.gameObject.activeSelf) {
                    Hover(false);
                    myDownButton.Hover(true);
                    nextBtn = myDownButton;
                }
                break;
            case KeyType.Left:
                if (myLeftButton != null && myLeftButton.gameObject.activeSelf) {
                    // Leaving a room button hides StagePanel's select item and rebuilds the room
                    // list from index 1 with 7 as the second argument; this button's own
                    // Hover(false) is skipped in this branch.
                    if (this.CompareTag("selectRoomBtn")) {
                        StagePanel.Instance.HideSelectItem();
                        GameVO.m_roomIndex = 1;
                        StagePanel.Instance.SetRoomListPanel(GameVO.m_roomIndex, 7);
                    }
                    else {
                        Hover(false);
                    }
                    myLeftButton.Hover(true);
                    nextBtn = myLeftButton;
                        
                }
                break;
            case KeyType.Right:
                if (myRightButton != null) {
                    if (myRightButton.gameObject.activeSelf) {
                        if (SelectPanel.Instance!=null) {
                            // When SelectPanel's m_isSelectSong is set, focus skips the right
                            // neighbour and jumps to a key button chosen from the current song's
                            // flags in the order key4, key5, difficult; for example key4 false and
                            // key5 true picks Select5KeyBtn, and with no flag set nextBtn stays
                            // this button.
                            if (!SelectPanel.Instance.m_isSelectSong) {
                                Hover(false);
                                myRightButton.Hover(true);
                                nextBtn = myRightButton;
                            }
                            else {
                              
                                Hover(false);
                                if (GameVO.m_currentSongInfo.key4) {
                                    nextBtn=SelectPanel.Instance.Select4KeyBtn();
                                }
                                else if (!GameVO.m_currentSongInfo.key4 && GameVO.m_currentSongInfo.key5) {
                                    nextBtn = SelectPanel.Instance.Select5KeyBtn();
                                }else if(!GameVO.m_currentSongInfo.key4 && !GameVO.m_currentSongInfo.key5 && GameVO.m_currentSongInfo.difficult) {
                                    nextBtn = SelectPanel.Instance.SelectHardKeyBtn();
                                }
                            }
                        }else {

                            Hover(false);
                            myRightButton.Hover(true);
                            nextBtn = myRightButton;
                        }
                    }
                    else {
                        // An inactive right neighbour is still chosen when StagePanel reports
                        // empty; a room-button neighbour triggers ShowSelectItem instead of
                        // getting the hover icon.
                        if (StagePanel.Instance.IsEmpty()) {
                            Hover(false);
                            if (myRightButton.CompareTag("selectRoomBtn")) {
                                StagePanel.Instance.ShowSelectItem();
                            }
                            else {
                                myRightButton.Hover(true);
                            }
                            nextBtn = myRightButton;
                        }
                    }
                }
                break;
        }
        return nextBtn;
    }
    /// <summary>
    /// 当enter按下，选择按钮按下状态
    /// </summary>
    public void Confirm() {
        // Only a sprite in its Over state reacts; any other state returns without starting
        // ClickAnim, so onClick does not fire from here.
        if (spriteStr.Contains(OverStr)) {
            isOver = false;
            spriteStr = spriteStr.Replace(OverStr, DownStr);
            _sprite.spriteName = spriteStr;
        }
        else {
            return;
        }
        // Stopping by name cancels any ClickAnim still pending before a new one starts;
        // StopCoroutine with a string only stops coroutines started by the same string.
        StopCoroutine("ClickAnim");
        StartCoroutine("ClickAnim");
    }
    /// <summary>
    /// 当enter按下回调，选择按钮按下状态
    /// </summary>
    public void EnterConfirm() {
        // Fires onClick at once with no sprite-name change; small keyboard buttons also flash the
        // selected icon for 0.1 s. Nothing happens when onClick is unset.
        if (onClick != null) {
            if (m_type == ButtonType.smallKeyBoardBtn) {
                StartCoroutine(ShowClickIcon(.1f));
            }
            onClick(gameObject);
        }
    }
    /// <summary>
    /// 倒计时，显示选中标记
    /// </summary>
    /// <returns></returns>
    IEnumerator ClickAnim() {
        yield return new WaitForSeconds(ClickDuration);
        // Down becomes Select or Normal according to _isSelected; onClick then fires even if the
        // name no longer contained Down.
        if (spriteStr.Contains(DownStr)) {
            spriteStr = spriteStr.Replace(DownStr, _isSelected ? SelectStr : NormalStr);
            _sprite.spriteName = spriteStr;
        }
        if (onClick != null) {
            onClick(gameObject);
        }
    }

    void ChangeSprite_nomal(string spriteName) {
        m_nomalIcon.spriteName = spriteName;
    }

    void ChangeSprite_hover(string spriteName) {
        m_hoverIcon.spriteName = spriteName;
    }

    void ChangeSprite_down(string spriteName) {
        m_selectedSpriteIcon.spriteName = spriteName;
    }

    /// <summary>
    /// Builds all three names from one prefix with a _Btn suffix, e.g. "X" gives "X_Normal_Btn",
    /// "X_Over_Btn" and "X_Down_Btn"; ChangePlayBtnSprites omits the suffix.
    /// </summary>
    public void ChangePauseBtnSprites(string playstring) {
        this.ChangeSprite_nomal(playstring + "_Normal_Btn");
        this.ChangeSprite_hover(playstring + "_Over_Btn");
        this.ChangeSprite_down(playstring + "_Down_Btn");
    }

    public void ChangePlayBtnSprites(string pausestring) {
        this.ChangeSprite_nomal(pausestring + "_Normal");
        this.ChangeSprite_hover(pausestring + "_Over");
        this.ChangeSprite_down(pausestring + "_Down");
    }

    public bool isSelect {
        get { return _isSelected; }
        // Replaces whichever state word is present, checked in the order Down, Normal, Select:
        // "A_Normal" set true becomes "A_Select", "A_Select" set false becomes "A_Normal", and an
        // Over name is left unchanged.
        set {
            _isSelected = value;
            if (spriteStr.Contains(DownStr)) {
                spriteStr = spriteStr.Replace(DownStr, value ? SelectStr : NormalStr);
                _sprite.spriteName = spriteStr;
                
            }
            else if (spriteStr.Contains(NormalStr)) {
                spriteStr = spriteStr.Replace(NormalStr, value ? SelectStr : NormalStr);
                _sprite.spriteName = spriteStr;
            }
            else if (spriteStr.Contains(SelectStr) && !value) {
                spriteStr = spriteStr.Replace(SelectStr, NormalStr);
                _sprite.spriteName = spriteStr;
            }
        }
    }

    public void ShowHoverIcon() {
        m_hoverIcon.gameObject.SetActive(true);
    }
    public void ShowSelectIcon() {
        m_selectedSpriteIcon.gameObject.SetActive(true);
    }
    public void HideSelectIcon() {
        m_selectedSpriteIcon.gameObject.SetActive(false);
    }
    IEnumerator ShowClickIcon(float _time) {
        m_selectedSpriteIcon.gameObject.SetActive(true);
        yield return new WaitForSeconds(_time);
        m_selectedSpriteIcon.gameObject.SetActive(false);
    }
    /// <summary>
    /// Public coroutine that callers must run with StartCoroutine; it shows the down icon for 0.2
    /// s.
    /// </summary>
    public IEnumerator ClickDownBtn() {
        m_downIcon.gameObject.SetActive(true);
        yield return new WaitForSeconds(.2f);
        m_downIcon.gameObject.SetActive(false);
    }

}
