using UnityEngine;
using GalneLor.Patterns;
using GalneLor.StatesSystem;
using GalneLor.Helpers;

/// <summary>
/// State for the game when is paused before to back to the game or go to the main menu.
/// </summary>
public class PauseMainState : DefaultState<MainController>
{
	#region INHERITANCE METHODS

	public override void Start ()
	{
		Singleton<MenusController>.Instance.SetPauseScreen();
		// Pauses the timers; PlayMainState and GameOverMainState clear the flag again.
		TimeHelper.isPaused = true;
	}

	#endregion
}
