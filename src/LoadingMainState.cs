/*
 * The first main-flow state, entered from MainController.Start; on entry it switches the menus to
 * the loading screen.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;

public class LoadingMainState : DefaultState<MainController>
{

    #region PRIVATE MEMBERS
    TimeHelper.TimerTask _loadingTask;
    #endregion


    #region INHERITANCE METHODS

    public override void Start()
    {
        Singleton<MenusController>.Instance.SetLoadingScreen();
    }

    #endregion

}
