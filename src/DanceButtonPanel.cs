/*
 * Base for panels navigated by keys: BoardKeyDown sends Enter to the focused DanceButton's
 * EnterConfirm with a sound, and any other key to DirectionEnter, keeping the returned button as
 * the new focus. Subclasses supply DanceBtnClickHandler. SetButton assigns focus one frame later
 * through currentButton, whose setter moves the hover highlight.
 */
using static Interactive;
using UnityEngine;
using System.Collections;

public abstract class DanceButtonPanel : MonoBehaviour {

    public System.Action<KeyType, DanceButton> DirectionBeyond;

    DanceButton _currentButton;

    protected abstract void DanceBtnClickHandler(GameObject button);

    protected virtual void BoardKeyDown(KeyType keyType) {
        if (_currentButton == null) {
            return;
        }
        UIInput _curInput = _currentButton.GetComponent<UIInput>();
        if (_curInput != null) {
            _curInput.isSelected = false;
        }
        if (keyType == KeyType.Enter) {
            Sound.instance.PlaySound(Sound.BtnType.enter);
            _currentButton.EnterConfirm();
        }
        else {
            // Assigned to the field rather than the property because DirectionEnter has already
            // moved the hover highlight itself.
            _currentButton = _currentButton.DirectionEnter(keyType);
        }
    }

    public void SetButton(DanceButton button) {
        StopCoroutine("WaitEnable");
        StartCoroutine("WaitEnable", button);
    }

    IEnumerator WaitEnable(DanceButton button) {//延时赋值选中按钮
        yield return 1;
        currentButton = button;
    }

    protected DanceButton currentButton {
        get { return _currentButton; }
        set {
            if (_currentButton != null) {
                _currentButton.Hover(false);
            }
            if (value != null) {
                value.Hover(true);
            }
            _currentButton = value;
        }
    }

}
