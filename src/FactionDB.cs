/*
 * Faction table keyed by FactionIndex, with no behaviour beyond its base.
 */
using GalneLor;

public class FactionDB : IndexedGameData<FactionDB, FactionData, FactionIndex>
{
}
