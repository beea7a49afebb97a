/*
 * Checks that option and game-state files survive a round trip through the persistent data path,
 * and that the UI, camera and dialogue-system components behave as the game expects. Each test
 * starts by resetting shared state through TestGame or Player: a fresh data path, a new game or a
 * freshly loaded scene. It then drives the component directly or through scripted commands such as
 * "click" and "wait" before asserting on fields or on the text dump from Player.Look. The
 * singletons ApplicationState.Current, MenusController.Instance and GameManager.Instance are
 * shared across tests, so this reset has to come first.
 */
using System;
using System.IO;
using System.Linq;
using GalneLor.Helpers;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.ChatMapper;
using PixelCrushers.DialogueSystem.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Saving, the warrant list and pool, the scroll snap, the camera and translate components and the
/// dialogue-system examples.
/// </summary>
public class ComponentTests
{
    [Fact]
    public void OptionsFallBackToDefaultsAndReadBackWhatWasSaved()
    {
        // An empty data path means no options file exists, so Load returns null and Current must
        // fall back to its defaults.
        TestGame.NewDataPath();
        Assert.Null(SerializationHelper<ApplicationState>.Load());
        Assert.True(ApplicationState.Current.IsSoundEnabled);
        Assert.Equal(0.7f, ApplicationState.Current.MusicVolume);
        Assert.True(ApplicationState.Current.Tutorial);

        ApplicationState.Current.SoundVolume = 0.2f;
        ApplicationState.Current.Tutorial = false;
        ApplicationState.Current.SaveState();
        // Dropping the in-memory options makes the next read of Current come from the file
        // SaveState wrote, so the two assertions after it check the disk copy.
        TestGame.ForgetOptions();
        Assert.Equal(0.2f, ApplicationState.Current.SoundVolume);
        Assert.False(ApplicationState.Current.Tutorial);

        // A game-state file that is not XML should make LoadXML return null instead of throwing.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "GameState.xml"), "not xml");
        Assert.Null(SerializationHelper<GameState>.LoadXML());
    }

    [Fact]
    public void SavedGameReadsBackAtItsTurn()
    {
        GameState game = TestGame.Scenario();
        // CreateNewTurn appends a second action list, so turn index 1 exists for the signed
        // investigation and the loaded game should hold two turns.
        game.CreateNewTurn();
        game.turnsActions[1].Add(new ActionState { action = ActionType.InvestigateDistrict, district = DistrictIndex.OKS, isSigned = true });
        game.shownTutorialsEvents.Add("start_game");
        SerializationHelper<GameState>.SaveXML(game);

        GameState loaded = SerializationHelper<GameState>.LoadXML();
        Assert.Equal(2, loaded.turnsActions.Count);
        Assert.Equal(DistrictIndex.OKS, loaded.turnsActions[1][0].district);
        Assert.True(loaded.turnsActions[1][0].isSigned);
        // Suspects are compared as name plus district strings, in order, so the check covers both
        // order and placement without relying on SuspectState equality.
        Assert.Equal(game.suspects.Select(s => s.name + s.district), loaded.suspects.Select(s => s.name + s.district));
        Assert.Equal(new[] { "start_game" }, loaded.shownTutorialsEvents);
    }

    [Fact]
    public void WarrantListShowsOnlyPlayerWarrantsAndCardsOnlyForWarrantKinds()
    {
        TestGame.NewGame();
        MenusController menus = MenusController.Instance;
        ActionState rebels = new ActionState { action = ActionType.IncrementInfluence, faction = FactionIndex.Rebels };
        ActionState move = new ActionState { action = ActionType.MoveToDistrict, faction = FactionIndex.Player };
        // One rebel action and one player action go in, and the dump is expected to have exactly
        // one line with pool item 0 switched off.
        menus.WarrantList.PopulateList(new[] { rebels, move });
        Assert.Single(Player.Look().Split('\n'), l => l.Contains("PoolItem 0 [off]"));

        menus.WarrantList.SetWarrantSelected(move);
        // Hiding a warrant that is not shown must leave no Court card open.
        menus.HideWarrant(rebels);
        Assert.False(TestGame.Shows("Court"));
        ActionState investigate = GameManager.Instance.GenerateTurnAction(ActionType.InvestigateDistrict, DistrictIndex.OKS, FactionIndex.Player);
        menus.ShowWarrant(investigate);
        Assert.Contains("Court \"Investigation warrant\"", Player.Look());
        menus.HideWarrant(investigate);
        Assert.False(TestGame.Shows("Court"));
    }

