using GalneLor.Patterns;
using GalneLor.StatesSystem;

/// <summary>
/// The player's part of a turn: warrants are issued for the selected district until the turn is
/// finished.
/// </summary>
public class SelectActionPlayState : AnyState<PlayMainState>
{
    public override void Start()
    {
        MenusController menus = Singleton<MenusController>.Instance;
        menus.TurnControl.SetTurn(GameManager.Instance.Turn);
        GameManager.Instance.RefreshMap();
        menus.RefreshWarrantsList();

        menus.WarrantButton.onClick.AddListener(OnWarrantButtonClicked);
        menus.FinishTurnButton.onClick.AddListener(OnFinishTurnClicked);
    }

    public override void End()
    {
        MenusController menus = Singleton<MenusController>.Instance;
        menus.WarrantButton.onClick.RemoveListener(OnWarrantButtonClicked);
        menus.FinishTurnButton.onClick.RemoveListener(OnFinishTurnClicked);
        menus.WarrantList.DeselectAllWarrants();
    }

    private void OnWarrantButtonClicked()
    {
        // Warrants are issued for the map's selected district, so without one nothing opens.
        if (GameManager.Instance.Map.SelectedDistrict != DistrictIndex.NONE)
        {
            Singleton<MenusController>.Instance.WarrantSelection.Show();
        }
    }

    private void OnFinishTurnClicked()
    {
        _machine.ChangeState();
    }
}
