/// <summary>
/// Serializable record of one turn action: its type, target district, acting suspect index,
/// faction, sign and seal flags, and officer name.
/// </summary>
[System.Serializable]
public class ActionState
{
    #region Attributes
    public ActionType           action;
    public DistrictIndex        district;
    public int                  suspect;

    public FactionIndex         faction;
    public bool                 isSigned;
    public bool                 isSealed;

    public string               officerName;
    #endregion
}
