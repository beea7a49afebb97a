/// <summary>
/// Runtime state of one district: its current influence, which AIAgent turns into threat.
/// </summary>
[System.Serializable]
public class DistrictState
{
    #region Attributes
    public float currentInfuence;
    #endregion
}
