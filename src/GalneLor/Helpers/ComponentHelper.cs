/*
 * Replaces parts with a new array of the root's children in sibling order; a root without children
 * gives an empty array.
 */
using UnityEngine;

namespace GalneLor.Helpers
{
public static class ComponentHelper
{
    /// <summary>
    /// The root's children, in order.
    /// </summary>
    public static void CacheChildsFromRoot(Transform root, ref GameObject[] parts)
    {
        parts = new GameObject[root.childCount];
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i] = root.GetChild(i).gameObject;
        }
    }
}
}
