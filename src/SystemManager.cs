using UnityEngine;
using System;

/// <summary>
/// Copies saved PlayerPrefs settings into MyStaticObject.
/// </summary>
public class SystemManager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Loaded once, when the scene starts; the settings panel changes the values after that.
        LoadSetting();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadSetting()
    {
        int languageTypeInt = PlayerPrefs.GetInt("LanguageType", 0);
        // Enum.ToObject accepts any int, so a stored number with no matching LanguageType still
        // becomes an enum value without throwing.
        MyStaticObject.CurrentLanguageType = (LanguageType)Enum.ToObject(typeof(LanguageType), languageTypeInt);

        int compTargetPlanetInt = PlayerPrefs.GetInt("ComparisonTargetType", 0);
        MyStaticObject.CurrentCompTargetType = (ComparisonTargetType)Enum.ToObject(typeof(ComparisonTargetType), compTargetPlanetInt);

        // Falls back to a sensitivity of 1.0 when nothing has been saved.
        MyStaticObject.ZoomSensitivity = PlayerPrefs.GetFloat("ZoomSensitivity", 1.0f);
    }
}
