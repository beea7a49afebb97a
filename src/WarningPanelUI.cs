/*
 * Warning panel that fades in over 1.5 seconds each time it is shown and offers a skip button that
 * raises OnSkip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GalneLor.Patterns;

public class WarningPanelUI : ShowHideUI {

	[SerializeField]
	private CanvasGroup _canvasGroup = null;

	[SerializeField]
	private Button _skipButton = null;

	public event Action OnSkip;

	#region Unity

	protected override void Awake() {
		base.Awake();

		if(_skipButton != null) {
			_skipButton.onClick.AddListener(OnSkipClicked);
		}
	}

	/// <summary>
	/// Alpha is reset to 0 and the skip button re-enabled before the tween starts, so every show
	/// begins transparent and skippable.
	/// </summary>
	protected override void ShowStarted() {
		base.ShowStarted();
		_canvasGroup.alpha = 0f;
		_skipButton.interactable = true;
		LeanTween.value(_canvasGroup.gameObject, 0f, 1f, 1.5f).setOnUpdate((float alpha) => {
			_canvasGroup.alpha = alpha;
		});
	}

	protected override void HideStarted() {
		base.HideStarted();
	}

	#endregion

	/// <summary>
	/// The button is disabled after the event, so the button raises OnSkip at most once per show.
	/// </summary>
	private void OnSkipClicked() {
		if(OnSkip != null) {
			OnSkip();
		}

		_skipButton.interactable = false;
	}
}
