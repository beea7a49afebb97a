/*
 * Shows the game-over screen and clears TimeHelper's pause flag, which PauseMainState sets on
 * entry.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;

public class GameOverMainState : DefaultState<MainController>
{
    #region INHERITANCE METHODS

    public override void Start()
    {
        TimeHelper.isPaused = false;
        Singleton<MenusController>.Instance.SetGameOverScreen();
    }
    #endregion

}
