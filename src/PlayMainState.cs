/*
 * Gameplay state of the main flow. While it is active it shows the game screen and the map, sends
 * district and suspect selections to the info panels, and runs a nested sequential machine that
 * goes from action selection to processing. Each frame it updates that machine and lets
 * GameManager check tutorials. Reason ends the game on a loss or a win by marking it finished,
 * autosaving and navigating to game over.
 */
using GalneLor.Helpers;
using GalneLor.Patterns;
using GalneLor.StatesSystem;
using UnityEngine;

public class PlayMainState : DefaultState<MainController>
{
    private SequentialStateMachine<PlayMainState> _turnStateMachine;

    /// <summary>
    /// Each entry rebuilds the turn machine and subscribes to district and suspect selection; End unsubscribes
    /// to avoid duplicate handlers after a pause.
    /// </summary>
    public override void Start()
    {
        Singleton<MenusController>.Instance.SetGameScreen();
        GameManager.Instance.Map.Show();
        GameManager.Instance.Map.MapInputSystem.enabled = true;
        GameManager.Instance.Map.OnDistrictSelected += OnDistricSelected;
        Singleton<MenusController>.Instance.FoldersPanel.OnSuspectSelected += OnSuspectSelected;
        TimeHelper.isPaused = false;

        // Iniciar máquina de estado para el control del jugador
        _turnStateMachine = new SequentialStateMachine<PlayMainState>(this);
        _turnStateMachine.AddState(new SelectActionPlayState());
        _turnStateMachine.AddState(new ProcessActionPlayState());

        // Called after both turn states are added, so both are registered when the sequence
        // starts.
        _turnStateMachine.ChangeState();
    }

    public override void End()
    {
        // Clearing the selection and disabling input here stops map clicks while paused or on the
        // game-over screen.
        GameManager.Instance.Map.SelectedDistrictButton = null;
        GameManager.Instance.Map.MapInputSystem.enabled = false;
        GameManager.Instance.Map.OnDistrictSelected -= OnDistricSelected;
        Singleton<MenusController>.Instance.FoldersPanel.OnSuspectSelected -= OnSuspectSelected;
    }

    public override void Update(float deltaTime)
    {
        _turnStateMachine.Update(deltaTime);
        GameManager.Instance.UpdateGameState();
    }

    public override void Reason()
    {
        // The loss check comes before the win check, and both can be true in the same pass. Each
        // path marks the game finished before autosaving, so the saved copy carries that flag.
        if (GameManager.Instance.HasLostGame())
        {
            GameManager.Instance.SetGameAsFinished();
            GameManager.Instance.AutosaveGame();
            MainController.Instance.NavigateToGameOver();
        }
        if (GameManager.Instance.HasWinGame())
        {
            GameManager.Instance.SetGameAsFinished();
            GameManager.Instance.AutosaveGame();
            MainController.Instance.NavigateToGameOver();
        }
    }
    #region CALLBACKS

    void OnDistricSelected(DistrictIndex index)
    {
        Singleton<MenusController>.Instance.ShowDistrictInfo(index);
    }
    void OnSuspectSelected(SuspectState suspect)
    {
        Singleton<MenusController>.Instance.ShowSuspectInfo(suspect);
    }

    #endregion
}
