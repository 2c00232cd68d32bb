// A small replacement for the outside text-asset helper that CSVManager calls, written from its
// callers.
using UnityEngine;

public static class TextAssetCommon
{
    /// <summary>
    /// The text of the Resources text asset at path (no extension).
    /// </summary>
    public static string ReadText(string path)
    {
        return Resources.Load<TextAsset>(path).text;
    }

    /// <summary>
    /// The text's lines; a final line break adds no empty line.
    /// </summary>
    public static string[] GetTextLines(string text)
    {
        string[] lines = text.Replace("\r\n", "\n").Split('\n');
        return text.EndsWith("\n") ? lines[..^1] : lines;
    }
}
