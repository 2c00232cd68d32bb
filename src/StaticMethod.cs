using UnityEngine;
using System.Globalization;

/// <summary>
/// Shared helper methods with no state.
/// </summary>
public class StaticMethod
{
    /// <summary>
    /// floatの大小比較
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>aがbより大きい→1。逆だったら-1。同じ値だったら0。</returns>
    public static int ComparedByFloat(float a, float b)
    {
        // If either value is NaN, both comparisons are false and the method returns 0.
        if (a > b)
        {
            return 1;
        }
        else if (b > a)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// The number in text, read with the invariant culture as the CSV files use a decimal point.
    /// Empty or unparsable text gives -1, which the rest of the code reads as unknown.
    /// </summary>
    public static float ParseFloatOrUnknown(string text)
    {
        float value;
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : -1f;
    }
}
