/*
 * Picks one rebel turn action for a leader suspect by scoring every district and issuing the
 * choice through GameManager. Awake sizes _districtGraph once, with one entry per district. Each
 * Create*Action method then refreshes every entry with the path from the leader's district, a
 * threat derived from influence, and the prisoner and supporter counts, and sorts the entries by
 * its own score. When the winning entry's path has steps, the leader moves to its first step;
 * otherwise a method-specific action is issued on the leader's current district.
 */
using System.Collections.Generic;
using UnityEngine;
using GalneLor.Patterns;
using System.Linq;

public class AIAgent : MonoBehaviour
{
    /// <summary>
    /// Scratch scoring record for one district, overwritten on every call rather than kept between
    /// turns.
    /// </summary>
    class DistrictWeight
    {
        public float manpower;
        public float threat;
        public bool fullyOperative;
        public List<DistrictIndex> path;
        public float prisoners;
    }


    /// <summary>
    /// Entry i describes DistrictIndex i. Awake must fill the list before any Create*Action call,
    /// or the loops do nothing and indexing orderedPath throws.
    /// </summary>
    private List<DistrictWeight> _districtGraph = new List<DistrictWeight>();


    private void Awake()
    {
        // We need this hack to initialize our dynamic structure
        DistrictDB districts = GameData<DistrictDB, DistrictData>.Load("DistrictDB");
        // DistrictDB.GetDataRowsCount returns DistrictIndex.MAX_COUNT, so the list size follows
        // the enum rather than the rows loaded.
        for (int i = 0; i < districts.GetDataRowsCount(); i++)
        {
            _districtGraph.Add(new DistrictWeight());
        }
    }

    public void CreateInfluencerAction(SuspectState leader, int orderPriority = 0)
    {
        for (int i = 0; i < _districtGraph.Count; i++)
        {
            _districtGraph[i].path = Singleton<GameManager>.Instance.Map.GetPath(leader.district, (DistrictIndex)i);
            // Threat is 0 up to influence 0.5 and rises by 1 for each 0.1 above that: 1.0 gives
            // 10-5=5, 0.9 gives about 4, and 0.3 gives -2, clamped to 0.
            _districtGraph[i].threat = Mathf.Clamp(Singleton<GameManager>.Instance.GetDistrictState((DistrictIndex)i).currentInfuence / 0.1f - 5, 0, 5);
            _districtGraph[i].fullyOperative = Singleton<GameManager>.Instance.GetDistrictState((DistrictIndex)i).currentInfuence == 0;
            _districtGraph[i].prisoners = Singleton<GameManager>.Instance.GetDistrictSuspectsPrisonersCount((DistrictIndex)i);
            _districtGraph[i].manpower = Singleton<GameManager>.Instance.GetDistrictSupportingSuspectsCount((DistrictIndex)i);
        }

        // Sorted best first. A district with influence exactly 0 scores negative infinity and
        // sinks to the bottom. Example: manpower 3, threat 4 and path length 2 score 3-4-2=-3.
        List<DistrictWeight> orderedPath = _districtGraph.OrderByDescending(o => o.manpower - o.threat - o.path.Count - (o.fullyOperative ? float.PositiveInfinity : 0f)).ToList();

        // orderPriority selects the nth-best district and must be below the district count, or the
        // indexer throws.
        if (orderedPath[orderPriority].path.Count > 0)
        {
            Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.MoveToDistrict, orderedPath[orderPriority].path[0], Singleton<GameManager>.Instance.GetSuspectIndex(leader), FactionIndex.Rebels);
        }
        else
        {
            Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.IncrementInfluence, leader.district, Singleton<GameManager>.Instance.GetSuspectIndex(leader), FactionIndex.Rebels);
        }
    }

    public void CreateFleeAction(SuspectState leader)
    {
        for (int i = 0; i < _districtGraph.Count; i++)
        {
            _districtGraph[i].path = Singleton<GameManager>.Instance.Map.GetPath(leader.district, (DistrictIndex)i);
            _districtGraph[i].threat = Mathf.Clamp(Singleton<GameManager>.Instance.GetDistrictState((DistrictIndex)i).currentInfuence / 0.1f - 5, 0, 5);
            _districtGraph[i].prisoners = Singleton<GameManager>.Instance.GetDistrictSuspectsPrisonersCount((DistrictIndex)i);
            _districtGraph[i].manpower = Singleton<GameManager>.Instance.GetDistrictSupportingSuspectsCount((DistrictIndex)i);
        }

        // Here threat counts double and is added, so high-influence districts rank higher:
        // manpower 2, threat 5 and path 3 score 2+10-3=9.
        List<DistrictWeight> orderedPath = _districtGraph.OrderByDescending(o => o.manpower + o.threat * 2 - o.path.Count).ToList();

        if (orderedPath[0].path.Count > 0)
        {
            Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.MoveToDistrict, orderedPath[0].path[0], Singleton<GameManager>.Instance.GetSuspectIndex(leader), FactionIndex.Rebels);
        }
        else
        {
            Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.FleeFromDistrict, leader.district, Singleton<GameManager>.Instance.GetSuspectIndex(leader), FactionIndex.Rebels);
        }

    }

    public void CreateReleaseAction(SuspectState leader)
    {
        for (int i = 0; i < _districtGraph.Count; i++)
        {
            _districtGraph[i].path = Singleton<GameManager>.Instance.Map.GetPath(leader.district, (DistrictIndex)i);
            _districtGraph[i].threat = Mathf.Clamp(Singleton<GameManager>.Instance.GetDistrictState((DistrictIndex)i).currentInfuence / 0.1f - 5, 0, 5);
            _districtGraph[i].prisoners = Singleton<GameManager>.Instance.GetDistrictSuspectsPrisonersCount((DistrictIndex)i);
            _districtGraph[i].manpower = Singleton<GameManager>.Instance.GetDistrictSupportingSuspectsCount((DistrictIndex)i);
        }

        // Prisoners count double: prisoners 2, manpower 1, threat 0 and path 3 score 4+1-0-3=2.
        List<DistrictWeight> orderedPath = _districtGraph.OrderByDescending(o => o.prisoners * 2 + o.manpower - o.threat - o.path.Count).ToList();

        if (orderedPath[0].path.Count > 0)
        {
            Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.MoveToDistrict, orderedPath[0].path[0], Singleton<GameManager>.Instance.GetSuspectIndex(leader), FactionIndex.Rebels);
        }
        else
        {
            Singleton<GameManager>.Instance.GenerateTurnAction(ActionType.AssaultDistrictPrison, leader.district, Singleton<GameManager>.Instance.GetSuspectIndex(leader), FactionIndex.Rebels);
        }

    }
}
