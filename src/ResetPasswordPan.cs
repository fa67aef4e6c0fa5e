/*
 * Shows a panel that takes a phone number and sends a password-reset request, then closes through
 * the callback given to Init. Click, server-reply and keyboard handlers are attached in OnEnable
 * and removed in OnDisable, so they only fire while the panel is active.
 */
using System;
using UnityEngine;
using LitJson;
using DataClass;

public class ResetPasswordPan : DanceButtonPanel {
	public DanceButton myResetBtn;
	public DanceButton myCancelBtn;
	public DanceButton myPhoneBtn;
	public UIInput myPhoneInput;

	private Action CancelClick;

	public void Init(Action CancelClick) {
		this.CancelClick = CancelClick;
	}

	public void Show() {
		this.gameObject.SetActive(true);

		// Clears any number left from an earlier visit before focus moves to the phone field.
		myPhoneInput.value = string.Empty;

		SetButton(myPhoneBtn);
	}

	public void Hide() {
		this.gameObject.SetActive(false);
	}

	void OnEnable() {
		myResetBtn.onClick += DanceBtnClickHandler;
		myCancelBtn.onClick += DanceBtnClickHandler;
		myPhoneBtn.onClick += DanceBtnClickHandler;
		DataCenter.SC_ResetPassword += ResetPasswordHandler;
		Interactive.instance.BoardKeyDown += BoardKeyDown;
	}

	void OnDisable() {
		myResetBtn.onClick -= DanceBtnClickHandler;
		myCancelBtn.onClick -= DanceBtnClickHandler;
		myPhoneBtn.onClick -= DanceBtnClickHandler;
		DataCenter.SC_ResetPassword -= ResetPasswordHandler;
		Interactive.instance.BoardKeyDown -= BoardKeyDown;
	}

	void ResetPasswordHandler(ResetPassword data) {
		TipCanvas.instance.Show(data.status);
		// A negative status shows its tip but keeps the panel open so the user can retry.
		if(data.status < 0)
			return;
		if(CancelClick != null)
			CancelClick();
		currentButton = null;
	}

	protected override void BoardKeyDown(Interactive.KeyType keyType) {
		base.BoardKeyDown(keyType);
	}


	protected override void DanceBtnClickHandler(GameObject button) {
		if(button == myResetBtn.gameObject) {
			// Only an 11-character value is sent; for example, a 10-character entry returns
			// without sending or moving focus.
			if(myPhoneInput.value.Length != 11)
				return;
			DataCenter.Send_ResetPassword(myPhoneInput.value);
			currentButton = myResetBtn;
		} else if(button == myCancelBtn.gameObject) {
			if(CancelClick != null)
				CancelClick();
			currentButton = null;
		} else if(button == myPhoneBtn.gameObject) {
			myPhoneInput.isSelected = true;
			currentButton = myPhoneBtn;
		}
	}
}
