using System.Collections.Generic;
using GalneLor;

public class DistrictDB : IndexedGameData<DistrictDB, DistrictData, DistrictIndex>
{
    /// <summary>
    /// Always reports DistrictIndex.MAX_COUNT (10) regardless of rows loaded; AIAgent and GameState
    /// size their district lists from it.
    /// </summary>
    public int GetDataRowsCount()
    {
        return (int)DistrictIndex.MAX_COUNT;
    }

    /// <summary>
    /// Returns classes whose flag is set, in index order; empty when none are set.
    /// </summary>
    public SocialClassIndex[] GetSocialClasses(DistrictIndex index)
    {
        DistrictData data = GetRowData(index);
        List<SocialClassIndex> socialClasses = new List<SocialClassIndex>();
        for (int i = 0; i < data.socialClasses.Count; i++)
        {
            if (data.socialClasses[i])
            {
                socialClasses.Add((SocialClassIndex)i);
            }
        }
        return socialClasses.ToArray();
    }
}
