/*
 * Starts a first-turn game with TestGame.Scenario and checks MapManager's routes and neighbour
 * choices, the map's tinting by influence, the default scenario's contents and the GameData
 * look-ups by index, name and event. Influence values in GameState.districts are set directly to
 * steer the safe path, the safest neighbour and the district colours.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The map's routes and tint, the new scenario and the data tables' look-ups.
/// </summary>
public class MapAndDataTests
{
    [Fact]
    public void PathsTakeTheFewestStepsOrTheSafestOnes()
    {
        GameState game = TestGame.Scenario();
        MapManager map = GameManager.Instance.Map;
        // A path leaves out its start and ends with the destination, so CHONP to CLAYTON takes two
        // steps, and a path to the start itself is empty.
        Assert.Equal(new[] { DistrictIndex.WYL, DistrictIndex.CLAYTON }, map.GetPath(DistrictIndex.CHONP, DistrictIndex.CLAYTON));
        Assert.Equal(new[] { DistrictIndex.HIGHTOWER, DistrictIndex.WMR, DistrictIndex.OKS }, map.GetPath(DistrictIndex.UPT, DistrictIndex.OKS));
        Assert.Empty(map.GetPath(DistrictIndex.NAL, DistrictIndex.NAL));

        game.districts.ForEach(d => d.currentInfuence = 0f);
        game.districts[(int)DistrictIndex.WYL].currentInfuence = 1f;
        // With WYL alone at influence 1, the safe path goes around it and takes three steps
        // instead of two.
        Assert.Equal(new[] { DistrictIndex.WMR, DistrictIndex.HIGHTOWER, DistrictIndex.CLAYTON }, map.GetSafePath(DistrictIndex.CHONP, DistrictIndex.CLAYTON));
        // GetPath ignores influence and keeps the two-step route through WYL.
        Assert.Equal(new[] { DistrictIndex.WYL, DistrictIndex.CLAYTON }, map.GetPath(DistrictIndex.CHONP, DistrictIndex.CLAYTON));
    }

    [Fact]
    public void NeighboursAreRandomOrTheLeastInfluenced()
    {
        GameState game = TestGame.Scenario();
        MapManager map = GameManager.Instance.Map;
        // Twenty draws all land on UPT's two neighbours.
        Assert.All(Enumerable.Range(0, 20).Select(i => map.GetRandomNeighbour(DistrictIndex.UPT)), d => Assert.Contains(d, new[] { DistrictIndex.HIGHTOWER, DistrictIndex.CLAYTON }));
        // In the default scenario both neighbours are at influence 1, and HIGHTOWER is chosen.
        Assert.Equal(DistrictIndex.HIGHTOWER, map.GetSafestNeighbour(DistrictIndex.UPT));
        game.districts[(int)DistrictIndex.CLAYTON].currentInfuence = 0.3f;
        // Lowering CLAYTON to 0.3 makes it the neighbour with the least influence.
        Assert.Equal(DistrictIndex.CLAYTON, map.GetSafestNeighbour(DistrictIndex.UPT));
    }

    [Fact]
    public void DistrictsAreTintedAndMarkedByInfluence()
    {
        GameState game = TestGame.Scenario();
        float[] influences = { 1f, 0.75f, 0.5f, 0f };
        // Districts 0 to 3 are CHONP, WYL, OKS and WMR, paired with influences 1, 0.75, 0.5 and 0:
        // the first two show Player, 0.5 shows None and 0 shows Rebels.
        string[] expected = { "CHONP sprite Player colour #DCFF7F", "WYL sprite Player colour #8FA84E", "OKS sprite None colour #42501D", "WMR sprite Rebels colour #1A2107" };
        for (int i = 0; i < influences.Length; i++)
        {
            game.districts[i].currentInfuence = influences[i];
        }
        GameManager.Instance.Map.Show();
        GameManager.Instance.RefreshMap();
        string map = UnityEngine.Player.Look();
        Assert.All(expected, line => Assert.Contains(line, map));
    }

    [Fact]
    public void NewScenarioHoldsTenDistrictsAndTwentyEightNamedSuspects()
    {
        GameState game = TestGame.Scenario();
        // Every district starts at influence 1 except WYL, at index 1, which starts at 0.9.
        Assert.Equal(new[] { 1f, 0.9f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f }, game.districts.Select(d => d.currentInfuence));
        Assert.Equal(28, game.suspects.Count);
        Assert.Equal(new[] { 1, 2, 3 }, new[] { 0, 16, 24 }.Select(i => game.suspects[i].body));
        // The leaders are exactly the last four of the 28 suspects.
        Assert.Equal(Enumerable.Range(24, 4), Enumerable.Range(0, 28).Where(i => game.suspects[i].isLeader));
        StringDB families = GameData<StringDB, StringData>.Load("FamilyNamesDB");
        Assert.All(game.suspects, s =>
        {
            Assert.InRange((int)s.district, 0, 9);
            Assert.Equal(SuspectGameStatus.Unknown, s.status);
            Assert.Equal("Unknown", s.GetFullName());
            // Each family name must be a row of FamilyNamesDB.
            Assert.Contains(Enumerable.Range(0, families.GetDataRowsCount()), i => families.GetRowData(i).stringValue == s.family);
        });
        Assert.Single(game.turnsActions);
    }

    [Fact]
    public void TablesAreReadByIndexAndByName()
    {
        DistrictDB districts = GameData<DistrictDB, DistrictData>.Load("DistrictDB");
        Assert.Equal(new[] { SocialClassIndex.Workers, SocialClassIndex.Merchants }, districts.GetSocialClasses(DistrictIndex.CHONP));
        Assert.Equal("CLAYTON", districts.GetRowData(DistrictIndex.CLAYTON).name);
        Assert.Equal("Rebels", GameData<FactionDB, FactionData>.Load("FactionDB").GetRowData(FactionIndex.Rebels).name);

        ArchetypeDB archetypes = GameData<ArchetypeDB, ArchetypeData>.Load("ArchetypeDB");
        // A name with no matching archetype returns null instead of throwing, and an unknown
        // tutorial event does the same.
        Assert.Equal(0.6f, archetypes.FindArchetypeWithName("Strong").moveChance);
        Assert.Null(archetypes.FindArchetypeWithName("Giant"));

        TutorialDB tutorials = GameData<TutorialDB, TutorialData>.Load("TutorialDB");
        Assert.Equal("Suspect found", tutorials.GetTutorialByEvent("investigation_success").title);
        Assert.Null(tutorials.GetTutorialByEvent("no_such_event"));
    }
}
