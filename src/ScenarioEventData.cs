/*
 * Serializable scenario event data: a name and text, a launch condition with turn and district
 * parameters, and a list of results. Each result names an outcome, a random-selection flag, a
 * district, an influence modifier and a warrant limit.
 */
using System.Collections.Generic;

[System.Serializable]
public class ScenarioEventResultData
{
    #region Attributes
    public ScenarioEventResult  result;
    public bool                 isRandomlSelection;
    public DistrictIndex        district;
    public float                influenceModifier;
    public int                  warrantLimit;
    #endregion
}

[System.Serializable]
public class ScenarioEventData
{
    #region Attributes
    public string                                   name;
    public string                                   description;
    public ScenarioEventCondition                   launchCondition;
    public int                                      turnCondition;
    public DistrictIndex                            districtCondition;

    /// <summary>
    /// Initialized here so that an event without results has an empty list rather than null.
    /// </summary>
    public List<ScenarioEventResultData>            results = new List<ScenarioEventResultData>();
    #endregion
}
