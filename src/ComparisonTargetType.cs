/*
 * Comparison bodies; their declaration order sets the integers saved to PlayerPrefs and shown in
 * the dropdown.
 */
using UnityEngine;

public enum ComparisonTargetType
{
    Jupiter,
    Earth,
}
