/*
 * Drives the district map. Every SpriteButton in this object's hierarchy becomes a district
 * button, and its clicks feed the selection state and OnDistrictSelected. A fixed adjacency graph
 * links the districts, buttons are tinted by influence, and routes are found over the graph. Both
 * _districtButtons and _districtGraph are indexed by casting DistrictIndex to int, so child order,
 * graph order and DistrictDB rows must line up. Awake fills every cache, and path queries read
 * live currentInfuence values from GameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GalneLor.Patterns;

using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using GalneLor.Helpers;

public class MapManager : ShowHideUI
{
	/// <summary>
	/// Graph node: one district and the nodes it borders; GenerateGraph creates one per DistrictDB
	/// row, in row order.
	/// </summary>
	private class Region
	{
		public DistrictIndex index;
	
		public List<Region> neighbours;
	};

	[SerializeField]
	private Physics2DRaycaster _mapInputSystem;

	/// <summary>
	/// Filled from GetComponentsInChildren, whose hierarchy order decides which button gets which
	/// DistrictIndex; any extra SpriteButton in the hierarchy shifts every index after it.
	/// </summary>
	private List<SpriteButton> _districtButtons = new List< SpriteButton >();
	private List<Region> _districtGraph;

	/// <summary>
	/// Read at indices 0 to 2 by SetDistrictInfluence; Awake sizes it by the FactionDB row count,
	/// which must be at least 3.
	/// </summary>
	private Color[] _factionColor;

	private SpriteButton _selectedDistrictButton;
	private DistrictIndex _selectedDistrict;

	public event System.Action<DistrictIndex> OnDistrictSelected;

	public Physics2DRaycaster MapInputSystem
	{
		get
		{
			return _mapInputSystem;
		}
	}

	public SpriteButton SelectedDistrictButton
	{
		get
		{
			return _selectedDistrictButton;
		}

		set
		{
			// The old button is deselected before the new one is selected. Assigning null also
			// resets SelectedDistrict to NONE, but assigning a button leaves SelectedDistrict
			// unchanged, so only the click handler keeps the two in step.
			if (_selectedDistrictButton != null)
			{
				_selectedDistrictButton.Selected = false; 
			}

			_selectedDistrictButton = value;
			
			if (_selectedDistrictButton != null)
			{
				_selectedDistrictButton.Selected = true;
			}
			else
			{
				_selectedDistrict = DistrictIndex.NONE;
			}
		}
	}

	public DistrictIndex SelectedDistrict
	{
		get
		{
			return _selectedDistrict;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		_selectedDistrict = DistrictIndex.NONE;
		GenerateMapCache();
		GenerateGraph();

		int factions = GameData<FactionDB, FactionData>.Load("FactionDB").GetDataRowsCount();
		_factionColor = new Color[factions];
		_factionColor[0] = ColorHelper.HexToColor("42501D");
		_factionColor[1] = ColorHelper.HexToColor("DCFF7F");
		_factionColor[2] = ColorHelper.HexToColor("1A2107");
		
	}

	private void GenerateMapCache()
	{

		// Generate cache for all district buttons
		_districtButtons.AddRange(transform.GetComponentsInChildren<SpriteButton>());
		for (int i = 0; i < _districtButtons.Count; i++)
		{
			// Per-iteration locals are captured so each click handler keeps its own index and
			// button; capturing i would give every handler the loop's final value.
			DistrictIndex districtIndex = (DistrictIndex)i;
			SpriteButton districtButton = _districtButtons[i];
			districtButton.OnClick += () => 
			{
				SelectedDistrictButton = districtButton;
				_selectedDistrict = districtIndex;
				if (OnDistrictSelected != null)
				{
					OnDistrictSelected(districtIndex);
				}
			};

			BoundTooltipTrigger tooltip = districtButton.GetComponent<BoundTooltipTrigger>();
			if (tooltip)
			{
				tooltip.text = GameData<DistrictDB, DistrictData>.Load("DistrictDB").GetRowData(districtIndex).name;
			}
		}

	}

	private void GenerateGraph()
	{
		_districtGraph = new List<Region>();
		
		DistrictDB data = GameData<DistrictDB, DistrictData>.Load("DistrictDB");
		for (int i = 0; i < data.GetDataRowsCount(); i++)
		{
			_districtGraph.Add(new Region() { index = (DistrictIndex)i, neighbours = new List<Region>() });
		}

		// Every link below is listed from both ends, so the graph is undirected; a new border must
		// be added to both districts.
		_districtGraph[(int)DistrictIndex.CHONP].neighbours.Add(_districtGraph[(int)DistrictIndex.WYL]);
		_districtGraph[(int)DistrictIndex.CHONP].neighbours.Add(_districtGraph[(int)DistrictIndex.OKS]);
		_districtGraph[(int)DistrictIndex.CHONP].neighbours.Add(_districtGraph[(int)DistrictIndex.WMR]);

		_districtGraph[(int)DistrictIndex.WYL].neighbours.Add(_districtGraph[(int)DistrictIndex.CHONP]);
		_districtGraph[(int)DistrictIndex.WYL].neighbours.Add(_districtGraph[(int)DistrictIndex.WMR]);
		_districtGraph[(int)DistrictIndex.WYL].neighbours.Add(_districtGraph[(int)DistrictIndex.HIGHTOWER]);
		_districtGraph[(int)DistrictIndex.WYL].neighbours.Add(_districtGraph[(int)DistrictIndex.CLAYTON]);

		_districtGraph[(int)DistrictIndex.OKS].neighbours.Add(_districtGraph[(int)DistrictIndex.CHONP]);
		_districtGraph[(int)DistrictIndex.OKS].neighbours.Add(_districtGraph[(int)DistrictIndex.WMR]);
		_districtGraph[(int)DistrictIndex.OKS].neighbours.Add(_districtGraph[(int)DistrictIndex.UTT]);

		_districtGraph[(int)DistrictIndex.WMR].neighbours.Add(_districtGraph[(int)DistrictIndex.UTT]);
		_districtGraph[(int)DistrictIndex.WMR].neighbours.Add(_districtGraph[(int)DistrictIndex.NAL]);
		_districtGraph[(int)DistrictIndex.WMR].neighbours.Add(_districtGraph[(int)DistrictIndex.HFD]);
		_districtGraph[(int)DistrictIndex.WMR].neighbours.Add(_districtGraph[(int)DistrictIndex.HIGHTOWER]);
		_districtGraph[(int)DistrictIndex.WMR].neighbours.Add(_districtGraph[(int)DistrictIndex.CHONP]);
		_districtGraph[(int)DistrictIndex.WMR].neighbours.Add(_districtGraph[(int)DistrictIndex.WYL]);
		_districtGraph[(int)DistrictIndex.WMR].neighbours.Add(_districtGraph[(int)DistrictIndex.OKS]);

		_districtGraph[(int)DistrictIndex.UTT].neighbours.Add(_districtGraph[(int)DistrictIndex.WMR]);
		_districtGraph[(int)DistrictIndex.UTT].neighbours.Add(_districtGraph[(int)DistrictIndex.OKS]);
		_districtGraph[(int)DistrictIndex.UTT].neighbours.Add(_districtGraph[(int)DistrictIndex.NAL]);

		_districtGraph[(int)DistrictIndex.NAL].neighbours.Add(_districtGraph[(int)DistrictIndex.UTT]);
		_districtGraph[(int)DistrictIndex.NAL].neighbours.Add(_districtGraph[(int)DistrictIndex.WMR]);
		_districtGraph[(int)DistrictIndex.NAL].neighbours.Add(_districtGraph[(int)DistrictIndex.HFD]);
		_districtGraph[(int)DistrictIndex.NAL].neighbours.Add(_districtGraph[(int)DistrictIndex.HIGHTOWER]);

		_districtGraph[(int)DistrictIndex.HFD].neighbours.Add(_districtGraph[(int)DistrictIndex.NAL]);
		_districtGraph[(int)DistrictIndex.HFD].neighbours.Add(_districtGraph[(int)DistrictIndex.WMR]);
		_districtGraph[(int)DistrictIndex.HFD].neighbours.Add(_districtGraph[(int)DistrictIndex.HIGHTOWER]);

		_districtGraph[(int)DistrictIndex.HIGHTOWER].neighbours.Add(_districtGraph[(int)DistrictIndex.NAL]);
		_districtGraph[(int)DistrictIndex.HIGHTOWER].neighbours.Add(_districtGraph[(int)DistrictIndex.HFD]);
		_districtGraph[(int)DistrictIndex.HIGHTOWER].neighbours.Add(_districtGraph[(int)DistrictIndex.WMR]);
		_districtGraph[(int)DistrictIndex.HIGHTOWER].neighbours.Add(_districtGraph[(int)DistrictIndex.WYL]);
		_districtGraph[(int)DistrictIndex.HIGHTOWER].neighbours.Add(_districtGraph[(int)DistrictIndex.CLAYTON]);
		_districtGraph[(int)DistrictIndex.HIGHTOWER].neighbours.Add(_districtGraph[(int)DistrictIndex.UPT]);

		_districtGraph[(int)DistrictIndex.UPT].neighbours.Add(_districtGraph[(int)DistrictIndex.HIGHTOWER]);
		_districtGraph[(int)DistrictIndex.UPT].neighbours.Add(_districtGraph[(int)DistrictIndex.CLAYTON]);

		_districtGraph[(int)DistrictIndex.CLAYTON].neighbours.Add(_districtGraph[(int)DistrictIndex.UPT]);
		_districtGraph[(int)DistrictIndex.CLAYTON].neighbours.Add(_districtGraph[(int)DistrictIndex.HIGHTOWER]);
		_districtGraph[(int)DistrictIndex.CLAYTON].neighbours.Add(_districtGraph[(int)DistrictIndex.WYL]);
	}

	public void SetDistrictInfluence(DistrictIndex district, float influence)
	{
		// Influence maps onto a three-colour scale: 0 gives _factionColor[2], 0.5 gives
		// _factionColor[0] and 1 gives _factionColor[1]. For example, 0.75 gives t = (0.75 - 0.5)
		// / 0.5 = 0.5, halfway between colours 0 and 1, and 0.25 gives t = 0.5 between colours 2
		// and 0.
		if (influence >= 0.5f)
		{
			_districtButtons[(int)district].Tint = Color.Lerp(_factionColor[0], _factionColor[1], (influence - 0.5f) / 0.5f);
			// The button must be a DistrictSpriteButton; both branches set its sprite from the
			// district's controller in GameManager.
			DistrictSpriteButton button = _districtButtons[(int)district] as DistrictSpriteButton;
			button.SetFactionSprite(GameManager.Instance.GetDistrictController(district));
		}
		else
		{
			_districtButtons[(int)district].Tint = Color.Lerp(_factionColor[2], _factionColor[0], influence / 0.5f);
			DistrictSpriteButton button = _districtButtons[(int)district] as DistrictSpriteButton;
			button.SetFactionSprite(GameManager.Instance.GetDistrictController(district));
		}
	}

	/// <summary>
	/// Shortest route by hop count, since a threat weight of 0 makes every step cost 1. The list
	/// starts at the first district after source and ends at target, so source equal to target
	/// gives an empty list.
	/// </summary>
	public List<DistrictIndex> GetPath(DistrictIndex source, DistrictIndex target)
	{
		Region districtSource = _districtGraph[(int)source];
		Region districtTarget = _districtGraph[(int)target];

		Stack<Region> path = DijkstraSortestPath(districtSource, districtTarget, 0);

		List<DistrictIndex> realPath = new List<DistrictIndex>();

		while (path.Count > 0)
		{
			realPath.Add(path.Pop().index);
		}

		return realPath;
	}

	/// <summary>
	/// Like GetPath, but with a threat weight of 2, so leaving a district with currentInfuence 1
	/// costs 3 instead of 1 and routes bend around high-influence districts when a detour is
	/// cheaper.
	/// </summary>
	public List<DistrictIndex> GetSafePath(DistrictIndex source, DistrictIndex target)
	{
		Region districtSource = _districtGraph[(int)source];
		Region districtTarget = _districtGraph[(int)target];

		Stack<Region> path = DijkstraSortestPath(districtSource, districtTarget, 2.0f);

		List<DistrictIndex> realPath = new List<DistrictIndex>();

		while (path.Count > 0)
		{
			realPath.Add(path.Pop().index);
		}

		return realPath;
	}

	public DistrictIndex GetRandomNeighbour(DistrictIndex index)
	{
		// The int overload of Random.Range excludes its upper bound, so each neighbour is equally
		// likely.
		int indexNeighbour = Random.Range(0, _districtGraph[(int)index].neighbours.Count);
		return _districtGraph[(int)index].neighbours[indexNeighbour].index;
	}

	public DistrictIndex GetSafestNeighbour(DistrictIndex index)
	{
		// Sorted ascending by currentInfuence, so the first entry has the lowest influence;
		// OrderBy is stable, so a tie goes to the neighbour listed first in GenerateGraph.
		List<Region> neighbours = _districtGraph[(int)index].neighbours.OrderBy(d => GameManager.Instance.GetDistrictState(d.index).currentInfuence).ToList();
		return neighbours[0].index;
	}

	/// <summary>
	/// Dijkstra over _districtGraph with a plain list as the queue: every node starts at infinity,
	/// and each round removes the unvisited node with the smallest distance. The route comes back
	/// as a stack that pops from the first step after source to target.
	/// </summary>
	private Stack<Region> DijkstraSortestPath(Region source, Region target, float threatweight)
	{
		Dictionary<Region, float> dist = new Dictionary<Region, float>();
		Dictionary<Region, Region> prev = new Dictionary<Region, Region>();
		List<Region> Q = new List<Region>();
		
		foreach (Region d in _districtGraph)
		{
			dist[d] = Mathf.Infinity;
			prev[d] = null;
			Q.Add(d);
		}

		// The source starts at its own weighted influence rather than 0; with weight 0 this is 0.
		dist[source] = 0 + GameManager.Instance.GetDistrictState(source.index).currentInfuence * threatweight;
		
		while (Q.Count > 0)
		{
            float min = Mathf.Infinity;
            Region u = null;
			foreach (Region d in Q)
            {
                if (dist[d] < min)
                {
                    min = dist[d];
                    u = d;
                }
            }

			Q.Remove(u);

			if (u == target)
			{
				
				Stack<Region> S = new Stack<Region>();

				// Walks prev back from target; source has no prev, so it is never pushed, and
				// target ends at the bottom of the stack.
				while (prev[u] != null)
				{
					S.Push(u);
					u = prev[u];
				}
				
				return S;
			}

			if (dist[u] == Mathf.Infinity)
			{
				break;
			}

			foreach (Region v in u.neighbours)
			{
				// A step costs 1 plus the weighted influence of the district being left; the
				// entered district's influence is not added. With weight 2, u at distance 1 with
				// influence 0.5 gives alt = 1 + 1 + 1 = 3.
				float alt = dist[u] + 1.0f + (GameManager.Instance.GetDistrictState(u.index).currentInfuence * threatweight);
				
				if (alt < dist[v])
				{
					dist[v] = alt;
					prev[v] = u;
				}
			}
		}

		return null;
	}




	public Vector3 GetDistrictWorldPosition (DistrictIndex index)
	{
		// Relies on the same child order as every other index lookup.
		return _districtButtons [(int)index].transform.position;
	}
}
