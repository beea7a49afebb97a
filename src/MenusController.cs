/*
 * Central holder for the menu UI: it exposes every serialized panel and button through read-only
 * properties and runs a StateMachine of menu states that read those properties through their
 * context. Awake registers seven states on a machine that starts in NoneState, Update ticks it
 * each frame, and the Set...Screen methods switch between states by type. The remaining methods
 * forward district, suspect and warrant requests to the matching panels.
 */
using UnityEngine;
using UnityEngine.UI;
using GalneLor.Patterns;
using GalneLor.StatesSystem;


public class MenusController : Singleton<MenusController>
{
	[SerializeField]
	private Canvas _canvas;
	
	[SerializeField]
	private GraphicRaycaster _canvasRaycaster;
	
	//Screens
	[SerializeField]
	private SymelinLoadingPanelUI _symelinLoadingPanel;
	
	[SerializeField]
	private WarningPanelUI _warningPanel;
	
	[SerializeField]
	private ShowHideUI _mainBackground;
	
	[SerializeField]
	private NewGamePanelUI _newGamePanel;

	[SerializeField]
	private GameOverPanelUI _gameOverPanel;

	[SerializeField]
	private Button _pauseButton;

	[SerializeField]
	private TurnControlUI _turnControl;

	[SerializeField]
	private ReportPanelUI _reportPanel;

	[SerializeField]
	private Button _finishTurnButton;

	[SerializeField]
	private Button _warrantButton;

	[SerializeField]
	private WarrantSelectionUI _warrantSelection;
	
	[SerializeField]
	private ShowHideUI _bottomBar;

	[SerializeField]
	private MainPanelUI _mainPanel;
	
	[SerializeField]
	private PausePanelUI _pausePanel;
	
	[SerializeField]
	private FoldersPanelUI _foldersPanel;

	[SerializeField]
	private WarrantListUI _warrantList;
	
	[SerializeField]
	private WarrantInfoUI _warrant;

	[SerializeField]
	private WarrantGeneratorPoolUI _warrantGeneratorPool;

	/// <summary>
	/// Created in Awake; Update and every Set...Screen method go through it.
	/// </summary>
	private StateMachine<MenusController> _menuStateMachine;

	public Canvas Canvas 
	{ 
		get 
		{
			return _canvas;
		} 
	}
	
	public GraphicRaycaster CanvasRaycaster 
	{ 
		get 
		{
			return _canvasRaycaster;
		} 
	}
	
	public SymelinLoadingPanelUI SymelinLoadingPanel
	{
		get
		{
			return _symelinLoadingPanel;
		}
	}

	public WarningPanelUI WarningPanel
	{
		get
		{
			return _warningPanel;
		}
	}
	
	public ShowHideUI MainBackground
	{
		get
		{
			return _mainBackground;
		}
	}
	
	public NewGamePanelUI NewGamePanel
	{
		get
		{
			return _newGamePanel;
		}
	}

	public GameOverPanelUI GameOverPanel
	{
		get
		{
			return _gameOverPanel;
		}
	}

	public Button PauseButton
	{
		get
		{
			return _pauseButton;
		}
	}

	public TurnControlUI TurnControl
	{
		get
		{
			return _turnControl;
		}
	}

	public ReportPanelUI ReportPanel
	{
		get
		{
			return _reportPanel;
		}
	}
	public Button FinishTurnButton
	{
		get
		{
			return _finishTurnButton;
		}
	}

	public Button WarrantButton
	{
		get
		{
			return _warrantButton;
		}
	}

	public WarrantSelectionUI WarrantSelection
	{
		get
		{
			return _warrantSelection;
		}
	}

	public ShowHideUI BottomBar
	{
		get
		{
			return _bottomBar;
		}
	}
	public MainPanelUI MainPanel
	{
		get
		{
			return _mainPanel;
		}
	}
	public PausePanelUI PausePanel
	{
		get
		{
			return _pausePanel;
		}
	}
	public FoldersPanelUI FoldersPanel
	{
		get
		{
			return _foldersPanel;
		}
	}

	public WarrantListUI WarrantList
	{
		get
		{
			return _warrantList;
		}
	}

	public WarrantInfoUI Warrant
	{
		get
		{
			return _warrant;
		}
	}

