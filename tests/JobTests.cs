using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the program, driven as the typed commands drive it.
/// </summary>
public class JobTests : ViewerTest
{
    /// <summary>
    /// Runs commands and gives what Application.OpenURL printed meanwhile.
    /// </summary>
    private string Printed(params string[] lines)
    {
        StringWriter console = new StringWriter();
        TextWriter before = Console.Out;
        Console.SetOut(console);
        Run(lines);
        Console.SetOut(before);
        return console.ToString();
    }

    [Fact]
    public void Search()
    {
        Run("click SearchButton", "click RefineButton", "click RefineDecideButton");
        Assert.Equal("Page 1 of 31 results", TextOf("ResultCountText"));
        Run("click NextButton");
        Assert.Equal("Page 2 of 31 results", TextOf("ResultCountText"));
        Assert.Equal("", TextIn("SearchResultPanel(Clone)#12", "NameText"));

        // A sort shows the first page, label and rows alike.
        Run("click SortNameUpButton");
        Assert.Equal("Page 1 of 31 results", TextOf("ResultCountText"));
        Assert.Equal("51 Peg", TextIn("SearchResultPanel(Clone)#1", "NameText"));
        Assert.Equal("1", TextIn("SearchResultPanel(Clone)#1", "PlanetCountText"));
        Assert.Equal("1.27", TextIn("SearchResultPanel(Clone)#1", "StarRadiusText"));

        Run("click RefineButton", "type NameField kepler 1", "type MinPlanetCountField 5", "click RefineDecideButton");
        Assert.Equal("Page 1 of 2 results", TextOf("ResultCountText"));
        Assert.Equal("Kepler-11", TextIn("SearchResultPanel(Clone)#1", "NameText"));
        Assert.Equal("Kepler-186", TextIn("SearchResultPanel(Clone)#2", "NameText"));

        Run("click SearchCloseButton");
        Assert.False(Shown("SearchPanel"));
    }

    [Fact]
    public void PlanetarySystemViewer()
    {
        Run("click SearchButton", "click RefineButton", "type NameField TRAPPIST", "click RefineDecideButton", "click SearchResultPanel(Clone)#1");
        Assert.Equal("TRAPPIST-1", TextOf("SystemNameText"));
        Assert.Equal("7", TextOf("SystemPlanetCountText"));
        Assert.Equal("0.09 M<size=9>sun</size>", TextIn("SystemViewerPanel", "StarMassText"));
        Assert.Equal(340f, Get<RectTransform>("StarBalance").localEulerAngles.z, 2);
        Assert.Equal("40.54 ly (12.43 pc)", TextIn("SystemViewerPanel", "DistanceText"));
        Assert.Equal("2566 K (2292.85 ℃)", TextIn("SystemViewerPanel", "StarTemperatureText"));
        Assert.Equal("TRAPPIST-1 h", TextIn("PlanetItemPanel(Clone)#7", "NameText"));
        Assert.Equal("0.07R<size=9>j</size>", TextIn("PlanetItemPanel(Clone)#7", "RadiusText"));

        Run("click AddButton");
        Assert.Equal("TRAPPIST-1 をリストへ追加しました。", TextOf("DialogText"));
        Assert.Equal("リストから外す", TextOf("AddButtonText"));
        Assert.True(Shown("AddedMark"));
        Run("click AddButton");
        Assert.Equal("リストから外しました。", TextOf("DialogText"));
        Assert.False(Shown("AddedMark"));

        Assert.Contains("Open URL: http://exoplanet.eu/catalog/TRAPPIST-1/", Printed("click SystemLinkButton"));
    }

