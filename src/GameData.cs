/*
 * A ScriptableObject table of rows read by position. Load asks Resources once per name and caches
 * the result, including a null for a missing asset, in a static map kept per closed generic type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data table loaded from Resources, once per name.
/// </summary>
public class GameData<TDB, TData> : ScriptableObject where TDB : GameData<TDB, TData>
{
    private static readonly Dictionary<string, TDB> _loaded = new Dictionary<string, TDB>();

    [SerializeField]
    protected List<TData> _datarows = new List<TData>();

    public static TDB Load(string name)
    {
        TDB data;
        if (!_loaded.TryGetValue(name, out data))
        {
            data = Resources.Load<TDB>(name);
            _loaded[name] = data;
        }
        return data;
    }

    public int GetDataRowsCount()
    {
        return _datarows.Count;
    }

    public TData GetRowData(int index)
    {
        return _datarows[index];
    }
}
