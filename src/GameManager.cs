/*
 * Holds the running GameState and applies the game's rules to it. UI and AI code queue ActionState
 * entries into the current turn's list through GenerateTurnAction, SetActionForTurn or the AI
 * agent, and ProcessTurn later resolves that list in order, changing district influence and
 * suspect districts and statuses. Turn is always the last index of turnsActions, so queuing,
 * removing and processing all use the newest list until CreateNewTurn runs at the end of
 * processing. StartGame must come before most members, which read _currentGame without a null
 * check; the query helpers yield nothing or return a default when no game is loaded. The same 0.6
 * influence threshold decides player control and gates arrests, investigations and the loss check.
 */
using GalneLor.Helpers;
using GalneLor.Patterns;
using DialogueSystem;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Store the selected state of each action
/// and when the player turn is done 
/// process the actions
/// </summary>
public class GameManager : Singleton<GameManager>
{
    #region Singleton Object References

    public Camera GameCamera;
    [SerializeField]
    private AIAgent _aiAgent;
    [SerializeField]
    private MapManager _map;

    #endregion

    #region Game Setup

    public MapManager Map
    {
        get { return _map; }
    }
    #endregion

    #region PRIVATE MEMBERS
    /// <summary>
    /// Set by StartGame and never cleared in this class. Every gameplay method reads and changes
    /// this one object, and AutosaveGame serializes it.
    /// </summary>
    GameState _currentGame;
    #endregion


    #region Initialization
    void Awake()
    {
       
    }

    #endregion

    #region Gameplay

    public int Turn
    {
        // This is the index of the last entry in turnsActions, so three turn lists give Turn 2. An
        // empty turnsActions gives -1.
        get { return _currentGame.turnsActions.Count-1; }
    }

    /// <summary>
    /// Raised once per ProcessTurnCoroutine, after CreateNewTurn has run, so subscribers that read
    /// Turn see the index it leaves.
    /// </summary>
    public event Action OnTurnProcessed;
    public void StartGame(GameState game)
    {
        _currentGame = game;
    }

    public void FinishGame()
    {

    }

    public void CleanGame()
    {
        NotificationCenter.Cleanup();
    }

    public void ContinueGame()
    {

    }

    public void ProcessTurn()
    {
        // Runs as a coroutine on this component, so turn creation and OnTurnProcessed happen at
        // least one frame after this call returns.
        StartCoroutine(ProcessTurnCoroutine());
    }

    public IEnumerator ProcessTurnCoroutine()
    {
        // Actions resolve in the order they were added, so an action can change influence or a
        // status that a later action in the same turn reads. For example, a player
        // IncrementInfluence queued before an ArrestSuspect raises the influence the arrest rolls
        // against.
        foreach (ActionState action in _currentGame.turnsActions[Turn])
        {
            ProcessAction(action);
        }
        // Waits one frame between resolving the actions and creating the next turn.
        yield return null;
        _currentGame.CreateNewTurn();

        if (OnTurnProcessed != null)
        {
            OnTurnProcessed();
        }
    }




    public void GenerateIATurnActions()
    {
        // Picks suspects by position from the end of the list (last, second-last, fourth-last,
        // third-last), so there must be at least four suspects.
        _aiAgent.CreateInfluencerAction(_currentGame.suspects[_currentGame.suspects.Count - 1], 0);
        _aiAgent.CreateReleaseAction(_currentGame.suspects[_currentGame.suspects.Count - 2]);
        _aiAgent.CreateInfluencerAction(_currentGame.suspects[_currentGame.suspects.Count - 4],1);
        _aiAgent.CreateFleeAction(_currentGame.suspects[_currentGame.suspects.Count - 3]);
    }

    
    public void SetActionForTurn(ActionType actionType, DistrictIndex districtIndex, FactionIndex factionType)
    {
        // Unlike GenerateTurnAction, this sets no suspect or officer name and does not return the
        // new entry.
        _currentGame.turnsActions[Turn].Add(new ActionState { action = actionType, district = districtIndex, faction = factionType });
    }

