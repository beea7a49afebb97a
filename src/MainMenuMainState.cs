/*
 * Main-menu state: on entry it shows the menu screen and plays the Start sound connection, the
 * same one NavigateToMainMenu plays.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;
using Prime31.TransitionKit;

public class MainMenuMainState : DefaultState<MainController>
{
    #region INHERITANCE METHODS

    public override void Start()
    {
        Singleton<MenusController>.Instance.SetMainMenuScreen();
        SoundManager.PlayConnection("Start");
    }
    #endregion
}
