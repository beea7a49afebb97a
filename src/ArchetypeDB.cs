/*
 * Archetype table; FindArchetypeWithName returns the first row whose name matches exactly, or null
 * when none does.
 */
using UnityEngine;
using GalneLor;

public class ArchetypeDB : GameData<ArchetypeDB, ArchetypeData>
{
    #region Attributes
    #endregion

    #region Methods
    public ArchetypeData FindArchetypeWithName(string name)
    {
        return _datarows.Find(data => data.name == name);
    }
    #endregion
}
