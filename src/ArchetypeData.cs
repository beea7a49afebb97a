/*
 * Stat template that each new suspect copies: body, mind and move chance, looked up by name.
 */
using UnityEngine;
using GalneLor;

[System.Serializable]
public class ArchetypeData
{
    #region Attributes
    public string   name;
    public int      body;
    public int      mind;
    public float    moveChance;
    #endregion
}
