/*
 * Sets up the session by reusing the Blackboard savegame or generating one, handing it to
 * GameManager and broadcasting the start_game tutorial event, then moves to gameplay on its first
 * Reason.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;

public class PrepareGameMainState : DefaultState<MainController>
{
    #region PRIVATE MEMBERS
    TimeHelper.TimerTask _preparingGameTask;
    #endregion


    #region INHERITANCE METHODS

    public override void Start()
    {
        if (!Blackboard.Instance.HasSavegame())
        {
            Blackboard.Instance.GenerateSavegame();
        }

        GameManager.Instance.StartGame(Blackboard.Instance.GetSavegame());
        NotificationCenter.Broadcast("TUTORIAL_EVENT", "start_game");
    }

    public override void Reason()
    {
        _machine.ChangeState<PlayMainState>();
    }
    #endregion

}
