using System;

/// <summary>
/// Data table whose rows are read by an enum index.
/// </summary>
public class IndexedGameData<TDB, TData, TIndex> : GameData<TDB, TData> where TDB : GameData<TDB, TData> where TIndex : struct
{
    public TData GetRowData(TIndex index)
    {
        return GetRowData(Convert.ToInt32(index));
    }
}