    [Fact]
    public void ScrollSnapMovesToTheNextPreviousOrChosenSlideWithinBounds()
    {
        TestGame.NewDataPath();
        TestGame.Start();
        TestGame.ToMainMenu();
        TestGame.Run("click NewGame", "wait 1");
        SimpleScrollSnap snap = TestGame.Find<SimpleScrollSnap>();
        // Going back from the first slide stays at index 0.
        snap.PreviousElement();
        Assert.Equal(0, snap.SelectedElement);
        snap.SelectElement(2);
        TestGame.Run("wait 1");
        Assert.Equal(2, snap.SelectedElement);
        // Slide 2 sits at x = -2048, which is two slides of 1024 units each, once the one-second
        // wait has let the snap animation settle.
        Assert.Equal(-2048f, snap.scrollPanel.anchoredPosition.x, 0);
        snap.NextElement();
        // Slide 2 is the last one here, so NextElement and an out-of-range SelectElement(5) both
        // leave the selection at 2.
        snap.SelectElement(5);
        TestGame.Run("wait 1");
        Assert.Equal(2, snap.SelectedElement);
        snap.PreviousElement();
        TestGame.Run("wait 1");
        Assert.Equal(1, snap.SelectedElement);
    }

    [Fact]
    public void CameraFitsTheScreenAndCloudsDrift()
    {
        TestGame.NewDataPath();
        TestGame.Start();
        Assert.Equal(6f, TestGame.Find<Camera>().orthographicSize);
        TranslateSampler clouds = TestGame.Find<TranslateSampler>();
        TestGame.Run("wait 0.1");
        GameManager.Instance.Map.Show();
        // The start position is sampled after the map is shown; over 0.6 s the clouds should move
        // 0.06 units, which is 0.1 units per second, to three decimals.
        float x = clouds.transform.localPosition.x;
        TestGame.Run("wait 0.6");
        Assert.Equal(0.06f, clouds.transform.localPosition.x - x, 3);
    }

    [Fact]
    public void LuaRunsRegisteredFunctionsAndPickupAlertsOnce()
    {
        Player.LoadScene(() => new GameObject("Lua").AddComponent<LuaExample>());
        Player.Frame();
        // sqrt is expected to be callable from Lua once the LuaExample component has run for a
        // frame.
        Assert.Equal(4.0, Lua.Run("return sqrt(16)").Number);

        Player.LoadScene(() => new GameObject("Key").AddComponent<Pickup>().message = "OpenDoor");
        Pickup pickup = TestGame.Find<Pickup>();
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is redirected to capture the pickup's message, and the finally block
        // restores the real writer even if the trigger throws.
        Console.SetOut(output);
        try { pickup.OnTriggerEnter(null); }
        finally { Console.SetOut(console); }
        Assert.Contains("Got Key", output.ToString());
        Assert.Contains("OpenDoor", output.ToString());
        // The pickup still exists right after the trigger; after one more frame it compares false,
        // as a destroyed Unity object does.
        Assert.True(pickup);
        Player.Frame();
        Assert.False(pickup);
    }

    [Fact]
    public void ChatMapperProjectsAreSavedAndLoadedFromFileOrText()
    {
        // A GUID file name in the temp folder keeps parallel or repeated runs from colliding.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        ChatMapperTools.Save(new ChatMapperProject { Title = "Interrogation", Author = "Bureau" }, file);
        Assert.Equal("Interrogation", ChatMapperTools.Load(file).Title);
        // Loading from a TextAsset parses the XML text directly, so attributes on the root element
        // become project fields.
        Assert.Equal("Bureau", ChatMapperTools.Load(new TextAsset { text = "<ChatMapperProject Title=\"Raid\" Author=\"Bureau\" />" }).Author);
    }
}
