/*
 * Menu state for the game-over screen: entering shows GameOverPanel and listens for its OnSkip,
 * and leaving hides the panel and removes that handler.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;


    public class GameOverMenuState : DefaultState<MenusController>
    {
		
        public GameOverMenuState()
        {

        }

        public override void Start()
        {
			_context.GameOverPanel.Show();
			_context.GameOverPanel.OnSkip += SkipGameOver;
		}

        public override void End()
        {
			_context.GameOverPanel.Hide();
			_context.GameOverPanel.OnSkip -= SkipGameOver;
	    }

		void SkipGameOver()
		{
			LazySingleton<MainController>.Instance.NavigateToMainMenu(true);
		}
    }
