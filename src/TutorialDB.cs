/// <summary>
/// Tutorial table; GetTutorialByEvent scans the rows in order and returns the first whose eventName
/// matches exactly, or null if none does.
/// </summary>
public class TutorialDB : GameData<TutorialDB, TutorialData>
{
    #region Attributes
    #endregion

    #region Methods
    public TutorialData GetTutorialByEvent(string eventName)
    {
        for (int i = 0; i < GetDataRowsCount(); i++)
        {
            if (_datarows[i].eventName == eventName)
                return _datarows[i];
        }
        return null;
    }
    #endregion
}
