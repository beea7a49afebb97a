/*
 * Menu state for the new-game intro: entering shows NewGamePanel and waits for OnIntroFinished,
 * which starts the new game through MainController; leaving hides the panel and unsubscribes.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;

public class NewGameMenuState : DefaultState<MenusController>
{
	
    public NewGameMenuState()
    {

    }

    public override void Start()
    {
		_context.NewGamePanel.Show();
		_context.NewGamePanel.OnIntroFinished += OnIntroFinished;
	}

    public override void End()
    {
		_context.NewGamePanel.Hide();
		_context.NewGamePanel.OnIntroFinished -= OnIntroFinished;
	}

	private void OnIntroFinished ()
	{
		Debug.Log("Intro Finished");
		LazySingleton<MainController>.Instance.NavigateToNewGame(true);
	}
}
