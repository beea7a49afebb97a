/*
 * Drives the whole game through the scene that MainScene.Build makes, sending text commands such
 * as "click", "wait", "choose" and "slide" through TestGame.Run and checking the results with
 * TestGame.Shows or with substrings of Player.Look's screen text. NewDataPath and NewGame point
 * PERSISTENT_DATA_PATH at a new temporary folder and clear the cached options, so a save or option
 * written by one test is not found by a later one. TestGame.Start reloads the scene but keeps the
 * data path, which is how a test restarts the program over an existing save. Some tests also set
 * or read GameManager.Instance state directly to arrange a case or check what the commands did.
 * The assembly turns off parallel test runs because every test shares the static managers and the
 * process-wide environment variable.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using GalneLor.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through the scene that Main builds, driven by the player's commands.
/// </summary>
public class JobTests
{
    [Fact]
    public void StartUpGoesFromLoadingToWarningToMenuOnTimersOrSkips()
    {
        // Starting on a fresh data path means no save exists, so the full start-up sequence plays
        // from the beginning.
        TestGame.NewDataPath();
        TestGame.Start();
        TestGame.Run("wait 1");
        Assert.True(TestGame.Shows("LoadingPanel"));
        // At 5.5 seconds in total, the warning panel has taken over from the loading panel without
        // any click.
        TestGame.Run("wait 4.5");
        Assert.True(TestGame.Shows("WarningPanel"));
        Assert.False(TestGame.Shows("LoadingPanel"));
        // At 15.5 seconds in total, the timers alone have reached the main menu.
        TestGame.Run("wait 10");
        Assert.True(TestGame.Shows("MainPanel"));

        // ToMainMenu waits only 3 seconds in total and clicks Skip twice, so reaching the menu
        // here comes from the skips and not from the timers.
        TestGame.Start();
        TestGame.ToMainMenu();
        Assert.True(TestGame.Shows("MainPanel"));
        Assert.False(TestGame.Shows("WarningPanel"));
    }

    [Fact]
    public void MainMenuContinuesAsksBeforeReplacingASaveShowsOptionsAndExits()
    {
        // NewGame starts on an empty data path, so no save exists yet and Continue is not offered.
        TestGame.NewGame();
        Assert.False(TestGame.Shows("Continue"));
        // Finishing the first turn writes the save that Continue loads after the restart below.
        TestGame.Run("click FinishTurnButton", "wait 1");

        // Start keeps the data path, so the save from the finished turn is still there and
        // Continue resumes at day 2.
        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("click Continue", "wait 1");
        Assert.Contains("Day \"2\"", Player.Look());

        TestGame.Start();
        TestGame.ToMainMenu();
        // Once a save exists, NewGame asks for confirmation instead of opening the intro.
        TestGame.Run("click NewGame");
        Assert.Contains("Are you sure", Player.Look());
        TestGame.Run("click Cancel", "wait 1");
        Assert.False(TestGame.Shows("ConfirmPopup"));
        Assert.False(TestGame.Shows("NewGamePanel"));
        TestGame.Run("click NewGame", "click Confirm", "wait 1");
        Assert.True(TestGame.Shows("NewGamePanel"));

        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("click Options");
        Assert.True(TestGame.Shows("OptionsPopup"));
        // Execute is called directly because Run throws away its result, and the test expects
        // false for the Exit click.
        Assert.False(Player.Execute("click Exit", new StringWriter()));
    }

    [Fact]
    public void StoryIntroSkipsSlideBySlideThenStartsTheGame()
    {
        // With no save on the fresh path, NewGame opens the intro straight away with no
        // confirmation popup.
        TestGame.NewDataPath();
        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("click NewGame", "wait 1");
        SimpleScrollSnap slides = TestGame.Find<SimpleScrollSnap>();
        Assert.Equal(0, slides.SelectedElement);
        // Each Skip moves the slides forward by one, so two skips take SelectedElement from 0 to
        // 2.
        TestGame.Run("click Skip", "click Skip");
        Assert.Equal(2, slides.SelectedElement);
        Assert.False(TestGame.Shows("BottomBar"));
        // A Skip on the last slide leaves the intro, and the bottom bar then appears with day 1.
        TestGame.Run("click Skip", "wait 1");
        Assert.True(TestGame.Shows("BottomBar"));
        Assert.Contains("Day \"1\"", Player.Look());
    }

    [Fact]
    public void DistrictFolderListsItsSuspectsAndOpensTheirFolder()
    {
        TestGame.NewGame();
        // Moving suspect 0 into HFD puts it in that district's list, and marking its Name as known
        // lets the folder be checked against GetFullName.
        SuspectState first = GameManager.Instance.GetSuspect(0);
        first.district = DistrictIndex.HFD;
        first.SetKnown(SuspectCluesKnownType.Name);
        TestGame.Run("click HFD");
        string screen = Player.Look();
        Assert.Contains("Name \"HFD\"", screen);
        Assert.Contains("Controller \"Government\"", screen);
        // The expected count is read from GameManager, so the check matches however many suspects
        // the scenario left in HFD.
        Assert.Contains("Suspects \"Suspects " + GameManager.Instance.GetDistrictSuspectsCount(DistrictIndex.HFD) + "\"", screen);
        Assert.Contains("\"Workers\" tooltip \"Factory and dock workers.\"", screen);
        // "SuspectList/PoolItem 0" addresses the first item under SuspectList, which here is
        // suspect 0.
        TestGame.Run("click SuspectList/PoolItem 0");
        Assert.True(TestGame.Shows("SuspectFolder"));
        Assert.False(TestGame.Shows("DistrictFolder"));
        Assert.Contains("Name \"" + first.GetFullName() + "\"", Player.Look());
    }

    [Fact]
    public void EachWarrantKindIsIssuedForTheSelectedDistrict()
    {
        TestGame.NewGame();
        // With no district selected, the warrant button opens no selection.
        TestGame.Run("click WarrantButton");
        Assert.False(TestGame.Shows("WarrantSelection"));
        foreach (string kind in new[] { "Investigate", "Interrogate", "Capture", "Repression", "WorkRepression", "Propaganda" })
        {
            // NAL is clicked again before each warrant, so every warrant is issued with NAL as the
            // selected district.
            TestGame.Run("click NAL", "click WarrantButton", "click " + kind);
        }
        // Cancelling the selection adds no action, so exactly six actions remain.
        TestGame.Run("click WarrantButton", "click Cancel");
        ActionType[] issued = GameManager.Instance.GetFactionTurnActions(FactionIndex.Player, 0).Select(a => a.action).ToArray();
        // Investigate, Interrogate and Capture map to their own action types, while Repression,
        // WorkRepression and Propaganda all become IncrementInfluence.
        Assert.Equal(new[] { ActionType.InvestigateDistrict, ActionType.InterrogateSuspect, ActionType.ArrestSuspect,
            ActionType.IncrementInfluence, ActionType.IncrementInfluence, ActionType.IncrementInfluence }, issued);
        Assert.All(GameManager.Instance.GetFactionTurnActions(FactionIndex.Player, 0), a => Assert.Equal(DistrictIndex.NAL, a.district));
        // Each issued warrant shows as one pool item carrying an [on] or [off] mark, six in all.
        Assert.Equal(6, Player.Look().Split('\n').Count(l => l.Contains("PoolItem") && (l.Contains("[on]") || l.Contains("[off]"))));
    }

    [Fact]
    public void WarrantIsFilledSignedSealedSentAndDeleted()
    {
        TestGame.NewGame();
        // Suspect 5 is made fully known and Localized so that a capture warrant can name it.
        SuspectState suspect = GameManager.Instance.GetSuspect(5);
        suspect.SetKnown(SuspectCluesKnownType.All);
        suspect.status = SuspectGameStatus.Localized;
        ((GameState)TestGame.Field(GameManager.Instance, "_currentGame")).districts[(int)DistrictIndex.OKS].currentInfuence = 0.1f;
        TestGame.Run("click WMR", "click WarrantButton", "click Capture");
        // Value 2 is WMR's position in this list, and OKS, whose influence was lowered above, does
        // not appear in it.
        Assert.Contains("Districts [CHONP | WYL | WMR | UTT | NAL | HFD | HIGHTOWER | UPT | CLAYTON] value 2", Player.Look());
        // Choosing entry 3 of the same list moves the warrant to UTT.
        TestGame.Run("choose Districts 3", "click Sign", "click Seal", "wait 0.5");
        ActionState warrant = GameManager.Instance.GetFactionTurnActions(FactionIndex.Player, 0).Single();
        Assert.Equal(DistrictIndex.UTT, warrant.district);
        Assert.Equal(5, warrant.suspect);
        Assert.True(warrant.isSigned && warrant.isSealed);
        string card = Player.Look();
        Assert.Contains("Signature", card);
        Assert.Contains("Stamp", card);
        // The suspect list on the card holds only suspect 5, and it is selected at value 0.
        Assert.Contains("Suspects [" + suspect.GetFullName() + "] value 0", card);

        TestGame.Run("click Portrait");
        Assert.Contains("Name \"" + suspect.GetFullName() + "\"", Player.Look());

        // After Send, the card no longer offers Sign, and the warrant's list entry turns [off].
        TestGame.Run("click Send");
        Assert.False(TestGame.Shows("Sign"));
        Assert.Contains("PoolItem 0 [off]", Player.Look());
        // Delete removes the only action and closes the court card.
        TestGame.Run("click WarrantList/PoolItem 0", "click Delete");
        Assert.Empty(GameManager.Instance.GetFactionTurnActions(FactionIndex.Player, 0));
        Assert.False(TestGame.Shows("Court"));

        // Three warrants are issued, the first list entry is removed through its own Delete child,
        // and a capture warrant is then opened, so only one court card may remain on screen: the
        // capture card opened last.
        TestGame.Run("click WarrantButton", "click Repression", "click WarrantButton", "click Propaganda", "click WarrantButton", "click Investigate",
            "click WarrantList/PoolItem 0", "click WarrantList/PoolItem 0/Delete", "click WarrantButton", "click Capture");
        Assert.Equal(new[] { "Court \"Capture warrant\"" }, Player.Look().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("Court")));
    }

    [Fact]
    public void FinishingATurnMovesTheRebelsResolvesAdvancesTheDateRecoloursAndSaves()
    {
        TestGame.NewGame();
        // WYL is emptied of suspects before repression is ordered there.
        GameManager.Instance.GetDistrictSuspects(DistrictIndex.WYL).ToList().ForEach(s => s.district = DistrictIndex.UPT);
        TestGame.Run("click WYL", "click WarrantButton", "click Repression");
        string before = Player.Look();
        TestGame.Run("click FinishTurnButton", "wait 1");

        // One finished turn takes Turn from 0 to 1, and the rebels are checked for 4 actions in
        // turn 0.
        Assert.Equal(1, GameManager.Instance.Turn);
        Assert.Equal(4, GameManager.Instance.GetFactionTurnActions(FactionIndex.Rebels, 0).Count());
        // The repression order raises WYL's influence to 1.0, compared to three decimal places.
        Assert.Equal(1.0f, GameManager.Instance.GetDistrictState(DistrictIndex.WYL).currentInfuence, 3);
        string after = Player.Look();
        Assert.Contains("Day \"2\"", after);
        // #DCFF7F is the tint the map test gives a Player district at influence 1; the screen
        // before the turn did not show it.
        Assert.Contains("WYL sprite Player colour #DCFF7F", after);
        Assert.DoesNotContain("WYL sprite Player colour #DCFF7F", before);
        Assert.Empty(GameManager.Instance.GetFactionTurnActions(FactionIndex.Player, 1));
        // The new scenario starts with one turnsActions entry, and finishing a turn saves a second
        // one.
        Assert.Equal(2, GalneLor.Helpers.SerializationHelper<GameState>.LoadXML().turnsActions.Count);
    }

    [Fact]
    public void PauseResumesOffersOptionsNewGameAndExit()
    {
        TestGame.NewGame();
        // Pausing both shows the panel and sets TimeHelper.isPaused.
        TestGame.Run("click PauseButton", "wait 1");
        Assert.True(TestGame.Shows("PausePanel"));
        Assert.True(GalneLor.Helpers.TimeHelper.isPaused);
        TestGame.Run("click Resume", "wait 1");
        Assert.False(TestGame.Shows("PausePanel"));
        Assert.True(TestGame.Shows("BottomBar"));

        TestGame.Run("click PauseButton", "wait 1", "click PausePanel/Options");
        Assert.True(TestGame.Shows("OptionsPopup"));
        // A new game started from the pause panel also asks for confirmation, because a save
        // already exists.
        TestGame.Run("click OptionsPopup/Close", "click PausePanel/NewGame", "click Confirm", "wait 1");
        Assert.True(TestGame.Shows("NewGamePanel"));

        // Three skips finish the intro of the new game, and the pause panel's Exit then makes
        // Execute return false, as the menu's Exit does.
        TestGame.Run("click Skip", "click Skip", "click Skip", "wait 1", "click PauseButton", "wait 1");
        Assert.False(Player.Execute("click PausePanel/Exit", new StringWriter()));
    }

    [Fact]
    public void TutorialsShowOncePerSavedGameAndNotWhenOff()
    {
        TestGame.NewGame();
        // A new game opens the welcome tutorial.
        Assert.Contains("Title \"Welcome, Commissar\"", Player.Look());
        TestGame.Run("click TutorialPanel/Close");
        // Broadcasting the same tutorial event again does not show the panel a second time.
        NotificationCenter.Broadcast("TUTORIAL_EVENT", "start_game");
        TestGame.Run("wait 0.1");
        Assert.False(TestGame.Shows("TutorialPanel"));
        TestGame.Run("click FinishTurnButton", "wait 1");

        TestGame.Start();
        TestGame.ToMainMenu();
        // After a restart and Continue, the welcome tutorial stays hidden for this saved game.
        TestGame.Run("click Continue", "wait 1");
        Assert.DoesNotContain("Welcome, Commissar", Player.Look());

        TestGame.NewDataPath();
        TestGame.Start();
        TestGame.ToMainMenu();
        // Turning Tutorial off in the options before a new game keeps every tutorial panel hidden.
        TestGame.Run("click Options", "click Tutorial", "click Close", "click NewGame", "wait 1", "click Skip", "click Skip", "click Skip", "wait 1");
        Assert.True(TestGame.Shows("BottomBar"));
        Assert.False(TestGame.Shows("TutorialPanel"));
    }

    [Fact]
    public void WinningOrLosingEndsTheGameAndLeadsBackToTheMenu()
    {
        TestGame.NewGame();
        // Every suspect flagged isLeader is marked Captured; the scenario test finds these at
        // indices 24 to 27.
        foreach (SuspectState leader in Enumerable.Range(0, GameManager.Instance.GetTotalSuspects()).Select(GameManager.Instance.GetSuspect).Where(s => s.isLeader))
        {
            leader.status = SuspectGameStatus.Captured;
        }
        // No command is needed here: two seconds of play are enough for the game-over panel to
        // appear.
        TestGame.Run("wait 2");
        Assert.True(TestGame.Shows("GameOverPanel"));
        TestGame.Run("click Skip", "wait 1");
        Assert.True(TestGame.Shows("MainPanel"));
        // After the game ends, Continue is no longer offered.
        Assert.False(TestGame.Shows("Continue"));

        TestGame.NewGame();
        // All ten districts are set to influence 0.5, which also ends the game, and the save is
        // then marked isFinished.
        for (int i = 0; i < 10; i++)
        {
            GameManager.Instance.GetDistrictState((DistrictIndex)i).currentInfuence = 0.5f;
        }
        TestGame.Run("wait 2");
        Assert.True(TestGame.Shows("GameOverPanel"));
        Assert.True(GalneLor.Helpers.SerializationHelper<GameState>.LoadXML().isFinished);
    }

    [Fact]
    public void OptionsAreKeptAcrossRuns()
    {
        TestGame.NewDataPath();
        TestGame.Start();
        TestGame.ToMainMenu();
        // The options are changed on a fresh data path: sound volume 0.25, music toggled off,
        // music volume 0.5, tutorial off.
        TestGame.Run("click Options", "slide SoundVolume 0.25", "click Music", "slide MusicVolume 0.5", "click Tutorial", "click Close");

        // ForgetOptions drops the cached ApplicationState but keeps the data path, so the next
        // Start reads the saved options as a new run would.
        TestGame.ForgetOptions();
        TestGame.Start();
        TestGame.ToMainMenu();
        // Music volume reads 0 even though its slider was left at 0.5, because music is switched
        // off.
        Assert.Equal(0f, typeof(SoundManager).GetField("_volumeMusic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        Assert.Equal(0.25f, typeof(SoundManager).GetField("_volumeSFX", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        TestGame.Run("click Options");
        string options = Player.Look();
        Assert.Contains("Sound [on]", options);
        Assert.Contains("SoundVolume [slider 0.25]", options);
        Assert.Contains("Music [off]", options);
        Assert.Contains("MusicVolume [slider 0.50]", options);
        Assert.Contains("Tutorial [off]", options);
    }
}
