using UnityEngine;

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
}
