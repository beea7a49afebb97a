/*
 * Checks GameManager's turn resolution and the rebel AIAgent's choices against hand-built game
 * states. Most tests start from Quiet, place a few suspects with Place, queue orders with Order
 * and then call ResolveTurn. ResolveTurn processes the queued actions and advances one frame so
 * that deferred effects and notifications land before the assertions. Tutorial notifications are
 * collected through a NotificationCenter listener, so the tests can check both which events fired
 * and their order. The Rebel AI region asks the agent for a single decision and reads back the
 * last rebel action it queued for turn 0.
 */
using System.Collections.Generic;
using System.Linq;
using GalneLor.Patterns;
using UnityEngine;
using Xunit;

/// <summary>
/// GameManager's turn rules, the rebel AI's choices and the end of the game.
/// </summary>
public class GameRulesTests
{
    /// <summary>
    /// Every district at one influence, every suspect Pursued in UPT: neither supporters nor prisoners.
    /// </summary>
    private static GameState Quiet(float influence)
    {
        GameState game = TestGame.Scenario();
        game.districts.ForEach(d => d.currentInfuence = influence);
        game.suspects.ForEach(s => { s.district = DistrictIndex.UPT; s.status = SuspectGameStatus.Pursued; });
        return game;
    }

    private static SuspectState Place(GameState game, int index, DistrictIndex district, SuspectGameStatus status)
    {
        // The returned SuspectState is the live list entry, so a test can assert on it after the
        // turn resolves.
        game.suspects[index].district = district;
        game.suspects[index].status = status;
        return game.suspects[index];
    }

    private static List<string> ListenToTutorials()
    {
        List<string> events = new List<string>();
        // Every TUTORIAL_EVENT string broadcast from here on is appended in broadcast order.
        NotificationCenter.AddListener<string>("TUTORIAL_EVENT", events.Add);
        return events;
    }

    private static void Order(ActionType action, DistrictIndex district, int suspect, FactionIndex faction)
    {
        // Suspect -1 means the order names no suspect.
        GameManager.Instance.GenerateTurnAction(action, district, suspect, faction);
    }

    private static void ResolveTurn()
    {
        GameManager.Instance.ProcessTurn();
        // The extra frame lets effects scheduled during ProcessTurn run before the test asserts.
        Player.Frame();
    }

    [Fact]
    public void ArrestCapturesLocalizedSuspectsInControlledDistrictsOnly()
    {
        GameState game = Quiet(1f);
        List<string> events = ListenToTutorials();
        SuspectState localized = Place(game, 0, DistrictIndex.CHONP, SuspectGameStatus.Localized);
        SuspectState unknown = Place(game, 1, DistrictIndex.CHONP, SuspectGameStatus.Unknown);
        SuspectState elsewhere = Place(game, 2, DistrictIndex.OKS, SuspectGameStatus.Localized);
        // OKS drops to 0.59, just under the 0.6 needed for player control, so the arrest there
        // fails while CHONP at 1 succeeds.
        game.districts[(int)DistrictIndex.OKS].currentInfuence = 0.59f;
        Order(ActionType.ArrestSuspect, DistrictIndex.CHONP, 0, FactionIndex.Player);
        Order(ActionType.ArrestSuspect, DistrictIndex.CHONP, 1, FactionIndex.Player);
        Order(ActionType.ArrestSuspect, DistrictIndex.OKS, 2, FactionIndex.Player);
        // An arrest naming no suspect must change nothing.
        Order(ActionType.ArrestSuspect, DistrictIndex.CHONP, -1, FactionIndex.Player);
        ResolveTurn();

        Assert.Equal(SuspectGameStatus.Captured, localized.status);
        // Only a Localized suspect can be captured; an Unknown one in the same controlled district
        // stays Unknown.
        Assert.Equal(SuspectGameStatus.Unknown, unknown.status);
        Assert.Equal(SuspectGameStatus.Localized, elsewhere.status);
        Assert.Contains("arrest_success", events);
        // After one resolved turn the counter reads 1.
        Assert.Equal(1, GameManager.Instance.Turn);
    }