	public WarrantGeneratorPoolUI WarrantGeneratorPool
	{
		get
		{
			return _warrantGeneratorPool;
		}
	}

	void Awake ()
	{

		// ChangeState below names states only by type, so each type is added once.
		_menuStateMachine = new StateMachine<MenusController>(this, new NoneState<MenusController>());

		_menuStateMachine.AddState(new LoadingMenuState());
		_menuStateMachine.AddState(new WarningMenuState());
		_menuStateMachine.AddState(new MainMenuState());
		_menuStateMachine.AddState(new NewGameMenuState());
		_menuStateMachine.AddState(new PauseMenuState());
		_menuStateMachine.AddState(new PlayMenuState());
		_menuStateMachine.AddState(new GameOverMenuState());
	}

	// Update is called once per frame
	void Update () 
	{
		// Forwards the frame time so the current state can run per-frame logic.
		_menuStateMachine.Update(Time.deltaTime);
	}
	
	private void OnOptionsButtonClicked()
	{
		SoundManager.PlaySFX(SoundManager.LoadFromGroup("Buttons"));
		PopupsController.Instance.ShowOptionsPopup();
		
	}

	public void CleanScreen()
	{
		// Switches to the NoneState type the machine was built with, leaving none of the menu
		// states below active.
		_menuStateMachine.ChangeState<NoneState<MenusController>>();
	}

	public void SetLoadingScreen()
	{
		// Each Set...Screen call hands control to the machine, which moves from the current state
		// to the named one.
		_menuStateMachine.ChangeState<LoadingMenuState>();
	}

	public void SetWarningScreen()
	{
		_menuStateMachine.ChangeState<WarningMenuState>();
	}

	public void SetMainMenuScreen()
	{
		_menuStateMachine.ChangeState<MainMenuState>();
	}

	public void SetNewGameMenuScreen()
	{
		_menuStateMachine.ChangeState<NewGameMenuState>();
	}

	public void SetPauseScreen()
	{
		_menuStateMachine.ChangeState<PauseMenuState>();
	}

	public void SetGameScreen()
	{
		_menuStateMachine.ChangeState<PlayMenuState>();
	}

	public void SetGameOverScreen()
	{
		_menuStateMachine.ChangeState<GameOverMenuState>();
	}

	public void ShowDistrictInfo(DistrictIndex index)
	{
		// Fills the district folder before switching to it.
		FoldersPanel.SetDistrictInfo(index);
		FoldersPanel.SwitchToDistrictFolder();
	}

	public void ShowSuspectInfo(SuspectState suspect)
	{
		// Same pattern as ShowDistrictInfo, for the suspect folder.
		FoldersPanel.SetSuspectInfo(suspect);
		FoldersPanel.SwitchToSuspectFolder();
	}

	public void ShowWarrant(ActionState action)
	{
		WarrantGeneratorPool.ShowWarrant(action);
		// Broadcast after the pool has shown the warrant, with issue_warrant on TUTORIAL_EVENT;
		// HideWarrant sends warrant_done the same way.
		NotificationCenter.Broadcast<string>("TUTORIAL_EVENT", "issue_warrant");
	}

	public void HideWarrant(ActionState action)
	{
		WarrantGeneratorPool.HideWarrant(action);
		NotificationCenter.Broadcast<string>("TUTORIAL_EVENT", "warrant_done");
	}

	public void RefreshWarrantsList()
	{
		// Repopulates from the player faction's actions for GameManager's current Turn.
		WarrantList.PopulateList(GameManager.Instance.GetFactionTurnActions(FactionIndex.Player, GameManager.Instance.Turn));
	}

	public static void ShowUIComponent(Component uiComponent)
	{
	    // Looks for a ShowHideUI on the same GameObject and does nothing when there is none, which
	    // lets PlayMenuState pass plain Buttons.
	    ShowHideUI show = uiComponent.GetComponent<ShowHideUI>();
		if (show != null)
		{
			show.Show();
		}
	}

	public static void HideUIComponent(Component uiComponent)
	{
	    // Mirror of ShowUIComponent: components without a ShowHideUI are skipped.
	    ShowHideUI show = uiComponent.GetComponent<ShowHideUI>();
		if (show != null)
		{
			show.Hide();
		}
	}
}