    [Fact]
    public void PlanetViewer()
    {
        Run("click OrbitListButton", "click SelectButton#1");
        Assert.False(Shown("AddButton"));
        Run("click PlanetItemPanel(Clone)#5");
        Assert.Equal("Jupiter", TextIn("PlanetViewerPanel", "PlanetNameText"));
        Assert.Equal("1.00 M<size=9>j</size>", TextIn("PlanetViewerPanel", "PlanetMassText"));
        Assert.Equal("1.00 R<size=9>j</size>", TextIn("PlanetViewerPanel", "PlanetRadiusText"));
        Assert.Equal("165.00", TextIn("PlanetViewerPanel", "PlanetTemperatureText"));
        Assert.True(Shown("JupiterMassImage"));

        Run("choose CompTargetDropdown 1");
        Assert.Equal("317.83 M<size=9>E</size>", TextIn("PlanetViewerPanel", "PlanetMassText"));
        Assert.Equal("11.21 R<size=9>E</size>", TextIn("PlanetViewerPanel", "PlanetRadiusText"));
        Assert.True(Shown("EarthMassImage"));
        Assert.False(Shown("JupiterRadiusImage"));
        Run("click ChangeTargetButton");
        Assert.Equal("1.00 M<size=9>j</size>", TextIn("PlanetViewerPanel", "PlanetMassText"));
        Run("click ChangeTargetButton");
        Assert.Equal("317.83 M<size=9>E</size>", TextIn("PlanetViewerPanel", "PlanetMassText"));

        Assert.Contains("Open URL: http://exoplanet.eu/catalog/Jupiter/", Printed("click PlanetLinkButton"));
    }

    [Fact]
    public void OrbitColour()
    {
        AddSystem("TRAPPIST");
        RectTransform selector = Get<RectTransform>("Selector");
        Assert.Equal(Get<RectTransform>("RedSwatch").anchorMin, selector.anchorMin);
        Run("click BlueSwatch");
        Assert.Equal(Get<RectTransform>("BlueSwatch").anchorMin, selector.anchorMin);
        Assert.Equal("Check", Get<Animator>("Selector").trigger);
        Run("click ColorDecideButton");
        AddSystem("Kepler-90");
        Run("click OrbitListButton");

        Color blue = new Color(0f, 0f, 1f);
        GameObject trappist = Host.Find("TRAPPIST-1");
        Assert.Equal(blue, Get<Image>("ColorImage").color);
        Assert.Equal(blue, Child(trappist, "PositionCenter").GetComponent<LineRenderer>().startColor);
        Assert.Equal(blue, Child(trappist, "Planet").GetComponent<Renderer>().sharedMaterial.color);
        Assert.Equal(blue, Child(trappist, "PlanetNameText").GetComponent<Text>().color);
        // Each system's zone keeps its own colour.
        Assert.Equal(blue, Child(trappist, "HabitableZone").GetComponent<Renderer>().sharedMaterial.color);
        Assert.Equal(new Color(1f, 0f, 0f), Child(Host.Find("Kepler-90"), "HabitableZone").GetComponent<Renderer>().sharedMaterial.color);

        // Close changes nothing.
        Run("click ColorButton#1", "click GreenSwatch", "click ColorCloseButton");
        Assert.Equal(blue, Get<Image>("ColorImage").color);
    }

    [Fact]
    public void Settings()
    {
        Run("click SettingButton", "choose LanguageDropdown 1", "slide ZoomSensitivitySlider 2");
        Assert.Equal("Search", TextIn("SearchButton"));
        Assert.Equal("Jupiter", TextIn("SettingCompTargetDropdown"));
        Assert.Equal("100", TextOf("ZoomSensitivityText"));
        Run("click SettingDecideButton");

        // The next start loads what was decided.
        Scene.Start();
        Run("wait 0.1");
        Assert.Equal("Search", TextIn("SearchButton"));
        Assert.Equal(ComparisonTargetType.Jupiter, MyStaticObject.CurrentCompTargetType);
        Assert.Equal(100f, MyStaticObject.ZoomSensitivity, 2);

        // Close restores the values of the moment the panel opened.
        Run("click SettingButton", "choose LanguageDropdown 0", "choose SettingCompTargetDropdown 1", "slide ZoomSensitivitySlider 0");
        Assert.Equal("検索", TextIn("SearchButton"));
        Assert.Equal(ComparisonTargetType.Earth, MyStaticObject.CurrentCompTargetType);
        Run("click SettingCloseButton");
        Assert.Equal("Search", TextIn("SearchButton"));
        Assert.Equal(ComparisonTargetType.Jupiter, MyStaticObject.CurrentCompTargetType);
        Assert.Equal(100f, MyStaticObject.ZoomSensitivity, 2);
    }
}
