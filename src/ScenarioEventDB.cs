/*
 * Scenario event table keyed by ScenarioEventIndex, with no behaviour beyond its base.
 */
using UnityEngine;
using GalneLor;

public class ScenarioEventDB : IndexedGameData<ScenarioEventDB, ScenarioEventData, ScenarioEventIndex>
{
}
