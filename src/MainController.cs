/*
 * Drives the top-level flow of the program. A state machine that starts in a NoneState holds one
 * instance of each screen state, and the public Navigate methods ask for changes through
 * TransitionToState. Awake builds the machine and initializes the Blackboard. Start hides the map,
 * disables its input and enters the loading state, and Update passes each frame's delta time to
 * the active state. A faded transition delays the state change until the screen is obscured and
 * blocks any other navigation until then.
 */
using UnityEngine;
using GalneLor.StatesSystem;
using GalneLor.Patterns;
using GalneLor.Helpers;

/// <summary>
/// Navigation controller (main flow). 
/// Manages finite states for handling menus navigation.
/// </summary>
public class MainController : LazySingleton<MainController>
{
    #region PRIVATE MEMBERS
    /// <summary>
    /// True only between starting a fade and the screen becoming obscured; while it is set, every
    /// navigation request is dropped.
    /// </summary>
    private bool isProcessingNavigation;
    TimeHelper.TimerTask loadingTask;
    TimeHelper.TimerTask preparingGameTask;

    StateMachine<MainController> _mainFlowStateMachine;
    #endregion


    #region INITIALIZATION & FINALIZATION

    void Awake()
    {
        isProcessingNavigation = false;
        Blackboard.Instance.InitializeAll();

        _mainFlowStateMachine = new StateMachine<MainController>(this, new NoneState<MainController>());
        _mainFlowStateMachine.AddState(new LoadingMainState());
        _mainFlowStateMachine.AddState(new WarningMainState());
        _mainFlowStateMachine.AddState(new MainMenuMainState());
        _mainFlowStateMachine.AddState(new StoryMainState());
        _mainFlowStateMachine.AddState(new PrepareGameMainState());
        _mainFlowStateMachine.AddState(new PlayMainState());
        _mainFlowStateMachine.AddState(new PauseMainState());
        _mainFlowStateMachine.AddState(new GameOverMainState());
    }

    void Start()
    {
        GameManager.Instance.Map.Hide();
        GameManager.Instance.Map.MapInputSystem.enabled = false;
        _mainFlowStateMachine.ChangeState<LoadingMainState>();
    }
    #endregion

    #region GAMEFLOW

    void Update()
    {
        // Delegate the update to the active state machine
        _mainFlowStateMachine.Update(Time.deltaTime);
    }

    void TransitionToState<T>(bool useFade, string soundConnection = "") where T : State<MainController>
    {
        // If AllowStateChange refuses the target, no sound plays and the state stays the same.
        if (isProcessingNavigation == false && _mainFlowStateMachine.AllowStateChange<T>())
        {
            if (!string.IsNullOrEmpty(soundConnection))
                SoundManager.PlayConnection(soundConnection);

            if (useFade)
            {
                // Declared before it is assigned so the lambda can unsubscribe itself, which makes
                // the handler run for only one obscure event.
                System.Action delegateComplete = null;
                delegateComplete = () =>
                {
                    Prime31.TransitionKit.TransitionKit.onScreenObscured -= delegateComplete;
                    _mainFlowStateMachine.ChangeState<T>();
                    isProcessingNavigation = false;
                };
                Prime31.TransitionKit.TransitionKit.onScreenObscured += delegateComplete;

                Prime31.TransitionKit.FadeTransition fade = new Prime31.TransitionKit.FadeTransition();
                Prime31.TransitionKit.TransitionKit.instance.transitionWithDelegate(fade);

                isProcessingNavigation = true;
            }
            else
            {
                // Without a fade the state changes at once and the navigation flag is never set.
                _mainFlowStateMachine.ChangeState<T>();
            }
        }
    }

    public void NavigateToWarning()
    {
        TransitionToState<WarningMainState>(true, "Start");
    }

    public void NavigateToMainMenu(bool fadeScreen)
    {
        TransitionToState<MainMenuMainState>(true, "Start");
    }

    public void NavigateToStory()
    {
        TransitionToState<StoryMainState>(true, "Game");
    }

    public void NavigateToNewGame(bool fadeScreen)
    {
        TransitionToState<PrepareGameMainState>(true, "Game");
        
    }

    public void NavigateToPauseGame()
    {
        // Uses no fade and no sound, so the pause screen appears at once; NavigateToGame also
        // skips the fade when resuming.
        TransitionToState<PauseMainState>(false, string.Empty);
    }

    public void NavigateToGame()
    {
        TransitionToState<PlayMainState>(false, "Game");
    }
    public void NavigateToGameOver()
    {
        TransitionToState<GameOverMainState>(true, "Ending");
    }
    #endregion


}