    /// <summary>
    /// Applies one queued action to the game state. Each case reads the district's influence at the
    /// moment it runs, and an action type with no case here has no effect.
    /// </summary>
    private void ProcessAction(ActionState action)
    {
        switch (action.action)
        {
            case ActionType.ArrestSuspect:

                // Arrests only work in player-controlled districts and only on suspects between
                // Localized and Captured; success chance equals the district influence. A warrant
                // with no suspect arrests nobody.
                if (_currentGame.districts[(int)action.district].currentInfuence >= 0.6f)
                {
                    SuspectState suspect = GetSuspect(action.suspect);
                    if (suspect != null && suspect.status >= SuspectGameStatus.Localized && suspect.status < SuspectGameStatus.Captured)
                    {
                        bool result = RandomHelper.ProbabilityCheckWithRoll(_currentGame.districts[(int)action.district].currentInfuence);
                        if (result)
                        {
                            suspect.status = SuspectGameStatus.Captured;
                            NotificationCenter.Broadcast("TUTORIAL_EVENT", "arrest_success");
                        }
                        else
                        {
                            // A failed roll marks the suspect Pursued, so
                            // GetDistrictSupportingSuspectsCount stops counting it.
                            suspect.status = SuspectGameStatus.Pursued;
                        }
                    }
                }
                break;

            case ActionType.IncrementInfluence:

                float newInfluace = _currentGame.districts[(int)action.district].currentInfuence;
                if (action.faction == FactionIndex.Player)
                {
                    newInfluace += 0.1f;

                    // The window catches only the step that lands on 1.0 before clamping. From
                    // 0.95 the value becomes 1.05, which broadcasts and is then clamped to 1.0;
                    // the next increment gives 1.1, which does not broadcast.
                    if (newInfluace >= 1.0f && newInfluace < 1.1f)
                    {
                        NotificationCenter.Broadcast("TUTORIAL_EVENT", "influence_restored1");
                        NotificationCenter.Broadcast("TUTORIAL_EVENT", "influence_restored2");
                    }
                }
                else
                {
                    // Rebel influence loss is 0.1 per supporting suspect in the district, so 0.5
                    // with three of them drops to 0.2. With none the value stays the same, but
                    // influence_lost is still broadcast.
                    newInfluace -= 0.1f * GetDistrictSupportingSuspectsCount(action.district);
                    NotificationCenter.Broadcast("TUTORIAL_EVENT", "influence_lost");
                }
                // Clamp01 keeps stored influence within 0..1 whatever the step size.
                _currentGame.districts[(int)action.district].currentInfuence = Mathf.Clamp01(newInfluace);
                break;

            case ActionType.InterrogateSuspect:
                Debug.LogWarning("Processing ActionType.InterrogateSuspect not implemented");
                break;

            case ActionType.InvestigateDistrict:
                if (_currentGame.districts[(int)action.district].currentInfuence >= 0.6f)
                {
                    // Only None and All are passed as candidates, so a newly localized suspect
                    // starts with either nothing known or everything known.
                    SuspectCluesKnownType[] knownTypes = new SuspectCluesKnownType[] { SuspectCluesKnownType.None, SuspectCluesKnownType.All };
                    foreach (SuspectState suspect in GetDistrictSuspects(action.district))
                    {
                        // Each Unknown suspect in the district rolls separately against the
                        // influence, so one investigation can localize several suspects or none.
                        if (suspect.status == SuspectGameStatus.Unknown)
                        {
                            bool result = RandomHelper.ProbabilityCheckWithRoll(_currentGame.districts[(int)action.district].currentInfuence);
                            if (result)
                            {
                                suspect.status = SuspectGameStatus.Localized;
                                suspect.SetKnown(RandomHelper.RandomEnumValue<SuspectCluesKnownType>(knownTypes));
                                NotificationCenter.Broadcast("TUTORIAL_EVENT", "investigation_success");
                            }
                        }
                    }
                }
                break;

            case ActionType.MoveToDistrict:
                // The GenerateTurnAction overload without a suspect stores -1, which reaches this
                // branch and is logged as an error.
                if (action.suspect >= 0)
                {
                    PerformSuspectDistrictMovement(action.suspect, action.district);
                }
                else
                {
                    Debug.LogError("Trying to process move to district action to a negative suspect index");
                }
                break;

            case ActionType.FleeFromDistrict:
                for (int s = 0; s < _currentGame.suspects.Count; s++)
                {
                    SuspectState suspect = _currentGame.suspects[s];
                    // Captured suspects stay where they are. Every other suspect in the district
                    // rolls on its own with chance 1 - influence (0.7 at influence 0.3), and a
                    // success moves it to a random neighbour and resets it to Unknown.
                    if (suspect.district == action.district && suspect.status < SuspectGameStatus.Captured)
                    {
                        bool result = RandomHelper.ProbabilityCheckWithRoll(1.0f - _currentGame.districts[(int)action.district].currentInfuence);
                        if (result)
                        {
                            PerformSuspectDistrictMovement(s, Map.GetRandomNeighbour(action.district));
                        }
                    }
                }
                break;

            case ActionType.AssaultDistrictPrison:
                // Counted once before the loop, so prisoners freed by this action do not change
                // the odds for the rest.
                int districtSupportingSuspects = GetDistrictSupportingSuspectsCount(action.district);
                foreach (SuspectState suspect in GetDistrictSuspects(action.district))
                {
                    if (suspect.status == SuspectGameStatus.Captured)
                    {
                        // The chance is 1 - influence plus 0.1 per supporting suspect, so
                        // influence 0.7 with two supporters gives 0.5.
                        bool result = RandomHelper.ProbabilityCheckWithRoll(1.0f - _currentGame.districts[(int)action.district].currentInfuence + 0.1f * districtSupportingSuspects);
                        if (result)
                        {
                            // A freed prisoner becomes Unknown, the status InvestigateDistrict
                            // looks for.
                            suspect.status = SuspectGameStatus.Unknown;
                        }
                    }
                }
                break;
        }
    }


