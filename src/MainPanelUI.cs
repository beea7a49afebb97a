/*
 * Main menu panel that wires its buttons in Awake. On each show it displays Continue only when the
 * Blackboard holds a savegame that is not finished. New Game with such a savegame opens a confirm
 * popup whose handlers unsubscribe themselves on either answer. Otherwise, or after confirming, it
 * generates a fresh savegame and navigates to the story. Each button click first plays the Click
 * sound.
 */
using GalneLor.Patterns;
using UnityEngine;
using UnityEngine.UI;

public class MainPanelUI : ShowHideUI
{
	[SerializeField]
	private Button _continueButton;
	[SerializeField]
	private Button _newGameButton;
	[SerializeField]
	private Button _optionsButton;
	[SerializeField]
	private Button _exitButton;

    /// <summary>
    /// Popup from the most recent overwrite prompt, kept so its confirm and cancel handlers can
    /// later unsubscribe from it.
    /// </summary>
    ConfirmPopup _confirmOverwritePopup;

	protected override void Awake()
	{
		base.Awake();

		if (_continueButton != null)
        {
            _continueButton.onClick.AddListener(OnContinueClicked);
        }

        if (_newGameButton != null)
			_newGameButton.onClick.AddListener(OnStartGameClicked);

		if (_optionsButton != null)
			_optionsButton.onClick.AddListener(OnOptionsClicked);

		if (_exitButton != null)
			_exitButton.onClick.AddListener(OnExitClicked);
	}

    /// <summary>
    /// This runs on every show, so Continue appears or disappears as the savegame state changes
    /// between visits.
    /// </summary>
    protected override void ShowStarted()
    {
        base.ShowStarted();

        //Check if there is a savegame
        _continueButton.gameObject.SetActive(Blackboard.Instance.HasSavegame() && !Blackboard.Instance.GetSavegame().isFinished);
    }

    private void OnContinueClicked()
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));
		// Continuing passes true here, while New Game instead navigates to the story.
		MainController.Instance.NavigateToNewGame(true);
	}

    private void OnStartGameClicked()
    {
        SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));

        // This is the same test that decides Continue's visibility, so the prompt appears exactly
        // when Continue is shown.
        if (Blackboard.Instance.HasSavegame() && !Blackboard.Instance.GetSavegame().isFinished)
        {
            //Show confirm overwrite savegame
            _confirmOverwritePopup = PopupsController.Instance.ShowConfirmPopup("Game Already Started", "Are you sure you want to proceed with a new game? You will lose your current progress");
            _confirmOverwritePopup.OnConfirm += OnConfirmOverwriteSavegame;
            _confirmOverwritePopup.OnCancel += OnCancelOverwriteSavegame;
        }
        else
        {
            Blackboard.Instance.GenerateSavegame();
            MainController.Instance.NavigateToStory();
        }
    }

	private void OnOptionsClicked()
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));
		PopupsController.Instance.ShowOptionsPopup();
	}

	private void OnExitClicked()
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Click"));
		Application.Quit();
	}

    private void OnConfirmOverwriteSavegame()
    {
        // Both handlers are removed whichever answer arrives, so this popup cannot call back into
        // the panel again.
        _confirmOverwritePopup.OnConfirm -= OnConfirmOverwriteSavegame;
        _confirmOverwritePopup.OnCancel -= OnCancelOverwriteSavegame;

        //Generate a new savegame
        Blackboard.Instance.GenerateSavegame();
        MainController.Instance.NavigateToStory();
    }

    private void OnCancelOverwriteSavegame()
    {
        _confirmOverwritePopup.OnConfirm -= OnConfirmOverwriteSavegame;
        _confirmOverwritePopup.OnCancel -= OnCancelOverwriteSavegame;
    }
}
