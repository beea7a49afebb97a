using System;
using System.Linq;

namespace GalneLor.Helpers
{
/// <summary>
/// Rolls drawn from UnityEngine.Random.
/// </summary>
public static class RandomHelper
{
    /// <summary>
    /// True with the given chance, from 0 (never) to 1 (always).
    /// </summary>
    public static bool ProbabilityCheckWithRoll(float chance)
    {
        return UnityEngine.Random.value < chance;
    }

    public static T RandomEnumValue<T>()
    {
        return RandomEnumValue((T[])Enum.GetValues(typeof(T)));
    }

    public static T RandomEnumValue<T>(T[] values)
    {
        return values[UnityEngine.Random.Range(0, values.Length)];
    }

    /// <summary>
    /// Any value of T but the two given.
    /// </summary>
    public static T RandomEnumValue<T>(T excluded1, T excluded2)
    {
        return RandomEnumValue(((T[])Enum.GetValues(typeof(T))).Where(v => !v.Equals(excluded1) && !v.Equals(excluded2)).ToArray());
    }
}
}