    [Fact]
    public void FailedArrestLeavesTheSuspectPursued()
    {
        GameState game = Quiet(0.6f);
        // A fixed seed makes the 20 arrests at exactly 0.6 influence repeatable, and the
        // assertions expect both outcomes among them.
        Random.InitState(7);
        for (int i = 0; i < 20; i++)
        {
            Place(game, i, DistrictIndex.WMR, SuspectGameStatus.Localized);
            Order(ActionType.ArrestSuspect, DistrictIndex.WMR, i, FactionIndex.Player);
        }
        ResolveTurn();
        Assert.Contains(game.suspects.Take(20), s => s.status == SuspectGameStatus.Pursued);
        Assert.Contains(game.suspects.Take(20), s => s.status == SuspectGameStatus.Captured);
    }

    [Fact]
    public void PlayerInfluenceRisesByATenthUpToFullAndRebelsLowerItPerSupporter()
    {
        GameState game = Quiet(0.7f);
        List<string> events = ListenToTutorials();
        game.districts[(int)DistrictIndex.NAL].currentInfuence = 0.95f;
        game.districts[(int)DistrictIndex.HFD].currentInfuence = 0.5f;
        Place(game, 0, DistrictIndex.OKS, SuspectGameStatus.Unknown);
        Place(game, 1, DistrictIndex.OKS, SuspectGameStatus.Localized);
        Place(game, 2, DistrictIndex.OKS, SuspectGameStatus.Unknown);
        Place(game, 3, DistrictIndex.OKS, SuspectGameStatus.Captured);
        Order(ActionType.IncrementInfluence, DistrictIndex.NAL, -1, FactionIndex.Player);
        Order(ActionType.IncrementInfluence, DistrictIndex.HFD, -1, FactionIndex.Player);
        Order(ActionType.IncrementInfluence, DistrictIndex.OKS, 0, FactionIndex.Rebels);
        Order(ActionType.IncrementInfluence, DistrictIndex.UTT, 0, FactionIndex.Rebels);
        ResolveTurn();

        // NAL goes 0.95 + 0.1 = 1.05 and is capped at 1. HFD goes 0.5 + 0.1 = 0.6.
        Assert.Equal(1f, game.districts[(int)DistrictIndex.NAL].currentInfuence);
        Assert.Equal(0.6f, game.districts[(int)DistrictIndex.HFD].currentInfuence, 4);
        // OKS loses 0.1 for each of its three uncaptured suspects, 0.7 − 0.3 = 0.4, while the
        // captured one does not count. UTT has no suspects and stays at 0.7.
        Assert.Equal(0.4f, game.districts[(int)DistrictIndex.OKS].currentInfuence, 4);
        Assert.Equal(0.7f, game.districts[(int)DistrictIndex.UTT].currentInfuence, 4);
        // One event is expected per order, in queue order, and each rebel order raises
        // influence_lost even where nothing changed.
        Assert.Equal(new[] { "influence_restored1", "influence_restored2", "influence_lost", "influence_lost" }, events);
    }

    [Fact]
    public void InvestigationLocalizesUnknownSuspectsWithNoCluesOrAll()
    {
        GameState game = Quiet(1f);
        // UTT at 0.5 is not player-controlled, so the investigation there finds nobody.
        game.districts[(int)DistrictIndex.UTT].currentInfuence = 0.5f;
        for (int i = 0; i < 8; i++) Place(game, i, DistrictIndex.WYL, SuspectGameStatus.Unknown);
        SuspectState pursued = Place(game, 8, DistrictIndex.WYL, SuspectGameStatus.Pursued);
        SuspectState hidden = Place(game, 9, DistrictIndex.UTT, SuspectGameStatus.Unknown);
        Order(ActionType.InvestigateDistrict, DistrictIndex.WYL, -1, FactionIndex.Player);
        Order(ActionType.InvestigateDistrict, DistrictIndex.UTT, -1, FactionIndex.Player);
        ResolveTurn();

        Assert.All(game.suspects.Take(8), s => Assert.Equal(SuspectGameStatus.Localized, s.status));
        // Localized suspects get either no clues or all of them, never a partial set.
        Assert.All(game.suspects.Take(8), s => Assert.Contains(s.cluesKnown, new[] { SuspectCluesKnownType.None, SuspectCluesKnownType.All }));
        Assert.Equal(SuspectGameStatus.Pursued, pursued.status);
        Assert.Equal(SuspectGameStatus.Unknown, hidden.status);
    }