    public IEnumerable<ActionState> GetFactionTurnActions(FactionIndex index, int turn)
    {
        // This is a lazy iterator: the filter runs only when the result is enumerated, against the
        // list as it is at that time. The turn index is not range-checked.
        if (_currentGame != null && _currentGame.turnsActions[turn]!=null)
            for (int i = 0; i < _currentGame.turnsActions[turn].Count; i++)
            {
                if (_currentGame.turnsActions[turn][i].faction == index)
                    yield return _currentGame.turnsActions[turn][i];

            }
    }


    public ActionState GenerateTurnAction(ActionType actionType, DistrictIndex districtIndex, FactionIndex factionType)
    {
        // Passes -1 as the suspect index, which GetSuspect turns into null and MoveToDistrict
        // rejects.
        return GenerateTurnAction(actionType, districtIndex, -1, factionType);
    }
    /// <summary>
    /// Each call loads the three name tables and picks a random gender, a first name and a family
    /// name, stored as "Lt. First Last". Random.Range with int bounds excludes the upper bound, so
    /// row indices run from 0 to count - 1. The entry is appended to the current turn and returned,
    /// so the caller can later hand it to RemoveTurnAction.
    /// </summary>
    public ActionState GenerateTurnAction(ActionType actionType, DistrictIndex districtIndex, int suspectIndex, FactionIndex factionType)
    {
        StringDB MaleNamesDB = GameData<StringDB, StringData>.Load("ManNamesDB");
        StringDB FemaleNamesDB = GameData<StringDB, StringData>.Load("WomanNamesDB");
        StringDB FamilyNamesDB = GameData<StringDB, StringData>.Load("FamilyNamesDB");

        int totalMaleNames = MaleNamesDB.GetDataRowsCount();
        int totalFemaleNames = FemaleNamesDB.GetDataRowsCount();
        int totalFamilyNames = FamilyNamesDB.GetDataRowsCount();

        SuspectGender gender = RandomHelper.RandomEnumValue<SuspectGender>();
        string firstName = gender == SuspectGender.Male ? MaleNamesDB.GetRowData(UnityEngine.Random.Range(0, totalMaleNames)).stringValue : FemaleNamesDB.GetRowData(UnityEngine.Random.Range(0, totalFemaleNames)).stringValue;
        string lastName = FamilyNamesDB.GetRowData(UnityEngine.Random.Range(0, totalFamilyNames)).stringValue;

        ActionState actionGenerated = new ActionState
        {
            action = actionType,
            district = districtIndex,
            suspect = suspectIndex,
            faction = factionType,

            officerName = "Lt. " + firstName + " " + lastName,
        };

        Debug.Log("Generated " + factionType + " action of type: " + actionType + " to district: " + districtIndex + " with suspect: " + suspectIndex);
        _currentGame.turnsActions[Turn].Add(actionGenerated);
        return actionGenerated;
    }

    public void RemoveTurnAction(ActionState action)
    {
        // Removes only from the current turn's list, so entries from earlier turns are not found
        // here.
        _currentGame.turnsActions[Turn].Remove(action);
    }

