/*
 * Story state: on entry it shows the new-game menu screen; NavigateToStory leads here.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;

public class StoryMainState : DefaultState<MainController>
{
    #region INHERITANCE METHODS

    public override void Start()
    {
        Singleton<MenusController>.Instance.SetNewGameMenuScreen();
    }
    #endregion

}