    [Fact]
    public void MovingResetsTheSuspectAndNeedsASuspect()
    {
        GameState game = Quiet(1f);
        SuspectState captured = Place(game, 4, DistrictIndex.CHONP, SuspectGameStatus.Captured);
        Order(ActionType.MoveToDistrict, DistrictIndex.WYL, 4, FactionIndex.Rebels);
        // A move naming no suspect moves nobody, so WYL ends with exactly one suspect.
        Order(ActionType.MoveToDistrict, DistrictIndex.WYL, -1, FactionIndex.Rebels);
        ResolveTurn();
        Assert.Equal(DistrictIndex.WYL, captured.district);
        // Moving puts a captured suspect back to Unknown in the new district.
        Assert.Equal(SuspectGameStatus.Unknown, captured.status);
        Assert.Single(game.suspects, s => s.district == DistrictIndex.WYL);
    }

    [Fact]
    public void FleeingMovesFreeSuspectsToNeighboursAndAssaultFreesPrisoners()
    {
        GameState game = Quiet(1f);
        game.districts[(int)DistrictIndex.UPT].currentInfuence = 0f;
        Place(game, 0, DistrictIndex.UPT, SuspectGameStatus.Captured);
        game.districts[(int)DistrictIndex.NAL].currentInfuence = 0f;
        SuspectState freed = Place(game, 1, DistrictIndex.NAL, SuspectGameStatus.Captured);
        SuspectState kept = Place(game, 2, DistrictIndex.HFD, SuspectGameStatus.Captured);
        Order(ActionType.FleeFromDistrict, DistrictIndex.UPT, 0, FactionIndex.Rebels);
        Order(ActionType.AssaultDistrictPrison, DistrictIndex.NAL, 1, FactionIndex.Rebels);
        Order(ActionType.AssaultDistrictPrison, DistrictIndex.HFD, 2, FactionIndex.Rebels);
        ResolveTurn();

        // The captured suspect 0 stays in UPT while every Pursued suspect from index 3 on flees to
        // HIGHTOWER or CLAYTON.
        Assert.Equal(DistrictIndex.UPT, game.suspects[0].district);
        Assert.All(game.suspects.Skip(3), s => Assert.Contains(s.district, new[] { DistrictIndex.HIGHTOWER, DistrictIndex.CLAYTON }));
        Assert.Equal(SuspectGameStatus.Unknown, freed.status);
        // The assault frees prisoners in NAL at 0 influence but not in HFD, which still stands at
        // full player influence.
        Assert.Equal(SuspectGameStatus.Captured, kept.status);
    }

    [Fact]
    public void GameIsWonWithEveryLeaderCapturedAndLostWithoutAControlledDistrict()
    {
        GameState game = TestGame.Scenario();
        Assert.False(GameManager.Instance.HasWinGame());
        game.suspects.Where(s => s.isLeader).ToList().ForEach(s => s.status = SuspectGameStatus.Captured);
        Assert.True(GameManager.Instance.HasWinGame());

        game.districts.ForEach(d => d.currentInfuence = 0.59f);
        Assert.True(GameManager.Instance.HasLostGame());
        // 0.59 gives control to neither side. In the lines below, index 3 is WMR: 0.6 makes it a
        // Player district and 0.4 a Rebels one.
        Assert.Equal(FactionIndex.None, GameManager.Instance.GetDistrictController(DistrictIndex.CHONP));
        game.districts[3].currentInfuence = 0.6f;
        // One player-controlled district is enough to avoid losing.
        Assert.False(GameManager.Instance.HasLostGame());
        Assert.Equal(FactionIndex.Player, GameManager.Instance.GetDistrictController(DistrictIndex.WMR));
        game.districts[3].currentInfuence = 0.4f;
        Assert.Equal(FactionIndex.Rebels, GameManager.Instance.GetDistrictController(DistrictIndex.WMR));
    }

