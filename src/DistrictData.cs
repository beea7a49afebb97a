/*
 * Static row for one district: display text, a sprite, four integer values and per-social-class
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;
using GalneLor;

[System.Serializable]
public class DistrictData
{
    #region Attributes
    public string       name;
    public string       description;
    public Sprite       sprite;
    public int          controlValue;
    public int          supportValue;
    public int          productionValue;
    public int          unrestValue;
    /// <summary>
    /// Entry i set to true means SocialClassIndex i is present; DistrictDB.GetSocialClasses reads
    /// the list that way.
    /// </summary>
    public List<bool>   socialClasses   = new List<bool>();
    #endregion
}
