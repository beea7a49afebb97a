/*
 * Menu state for active play: entering shows the in-game buttons and panels and wires the pause
 * button, and leaving hides them all and unwires it.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;


    public class PlayMenuState : DefaultState<MenusController>
    {
		
        public PlayMenuState()
        {

        }

        public override void Start()
        {
			// These are Buttons, so they are shown only if they carry a ShowHideUI.
			MenusController.ShowUIComponent(_context.PauseButton);
			MenusController.ShowUIComponent(_context.WarrantButton);
			MenusController.ShowUIComponent(_context.FinishTurnButton);

			_context.BottomBar.Show();
			_context.TurnControl.Show();
			_context.FoldersPanel.Show();
			_context.WarrantList.Show();

			// Re-enabled here because OnPauseButtonClicked disables it; the listener added here is
			// removed in End, so each entry adds one.
			_context.PauseButton.interactable = true;
			_context.PauseButton.onClick.AddListener(OnPauseButtonClicked);
		}

        public override void End()
        {
			MenusController.HideUIComponent(_context.PauseButton);
			MenusController.HideUIComponent(_context.WarrantButton);
			MenusController.HideUIComponent(_context.FinishTurnButton);

			_context.BottomBar.Hide();
			_context.TurnControl.Hide();
			_context.FoldersPanel.Hide();
			_context.WarrantList.Hide();

			_context.PauseButton.onClick.RemoveListener(OnPauseButtonClicked);
		}

		void OnPauseButtonClicked()
		{
			LazySingleton<MainController>.Instance.NavigateToPauseGame();
			_context.PauseButton.interactable = false;
		}
    }