    public void RefreshMap()
    {
        // Pushes each district's influence to the map by position, which relies on the order of
        // the districts list matching the DistrictIndex values.
        for (int i = 0; i < _currentGame.districts.Count; i++)
        {
            _map.SetDistrictInfluence((DistrictIndex)i, _currentGame.districts[i].currentInfuence);
        }
    }
    public DistrictState GetDistrictState(DistrictIndex index)
    {
        return _currentGame.districts[(int)index];
    }

    public FactionIndex GetDistrictController(DistrictIndex index)
    {
        // There are three bands: Rebels at or below 0.4, None above 0.4 and below 0.6, and Player
        // from 0.6. So 0.4 gives Rebels, 0.5 gives None and 0.6 gives Player.
        if (_currentGame.districts[(int)index].currentInfuence > 0.4f)
            if (_currentGame.districts[(int)index].currentInfuence >= 0.6f)
                return FactionIndex.Player;
            else
                return FactionIndex.None;
        else
            return FactionIndex.Rebels;
    }

    public IEnumerable<DistrictIndex> GetAvailableDistrictForAdvancedFactionActions(FactionIndex faction)
    {
        if (_currentGame!=null)
            for (int i = 0; i < _currentGame.districts.Count; i++)
            {
                // Passing FactionIndex.None yields the contested districts between the two
                // thresholds.
                if (GetDistrictController((DistrictIndex)i) == faction)
                    yield return (DistrictIndex)i;
            }
    }


    public IEnumerable<SuspectState> GetDistrictSuspects(DistrictIndex index)
    {
        if (_currentGame != null && _currentGame.suspects != null)
            for (int i = 0; i < _currentGame.suspects.Count; i++)
            {
                if (_currentGame.suspects[i].district == index)
                    yield return _currentGame.suspects[i];
            }
    }

    public int GetDistrictSupportingSuspectsCount(DistrictIndex index)
    {
        int count = 0;
        if (_currentGame != null && _currentGame.suspects != null)
            for (int i = 0; i < _currentGame.suspects.Count; i++)
            {
                // A suspect counts as supporting when it is in the district and its status is
                // ordered before Pursued. This count drives rebel influence loss and the odds of a
                // prison assault.
                if (_currentGame.suspects[i].district == index && _currentGame.suspects[i].status < SuspectGameStatus.Pursued)
                    count++;
            }
        return count;
    }

    public int GetDistrictSuspectsCount(DistrictIndex index)
    {
        int count = 0;
        if (_currentGame != null && _currentGame.suspects != null)
            for (int i = 0; i < _currentGame.suspects.Count; i++)
            {
                if (_currentGame.suspects[i].district == index)
                    count++;
            }
        return count;
    }

    public int GetDistrictSuspectsPrisonersCount(DistrictIndex index)
    {
        int count = 0;
        if (_currentGame != null && _currentGame.suspects != null)
            for (int i = 0; i < _currentGame.suspects.Count; i++)
            {
                if (_currentGame.suspects[i].district == index && _currentGame.suspects[i].status == SuspectGameStatus.Captured)
                    count++;
            }
        return count;
    }

    void PerformSuspectDistrictMovement(int suspectIndex, DistrictIndex targetDistrict)
    {
        _currentGame.suspects[suspectIndex].district = targetDistrict;
        // Every move resets the suspect to Unknown, so InvestigateDistrict has to localize it
        // again.
        _currentGame.suspects[suspectIndex].status = SuspectGameStatus.Unknown;
    }

    public int GetTotalSuspects()
    {
        return _currentGame.suspects.Count;
    }

    public SuspectState GetSuspect(int suspectIndex)
    {
        // Negative indices return null instead of indexing, and ArrestSuspect relies on this for
        // actions without a suspect. Indices past the end are not checked.
        if (suspectIndex >= 0)
            return _currentGame.suspects[suspectIndex];

        return null;
    }

    public int GetSuspectIndex(SuspectState suspect)
    {
        // Matches with == and returns -1 when the suspect is not in the list.
        return _currentGame.suspects.FindLastIndex(s => s == suspect);
    }


    public IEnumerable<SuspectState> GetAllPursuableSuspects()
    {
        if (_currentGame != null && _currentGame.suspects != null)
            for (int i = 0; i < _currentGame.suspects.Count; i++)
            {
                // A suspect is pursuable when it is Localized and its name clue is known.
                if (_currentGame.suspects[i].status == SuspectGameStatus.Localized && _currentGame.suspects[i].IsKnown(SuspectCluesKnownType.Name))
                    yield return _currentGame.suspects[i];
            }
    }

