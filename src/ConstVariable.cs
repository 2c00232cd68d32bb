using UnityEngine;

/// <summary>
/// Placeholder text shown for values that are unknown.
/// </summary>
public class ConstVariable
{
    public const string UnknownText_en = "N/A";
    public const string UnknownText_jp = "不明";

    /// <summary>
    /// Starts in English. Nothing switches it to UnknownText_jp.
    /// </summary>
    public static string UnknownText = UnknownText_en;
}
