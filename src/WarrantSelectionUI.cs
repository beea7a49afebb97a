/*
 * Warrant selection panel for the district currently selected on the map. Each action button
 * handler first invokes OnSelectedWarrant. It then has the GameManager generate a player turn
 * action of a fixed type for that district, rebuilds the warrant list from the player's actions
 * for the current turn, marks the new action selected, and hides the panel. Cancel only invokes
 * OnCancelled and hides. The buttons are public fields, and each one is wired in Awake only when
 * assigned.
 */
using System;
using GalneLor.Patterns;
using UnityEngine;
using UnityEngine.UI;

public class WarrantSelectionUI : ShowHideUI
{
    /// <summary>
    /// These are plain delegate fields rather than events, so outside code can assign or invoke
    /// them directly; both are null-checked before invoking.
    /// </summary>
    public Action OnSelectedWarrant;
    public Action OnCancelled;
    public Button investigateButton;
    public Button interrogateButton;
    public Button captureButton;
    public Button repressionButton;
    public Button workRepressionButton;
    public Button propagandaButton;
    public Button cancelButton;

    protected override void Awake()
    {
        base.Awake();

        // Unassigned buttons are skipped, so a layout can leave any of them out without an
        // exception here.
        if (investigateButton != null) investigateButton.onClick.AddListener(OnInvestigateClick);
        if (interrogateButton != null) interrogateButton.onClick.AddListener(OnInterrogateClick);
        if (captureButton != null) captureButton.onClick.AddListener(OnCaptureClick);
        if (repressionButton != null) repressionButton.onClick.AddListener(OnRepressionClick);
        if (workRepressionButton != null) workRepressionButton.onClick.AddListener(OnWorkRepressionClick);
        if (propagandaButton != null) propagandaButton.onClick.AddListener(OnPropagandaClick);
        if (cancelButton != null) cancelButton.onClick.AddListener(OnCancelButtonClick);
    }

    public void OnInvestigateClick()
    {
        // This runs before the action is generated and before the panel hides.
        if (OnSelectedWarrant != null) OnSelectedWarrant();

        // The target is whichever district the map has selected at click time.
        ActionState action = Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.InvestigateDistrict,
            Singleton<GameManager>.Instance.Map.SelectedDistrict, FactionIndex.Player);
        // The list is rebuilt from all of the player's actions this turn, so the new action is
        // among its entries before it is marked selected.
        Singleton<MenusController>.Instance.WarrantList.PopulateList(Singleton<GameManager>.Instance.GetFactionTurnActions(FactionIndex.Player, Singleton<GameManager>.Instance.Turn));
        // Selection uses the ActionState returned by GenerateTurnAction above.
        Singleton<MenusController>.Instance.WarrantList.SetWarrantSelected(action);

        // Hiding comes last, after the warrant list has already been updated.
        Hide();
    }

    public void OnInterrogateClick()
    {
        if (OnSelectedWarrant != null) OnSelectedWarrant();

        // This follows the same sequence as OnInvestigateClick, with an InterrogateSuspect action.
        ActionState action = Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.InterrogateSuspect,
            Singleton<GameManager>.Instance.Map.SelectedDistrict, FactionIndex.Player);
        Singleton<MenusController>.Instance.WarrantList.PopulateList(Singleton<GameManager>.Instance.GetFactionTurnActions(FactionIndex.Player, Singleton<GameManager>.Instance.Turn));
        Singleton<MenusController>.Instance.WarrantList.SetWarrantSelected(action);

        Hide();
    }

    public void OnCaptureClick()
    {
        if (OnSelectedWarrant != null) OnSelectedWarrant();

        // This follows the same sequence as OnInvestigateClick, with an ArrestSuspect action.
        ActionState action = Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.ArrestSuspect,
            Singleton<GameManager>.Instance.Map.SelectedDistrict, FactionIndex.Player);
        Singleton<MenusController>.Instance.WarrantList.PopulateList(Singleton<GameManager>.Instance.GetFactionTurnActions(FactionIndex.Player, Singleton<GameManager>.Instance.Turn));
        Singleton<MenusController>.Instance.WarrantList.SetWarrantSelected(action);

        Hide();
    }

    public void OnRepressionClick()
    {
        if (OnSelectedWarrant != null) OnSelectedWarrant();

        // This follows the same sequence as OnInvestigateClick, with an IncrementInfluence action.
        ActionState action = Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.IncrementInfluence,
            Singleton<GameManager>.Instance.Map.SelectedDistrict, FactionIndex.Player);
        Singleton<MenusController>.Instance.WarrantList.PopulateList(Singleton<GameManager>.Instance.GetFactionTurnActions(FactionIndex.Player, Singleton<GameManager>.Instance.Turn));
        Singleton<MenusController>.Instance.WarrantList.SetWarrantSelected(action);

        Hide();
    }

    public void OnWorkRepressionClick()
    {
        if (OnSelectedWarrant != null) OnSelectedWarrant();

        // This follows the same sequence as OnInvestigateClick, with an IncrementInfluence action.
        ActionState action = Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.IncrementInfluence,
            Singleton<GameManager>.Instance.Map.SelectedDistrict, FactionIndex.Player);
        Singleton<MenusController>.Instance.WarrantList.PopulateList(Singleton<GameManager>.Instance.GetFactionTurnActions(FactionIndex.Player, Singleton<GameManager>.Instance.Turn));
        Singleton<MenusController>.Instance.WarrantList.SetWarrantSelected(action);

        Hide();
    }

    public void OnPropagandaClick()
    {
        if (OnSelectedWarrant != null) OnSelectedWarrant();

        // This follows the same sequence as OnInvestigateClick, with an IncrementInfluence action.
        ActionState action = Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.IncrementInfluence,
            Singleton<GameManager>.Instance.Map.SelectedDistrict, FactionIndex.Player);
        Singleton<MenusController>.Instance.WarrantList.PopulateList(Singleton<GameManager>.Instance.GetFactionTurnActions(FactionIndex.Player, Singleton<GameManager>.Instance.Turn));
        Singleton<MenusController>.Instance.WarrantList.SetWarrantSelected(action);

        Hide();
    }
    
    public void OnCancelButtonClick()
    {
        // Cancelling generates no action and leaves the warrant list unchanged.
        if (OnCancelled != null) OnCancelled();

        Hide();
    }
}