    public void UpdateGameState()
    {
        // Called every frame from PlayMainState.Update. A non-empty result is the event the
        // tutorial just processed, and recording it makes HasShownTutorial report it.
        string eventDone = TutorialManager.Instance.TryProcessTutorial();
        if (!string.IsNullOrEmpty(eventDone))
            _currentGame.shownTutorialsEvents.Add(eventDone);
    }

    public bool HasShownTutorial(string eventName)
    {
        // With no game loaded, every tutorial counts as already shown.
        if (_currentGame != null)
            return _currentGame.shownTutorialsEvents.Contains(eventName);
        else
            return true;
    }

    public bool HasLostGame()
    {
        bool atLeastOneDistrictControlled = false;
        // With no game loaded this reports a loss, because no district is found at or above 0.6.
        if (_currentGame != null)
            foreach (DistrictState district in _currentGame.districts)
            {
                if (district.currentInfuence >= 0.6f)
                {
                    atLeastOneDistrictControlled = true;
                    break;
                }
            }

        return !atLeastOneDistrictControlled;
    }

    public bool HasWinGame()
    {
        bool remainingTerrorists = false;
        // Only leaders are checked, so with no game or no leaders this reports a win.
        if (_currentGame != null)
            foreach (SuspectState suspect in _currentGame.suspects)
            {
                if (suspect.isLeader && suspect.status < SuspectGameStatus.Captured)
                {
                    remainingTerrorists = true;
                    break;
                }
            }

        return !remainingTerrorists;
    }

    // Marco el juego como terminado para no poder cargarlo más.
    public void SetGameAsFinished()
    {
        _currentGame.isFinished = true;
    }

    // Salvado automático del estado del juego
    public void AutosaveGame()
    {
        // Writes the whole GameState, including isFinished, so that flag has to be set before this
        // call when a game ends.
        SerializationHelper<GameState>.SaveXML(_currentGame);
    }
    #endregion

    #region Debug
    /// <summary>
    /// Editor debug view of this turn's rebel actions. Each one gets a coloured marker at its
    /// district, shifted right 0.1 units for each earlier rebel action in the same district, so the
    /// third one there sits at +0.2.
    /// </summary>
    public void OnDrawGizmos()
    {
        if (_currentGame != null)
        {
            List<int> districtActionCount = new List<int>(_currentGame.districts.Count);
            for (int i = 0; i < _currentGame.districts.Count; i++)
                districtActionCount.Add(0);

            foreach (ActionState action in _currentGame.turnsActions[Turn])
            {
                if (action.faction == FactionIndex.Rebels)
                {
                    switch (action.action)
                    {
                        case ActionType.IncrementInfluence:
                            Gizmos.color = Color.red;
                            Gizmos.DrawCube(Map.GetDistrictWorldPosition(action.district) + Vector3.right * (districtActionCount[(int)action.district] * 0.1f), Vector3.one * 0.5f);
                            break;

                        case ActionType.MoveToDistrict:
                            Gizmos.color = Color.magenta;
                            // The line starts at the suspect's district at draw time, so
                            // action.suspect has to be a valid index here.
                            Vector3 source = Map.GetDistrictWorldPosition(_currentGame.suspects[action.suspect].district);
                            Vector3 target = Map.GetDistrictWorldPosition(action.district) + Vector3.right * (districtActionCount[(int)action.district] * 0.1f);

                            Gizmos.DrawLine(source, target);
                            Gizmos.DrawCube(target, Vector3.one * 0.25f);
                            break;

                        case ActionType.AssaultDistrictPrison:
                            Gizmos.color = Color.black;
                            Gizmos.DrawCube(Map.GetDistrictWorldPosition(action.district) + Vector3.right * (districtActionCount[(int)action.district] * 0.1f), Vector3.one * 0.5f);
                            break;

                        case ActionType.FleeFromDistrict:
                            Gizmos.color = Color.cyan;
                            Gizmos.DrawCube(Map.GetDistrictWorldPosition(action.district) + Vector3.right * (districtActionCount[(int)action.district] * 0.1f), Vector3.one * 0.5f);
                            break;
                    }

                    // Incremented for every rebel action, including types that draw no marker, so
                    // those still take up an offset slot.
                    districtActionCount[(int)action.district]++;
                }
            }
        }
    }
    #endregion
}
