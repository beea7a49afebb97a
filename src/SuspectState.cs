/*
 * Serializable state of one suspect: identity, archetype stats, faction, leader flag, district,
 * status, the clues the player knows, and portrait part indices. cluesKnown is a set of bit flags.
 * IsKnown, SetKnown and SetUnknown test, add and remove flags with bitwise operations, and
 * GetFullName hides the name until the Name clue is known.
 */
using GalneLor.Helpers;

[System.Serializable]
public class SuspectState
{
    /// <summary>
    /// Used as exclusive upper bounds for Unity's Random.Range in GameState, so the body index is 0
    /// or 1 and the other parts range from 0 to 3.
    /// </summary>
    public static readonly int  MAX_PORTRAIT_BODY_INDEX = 2;
    public static readonly int  MAX_PORTRAIT_HAIR_INDEX = 4;
    public static readonly int  MAX_PORTRAIT_EYES_INDEX = 4;
    public static readonly int  MAX_PORTRAIT_NOSE_INDEX = 4;
    public static readonly int  MAX_PORTRAIT_MOUTH_INDEX = 4;

    public SuspectGender        gender;
    public string               name;
    public string               family;
    public string               profession;
    public int                  body;
    public int                  mind;
    public float                moveChance;
    public FactionIndex         faction;
    public bool                 isLeader;
    public DistrictIndex        district;
    public SuspectGameStatus    status;
    public SuspectCluesKnownType    cluesKnown;
    public int                  portraitHairIndex;
    public int                  portraitEyesIndex;
    public int                  portraitNoseIndex;
    public int                  portraitMouthIndex;
    public int                  portraitEarsIndex;
    public int                  portraitBodyIndex;


    public string               GetFullName()
    {
        if( IsKnown( SuspectCluesKnownType.Name ) )
            return name + " " + family;

        return "Unknown";
    }

    public bool IsKnown(SuspectCluesKnownType clue)
    {
        // When given several flags at once, this is true only if every one of them is set.
        return (cluesKnown & clue) == clue;
    }

    public void SetKnown(SuspectCluesKnownType clue)
    {
        cluesKnown = cluesKnown | clue;
    }

    public void SetUnknown(SuspectCluesKnownType clue)
    {
        // Clears only the given bits and leaves the other known clues as they are.
        cluesKnown = cluesKnown & ~clue;
    }
}