    [Fact]
    public void ShownTutorialsAreRecordedInTheSavedGame()
    {
        GameState game = TestGame.Scenario();
        NotificationCenter.Broadcast("TUTORIAL_EVENT", "arrest_success");
        // An unrecognised event name is expected to be left out of the list UpdateGameState writes
        // into the saved game.
        NotificationCenter.Broadcast("TUTORIAL_EVENT", "no_such_event");
        GameManager.Instance.UpdateGameState();
        Assert.Equal(new[] { "arrest_success" }, game.shownTutorialsEvents);
        Assert.True(GameManager.Instance.HasShownTutorial("arrest_success"));
        Assert.False(GameManager.Instance.HasShownTutorial("warrant_done"));
    }

    #region Rebel AI

    private static ActionState Choice(System.Action<AIAgent> choose)
    {
        // The agent queues its decision through GameManager, so the newest rebel action for turn 0
        // is the one just made.
        choose(TestGame.Find<AIAgent>());
        return GameManager.Instance.GetFactionTurnActions(FactionIndex.Rebels, 0).Last();
    }

    [Fact]
    public void InfluencerRaisesInfluenceWhereItStandsOrMovesTowardABetterDistrict()
    {
        GameState game = Quiet(1f);
        SuspectState leader = Place(game, 27, DistrictIndex.CHONP, SuspectGameStatus.Unknown);
        game.districts[(int)DistrictIndex.CHONP].currentInfuence = 0.5f;
        // With CHONP at 0.5 the influencer raises influence where it stands.
        ActionState stay = Choice(ai => ai.CreateInfluencerAction(leader));
        Assert.Equal(ActionType.IncrementInfluence, stay.action);
        Assert.Equal(DistrictIndex.CHONP, stay.district);

        game.districts[(int)DistrictIndex.CHONP].currentInfuence = 1f;
        game.districts[(int)DistrictIndex.UTT].currentInfuence = 0.5f;
        ActionState move = Choice(ai => ai.CreateInfluencerAction(leader));
        Assert.Equal(ActionType.MoveToDistrict, move.action);
        // Once CHONP is full and UTT weak, the move targets only the first step of the map path
        // from CHONP to UTT, not UTT itself.
        Assert.Equal(GameManager.Instance.Map.GetPath(DistrictIndex.CHONP, DistrictIndex.UTT)[0], move.district);
        Assert.Equal(27, move.suspect);
    }

    [Fact]
    public void FleeingLeaderStaysToFleeUnderThreatOrMovesAway()
    {
        GameState game = Quiet(1f);
        SuspectState leader = Place(game, 27, DistrictIndex.NAL, SuspectGameStatus.Unknown);
        // At full player influence in NAL the leader flees from there; at 0.5 it moves to one of
        // the four listed districts instead.
        Assert.Equal(ActionType.FleeFromDistrict, Choice(ai => ai.CreateFleeAction(leader)).action);
        game.districts[(int)DistrictIndex.NAL].currentInfuence = 0.5f;
        ActionState move = Choice(ai => ai.CreateFleeAction(leader));
        Assert.Equal(ActionType.MoveToDistrict, move.action);
        Assert.Contains(move.district, new[] { DistrictIndex.UTT, DistrictIndex.WMR, DistrictIndex.HFD, DistrictIndex.HIGHTOWER });
    }

    [Fact]
    public void ReleasingLeaderHeadsForPrisonersAndAssaultsThere()
    {
        GameState game = Quiet(1f);
        for (int i = 0; i < 3; i++) Place(game, i, DistrictIndex.HIGHTOWER, SuspectGameStatus.Captured);
        SuspectState leader = Place(game, 27, DistrictIndex.WYL, SuspectGameStatus.Unknown);
        ActionState move = Choice(ai => ai.CreateReleaseAction(leader));
        Assert.Equal(ActionType.MoveToDistrict, move.action);
        // Captured suspects in HIGHTOWER draw the leader there first, and it assaults the prison
        // only once it stands in that district.
        Assert.Equal(DistrictIndex.HIGHTOWER, move.district);
        leader.district = DistrictIndex.HIGHTOWER;
        Assert.Equal(ActionType.AssaultDistrictPrison, Choice(ai => ai.CreateReleaseAction(leader)).action);
    }

    #endregion
}
