/*
 * Serializable snapshot of a game: per-turn action lists, district states, suspects, tutorial
 * events already shown, and a finished flag. The constructor leaves one empty turn and empty
 * lists. SetDefaultScenarioState then fills one district state per DistrictIndex.MAX_COUNT and 28
 * random rebel suspects drawn from three archetypes. CreateNewTurn appends a further empty list,
 * so entry n of turnsActions holds the actions of the nth turn added.
 */
using GalneLor;
using System.Collections.Generic;

[System.Serializable]
public class GameState
{
    public List<List<ActionState>>  turnsActions;
    public List<DistrictState>      districts;
    public List<SuspectState>       suspects;
    public List<string>             shownTutorialsEvents;
    public bool                     isFinished;

    public GameState()
    {
        turnsActions            = new List<List<ActionState>>();
        // Must follow the list's creation above; it adds the first, empty turn.
        CreateNewTurn();
        districts               = new List<DistrictState>();
        suspects                = new List<SuspectState>();
        shownTutorialsEvents    = new List<string>();
    }

    public void SetDefaultScenarioState()
    {
        // Clearing first lets the method run again without duplicating districts or suspects.
        districts.Clear();
        GenerateAllDistrictsState();
        suspects.Clear();
        // The 16 Weak, 8 Normal and 4 Strong suspects make 28 in all, and only the Strong four are
        // leaders.
        GenerateSuspectState("Weak", 16, false);
        GenerateSuspectState("Normal", 8, false);
        GenerateSuspectState("Strong", 4, true);
    }

    private void GenerateAllDistrictsState()
    {
        int districtCount = GameData<DistrictDB, DistrictData>.Load("DistrictDB").GetDataRowsCount();

        for (int i = 0; i < districtCount; i++)
        {
            DistrictState districtState = new DistrictState();
            // Every district starts at influence 1.0 (threat 5 in AIAgent) except index 1, which
            // starts at 0.9 (threat about 4).
            districtState.currentInfuence = 1.0f;

            if (i == 1)
            {
                districtState.currentInfuence = 0.9f;
            }

            districts.Add(districtState);
        }
    }

    private void GenerateSuspectState(string archetypeName, int numSuspects, bool leader, int fixDistrictIndex = -1)
    {
        // An archetype name that is not found yields null, and then this call adds no suspects and
        // reports nothing.
        ArchetypeData archetype = GameData<ArchetypeDB, ArchetypeData>.Load("ArchetypeDB").FindArchetypeWithName(archetypeName);
        StringDB maleNameDB = GameData<StringDB, StringData>.Load("ManNamesDB");
        StringDB femaleNameDB = GameData<StringDB, StringData>.Load("WomanNamesDB");
        StringDB familyNameDB = GameData<StringDB, StringData>.Load("FamilyNamesDB");
        StringDB professionDB = GameData<StringDB, StringData>.Load("ProfessionNamesDB");
        // The counts serve as exclusive upper bounds for Unity's integer Random.Range, so each
        // index stays within its table.
        int maleNameCount = maleNameDB.GetDataRowsCount();
        int femaleNameCount = femaleNameDB.GetDataRowsCount();
        int familyCount = familyNameDB.GetDataRowsCount();
        int professionCount = professionDB.GetDataRowsCount();
        if (archetype != null)
        {
            for (int i = 0; i < numSuspects; i++)
            {
                // Only SuspectGender.Male draws from the male names; any other value draws from
                // the female names.
                SuspectGender gender = GalneLor.Helpers.RandomHelper.RandomEnumValue<SuspectGender>();
                // With the default fixDistrictIndex of -1, the district comes from RandomEnumValue
                // given MAX_COUNT and NONE. Portrait indices come from the MAX constants as
                // exclusive bounds, and portraitEarsIndex is not set here, so it stays 0.
                SuspectState suspect = new SuspectState()
                {
                    gender = gender,
                    name = gender == SuspectGender.Male ? maleNameDB.GetRowData(UnityEngine.Random.Range(0, maleNameCount)).stringValue : femaleNameDB.GetRowData(UnityEngine.Random.Range(0, femaleNameCount)).stringValue,
                    family = familyNameDB.GetRowData(UnityEngine.Random.Range(0, familyCount)).stringValue,
                    profession = professionDB.GetRowData(UnityEngine.Random.Range(0, professionCount)).stringValue,
                    body = archetype.body,
                    mind = archetype.mind,
                    moveChance = archetype.moveChance,
                    faction = FactionIndex.Rebels,
                    isLeader = leader,
                    district = fixDistrictIndex >= 0 ? (DistrictIndex)fixDistrictIndex : GalneLor.Helpers.RandomHelper.RandomEnumValue<DistrictIndex>(DistrictIndex.MAX_COUNT, DistrictIndex.NONE),
                    status = SuspectGameStatus.Unknown,
                    cluesKnown = SuspectCluesKnownType.None,
                    portraitBodyIndex = UnityEngine.Random.Range(0, SuspectState.MAX_PORTRAIT_BODY_INDEX),
                    portraitHairIndex = UnityEngine.Random.Range(0, SuspectState.MAX_PORTRAIT_HAIR_INDEX),
                    portraitEyesIndex = UnityEngine.Random.Range(0, SuspectState.MAX_PORTRAIT_EYES_INDEX),
                    portraitNoseIndex = UnityEngine.Random.Range(0, SuspectState.MAX_PORTRAIT_NOSE_INDEX),
                    portraitMouthIndex = UnityEngine.Random.Range(0, SuspectState.MAX_PORTRAIT_MOUTH_INDEX),
                };
                suspects.Add(suspect);
            }
        }
    }

    public void CreateNewTurn()
    {
        turnsActions.Add(new List<ActionState>());
    }
}
