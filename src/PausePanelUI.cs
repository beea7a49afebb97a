/*
 * Pause menu panel that wires four optional buttons to game-flow actions: resuming, starting a new
 * game, opening options and quitting. Every handler first plays the "Click" sound from its sound
 * group. Starting a new game checks the blackboard for an existing savegame. If one exists, it
 * opens a confirmation popup and waits for that popup's confirm or cancel event. Otherwise it
 * creates the savegame and goes straight to the story.
 */
using UnityEngine;
using GalneLor.Patterns;
using UnityEngine.UI;
using UnityEngine.Events;

public class PausePanelUI : ShowHideUI {

	[SerializeField]
	private Button _resumeButton = null;

	[SerializeField]
	private Button _newGameButton = null;

	[SerializeField]
	private Button _optionsButton = null;

	[SerializeField]
	private Button _exitButton = null;

	private ConfirmPopup _confirmOverwritePopup = null;

	#region Unity

	/// <summary>
	/// Calls the base first so the default position and scale are captured; any button left
	/// unassigned in the inspector is simply not wired.
	/// </summary>
	protected override void Awake() {
		base.Awake();

		if(_resumeButton != null) {
			_resumeButton.onClick.AddListener(OnResumeClicked);
		}

		if(_newGameButton != null) {
			_newGameButton.onClick.AddListener(OnStartGameClicked);
		}

		if(_optionsButton != null) {
			_optionsButton.onClick.AddListener(OnOptionsClicked);
		}

		if(_exitButton != null) {
			_exitButton.onClick.AddListener(OnExitClicked);
		}
	}

	#endregion

	private void OnResumeClicked() {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));
		LazySingleton<MainController>.Instance.NavigateToGame();
	}

	private void OnStartGameClicked() {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));

		if(LazySingleton<Blackboard>.Instance.HasSavegame()) {
			// The returned popup is kept in a field so the confirm and cancel handlers can later
			// unsubscribe from that same instance.
			_confirmOverwritePopup = Singleton<PopupsController>.Instance.ShowConfirmPopup("Game Already Started", "Are you sure you want to proceed with a new game? You will lose your current progress");
			_confirmOverwritePopup.OnConfirm += OnConfirmOverwriteSavegame;
			_confirmOverwritePopup.OnCancel += OnCancelOverwriteSavegame;
		} else {
			// With no savegame to lose, no confirmation is needed, so this does the same as the
			// confirm handler.
			LazySingleton<Blackboard>.Instance.GenerateSavegame();
			LazySingleton<MainController>.Instance.NavigateToStory();
		}
	}

	private void OnOptionsClicked() {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));
		Singleton<PopupsController>.Instance.ShowOptionsPopup();
	}

	private void OnExitClicked() {
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));
		Application.Quit();
	}

	private void OnConfirmOverwriteSavegame() {
		// Both handlers detach both subscriptions, so after either answer neither callback stays
		// attached to the popup.
		_confirmOverwritePopup.OnConfirm -= OnConfirmOverwriteSavegame;
		_confirmOverwritePopup.OnCancel -= OnCancelOverwriteSavegame;

		LazySingleton<Blackboard>.Instance.GenerateSavegame();
		LazySingleton<MainController>.Instance.NavigateToStory();
	}

	private void OnCancelOverwriteSavegame() {
		_confirmOverwritePopup.OnConfirm -= OnConfirmOverwriteSavegame;
		_confirmOverwritePopup.OnCancel -= OnCancelOverwriteSavegame;
	}
}
