/*
 * Turns six hex digits into an opaque Color, two digits per channel: "FF8000" gives red 1, green
 * 128/255 and blue 0.
 */
using System.Globalization;
using UnityEngine;

namespace GalneLor.Helpers
{
public static class ColorHelper
{
    /// <summary>
    /// "RRGGBB" to an opaque colour.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        return new Color(Channel(hex, 0), Channel(hex, 2), Channel(hex, 4));
    }

    private static float Channel(string hex, int start)
    {
        return int.Parse(hex.Substring(start, 2), NumberStyles.HexNumber) / 255f;
    }
}
}
