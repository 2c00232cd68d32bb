/*
 * Display languages; the integer of each is what the settings panel saves to PlayerPrefs.
 */
using UnityEngine;

public enum LanguageType
{
    Japanese,
    English,
}
