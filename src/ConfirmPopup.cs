/*
 * A yes-or-no dialog: Awake wires each assigned button, SetTexts fills the title and message, and
 * a click hides the popup before raising OnConfirm or OnCancel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks a yes or no question; either button hides it and raises its event.
/// </summary>
public class ConfirmPopup : ShowHideUI
{
	[SerializeField]
	private Text _title;
	[SerializeField]
	private Text _message;
	[SerializeField]
	private Button _confirmButton;
	[SerializeField]
	private Button _cancelButton;

	public event Action OnConfirm;
	public event Action OnCancel;

	protected override void Awake()
	{
		base.Awake();

		// An unassigned button is skipped, and then its event is never raised.
		if (_confirmButton != null)
			_confirmButton.onClick.AddListener(OnConfirmClicked);

		if (_cancelButton != null)
			_cancelButton.onClick.AddListener(OnCancelClicked);
	}

	public void SetTexts(string title, string message)
	{
		_title.text = title;
		_message.text = message;
	}

	private void OnConfirmClicked()
	{
		Hide();
		if (OnConfirm != null)
			OnConfirm();
	}

	private void OnCancelClicked()
	{
		Hide();
		if (OnCancel != null)
			OnCancel();
	}
}
