/*
 * Checks the viewer's rules from a fresh start: CSV parsing and field fallbacks, habitable zone
 * bounds, refine filters, sorting, paging, time-scale input, the orbit list's limit and layout,
 * the start dialogs and orbit shapes. UI tests drive the scene with typed commands through Run and
 * read results back with TextOf and TextIn. Refine fields keep their text between refines, so each
 * later step in a test adds to the filters already set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : ViewerTest
{
    /// <summary>
    /// Eighteen columns; the row parsed below fills only name, mass, orbital_period, star_name and
    /// star_mass, so the others are empty.
    /// </summary>
    private const string Header = "# name,mass,radius,temp_calculated,temp_measured,orbital_period,semi_major_axis,eccentricity,lambda_angle,inclination,omega,discovered,star_name,star_distance,star_mass,star_radius,star_teff,star_sp_type\n";

    [Fact]
    public void CsvParsing()
    {
        CSVManager csv = new CSVManager();
        // Covers a quoted field holding a comma, spaces around quotes, doubled quotes and CRLF
        // endings; the trailing newline adds no row, and the final empty field reads as "".
        List<Dictionary<string, string>> rows = csv.LoadCSVFromTextAsset(new TextAsset("a,b\r\n \"x, y\" ,\"say \"\"hi\"\"\"\r\n1,\r\n"));
        Assert.Equal(2, rows.Count);
        Assert.Equal("x, y", rows[0]["a"]);
        Assert.Equal("say \"hi\"", rows[0]["b"]);
        Assert.Equal("", rows[1]["b"]);

        // A row with fewer fields than the header throws instead of padding.
        Assert.Throws<IndexOutOfRangeException>(() => csv.LoadCSVFromTextAsset(new TextAsset("a,b\n1\n")));

        // Mass "abc" and an empty radius both fall back to -1, as does the empty star distance.
        Dictionary<string, string> row = csv.LoadCSVFromTextAsset(new TextAsset(Header + "X b,abc,,,,10,,,,,,,X,,1.5,,,\n"))[0];
        PlanetData planet = new PlanetData(row);
        StarData star = new StarData(row);
        Assert.Equal(-1f, planet.mass);
        Assert.Equal(-1f, planet.radius);
        Assert.Equal(10f, planet.orbitalPeriod);
        Assert.Equal(1.5f, star.mass);
        Assert.Equal(-1f, star.distance_pc);
    }

    /// <summary>
    /// The zone's inner and outer radius (plus the star's 0.1), or null for no zone.
    /// </summary>
    private static float[] Zone(float radius, float temperature, float mass)
    {
        HabitableZoneManager hz = Child(Host.Find("Sun"), "HabitableZone").GetComponent<HabitableZoneManager>();
        StarData star = new StarData { radius = radius, surfaceTemp = temperature, mass = mass };
        // A false return means the star gets no zone, so the mesh is not read.
        if (!hz.InitHabitableZone(star, Vector3.zero))
        {
            return null;
        }
        Vector3[] vertices = hz.GetComponent<MeshFilter>().mesh.vertices;
        // Rounding to three places lets exact float arrays compare equal.
        return new[] { (float)Math.Round(vertices[0].x, 3), (float)Math.Round(vertices[1].x, 3) };
    }

    [Fact]
    public void HabitableZoneBands()
    {
        // For a fixed radius, a hotter star moves both bounds outward and a cooler one moves them
        // inward, as the 6500 K and 4500 K rows show.
        Assert.Equal(new[] { 0.942f, 1.767f }, Zone(1f, 5778f, -1f));
        Assert.Equal(new[] { 1.018f, 1.966f }, Zone(1f, 6500f, -1f));
        Assert.Equal(new[] { 0.692f, 1.267f }, Zone(1f, 4500f, -1f));
        Assert.Equal(new[] { 0.626f, 1.138f }, Zone(2f, 3000f, -1f));
        // Without a radius the luminosity comes from the mass.
        Assert.Equal(new[] { 3.354f, 6.54f }, Zone(-1f, 5778f, 2f));
        // Neither 8000 K nor 1500 K gives a zone, and neither does a star lacking both radius and
        // mass, or lacking a temperature.
        Assert.Null(Zone(1f, 8000f, -1f));
        Assert.Null(Zone(1f, 1500f, -1f));
        Assert.Null(Zone(-1f, 5778f, -1f));
        Assert.Null(Zone(-1f, -1f, 2f));
    }

    [Fact]
    public void RefineBounds()
    {
        // At most one planet and a star radius from 1.657 to 2.362 leave three results.
        Run("click SearchButton", "click RefineButton", "type MaxPlanetCountField 1", "type MinStarRadiusField 1.657", "type MaxStarRadiusField 2.362", "click RefineDecideButton");
        Assert.Equal("Page 1 of 3 results", TextOf("ResultCountText"));

        // Text that is not a number is no bound.
        Run("click RefineButton", "type MinStarRadiusField abc", "type MinStarMassField 1.5", "click RefineDecideButton");
        Assert.Equal("Page 1 of 2 results", TextOf("ResultCountText"));

        // An unknown radius passes while there is no lower bound.
        Run("click RefineButton", "type MinStarMassField ", "type MaxStarRadiusField 0.7", "click RefineDecideButton");
        Assert.Equal("Page 1 of 2 results", TextOf("ResultCountText"));
        Assert.Equal("N/A", TextIn("SearchResultPanel(Clone)#2", "StarRadiusText"));

        Run("click RefineButton", "type NameField zzz", "click RefineDecideButton");
        Assert.Equal("No results found", TextOf("ResultCountText"));
        // With no results the first panel's name is blank.
        Assert.Equal("", TextIn("SearchResultPanel(Clone)#1", "NameText"));
    }

    [Fact]
    public void SortingWithUnknownValues()
    {
        Run("click SearchButton", "click RefineButton", "click RefineDecideButton", "click SortRadiusUpButton");
        Assert.Equal("OGLE-2005-BLG-390L", TextIn("SearchResultPanel(Clone)#1", "NameText"));
        // The same system that led ascending shows as panel #11 on page two when descending.
        Run("click SortRadiusDownButton", "click NextButton");
        Assert.Equal("OGLE-2005-BLG-390L", TextIn("SearchResultPanel(Clone)#11", "NameText"));
        // Equal counts go by name.
        Run("click SortPlanetCountDownButton");
        Assert.Equal("Kepler-90", TextIn("SearchResultPanel(Clone)#1", "NameText"));
        Assert.Equal("Sun", TextIn("SearchResultPanel(Clone)#2", "NameText"));
        Run("click SortMassUpButton");
        Assert.Equal("TRAPPIST-1", TextIn("SearchResultPanel(Clone)#1", "NameText"));
    }

    [Fact]
    public void PagingStopsAtTheEnds()
    {
        Run("click SearchButton", "click RefineButton", "click RefineDecideButton", "click PrevButton");
        Assert.Equal("Page 1 of 31 results", TextOf("ResultCountText"));
        Assert.Equal("Sun", TextIn("SearchResultPanel(Clone)#1", "NameText"));
        // The second Next is ignored because page two is the last.
        Run("click NextButton", "click NextButton");
        Assert.Equal("Page 2 of 31 results", TextOf("ResultCountText"));
        Assert.Equal("Fomalhaut", TextIn("SearchResultPanel(Clone)#11", "NameText"));
        Run("click PrevButton");
        Assert.Equal("Page 1 of 31 results", TextOf("ResultCountText"));
    }

    [Fact]
    public void TimeScaleIgnoresBadText()
    {
        // Text that is not a number leaves the rate at 0.01 and the day field at its value: 0.01
        // years times 365.2425 days gives 3.6524248 as a float.
        Run("type YearPerSecondField abc");
        Assert.Equal(0.01f, MyStaticObject.YearPerSecond);
        Assert.Equal("3.6524248", Get<InputField>("DayPerSecondField").text);
        // An empty day field is ignored too, and the year field keeps its bad text.
        Run("type DayPerSecondField ");
        Assert.Equal(0.01f, MyStaticObject.YearPerSecond);
        Assert.Equal("abc", Get<InputField>("YearPerSecondField").text);
    }

    [Fact]
    public void OrbitListHoldsFive()
    {
        foreach (string name in new[] { "TRAPPIST", "Kepler-90", "55 Cnc", "HD 10180", "GJ 876" })
        {
            AddSystem(name);
        }
        // With five systems listed, adding a sixth is refused.
        Run("click SearchButton", "click RefineButton", "type NameField Kepler-11", "click RefineDecideButton", "click SearchResultPanel(Clone)#1", "click AddButton");
        Assert.Equal("これ以上リストに追加できません。", TextOf("DialogText"));
        // The dialog shows the refusal, while the add button keeps its label and the system is not
        // shown.
        Assert.Equal("リストに追加", TextOf("AddButtonText"));
        Assert.False(Shown("Kepler-11"));
        Run("click SearchCloseButton", "click OrbitListButton");
        Assert.Equal("GJ 876", TextIn("OrbitListItem(Clone)#5", "NameText"));
        // No sixth list item exists, so Find throws.
        Assert.Throws<CommandException>(() => Host.Find("OrbitListItem(Clone)#6"));
    }

    [Fact]
    public void SkipHidesEveryStartDialog()
    {
        // One skip hides the first panel, and a second later the second dialog has not appeared.
        Run("click SkipButton1");
        Assert.False(Shown("StartDialogPanel"));
        Run("wait 1");
        Assert.False(Shown("StartDialog2"));
    }

    [Fact]
    public void OrbitFromThePeriod()
    {
        PlanetaryOrbit orbit = UnityEngine.Object.Instantiate(Host.Find("Mercury").GetComponent<PlanetaryOrbit>(), Vector3.zero, Quaternion.identity);
        LineRenderer line = Line(orbit.gameObject);
        // With no axis, the 8-year period gives 4 AU, since the cube of the axis equals the square
        // of the period; an unknown eccentricity gives a circle of radius 4 plus 0.1.
        orbit.Init(new PlanetData { name = "X", semiMajorAxis = -1f, orbitalPeriod = 8f * 365.2425f, eccentricity = -1f });
        Assert.Equal(4.1f, line.GetPosition(0).x, 3);
        Assert.Equal(4.1f, line.GetPosition(90).z, 3);

        // A known axis and eccentricity give an ellipse about the shifted centre.
        orbit.Init(new PlanetData { name = "Y", semiMajorAxis = 1f, orbitalPeriod = 1f, eccentricity = 0.6f });
        // The semi-minor axis is 1·√(1−0.36)=0.8, plus 0.1 gives x 0.9; z is 1 plus 0.1, and the
        // centre shifts by a·e=0.6.
        Assert.Equal(0.9f, line.GetPosition(0).x, 3);
        Assert.Equal(1.1f, line.GetPosition(90).z, 3);
        Assert.Equal(0.6f, Child(orbit.gameObject, "PositionCenter").transform.localPosition.z, 3);
    }

    [Fact]
    public void OrbitListLayoutAfterRemoval()
    {
        Run("click OrbitListButton");
        AddSystem("TRAPPIST");
        AddSystem("Kepler-90");
        AddSystem("55 Cnc");
        // Rows step down by 0.11 in anchor height, 0.10 tall with a 0.01 gap: minimums 0.69, 0.58,
        // 0.47.
        Assert.Equal(0.47f, Get<RectTransform>("OrbitListItem(Clone)#3").anchorMin.y, 3);

        Run("click RemoveButton#1");
        // After the first row is removed the others move up one slot, and 55 Cnc becomes the
        // second row.
        Assert.Equal(new Vector2(0f, 0.69f), Get<RectTransform>("OrbitListItem(Clone)#1").anchorMin);
        Assert.Equal(new Vector2(1f, 0.68f), Get<RectTransform>("OrbitListItem(Clone)#2").anchorMax);
        Assert.Equal("55 Cnc", TextIn("OrbitListItem(Clone)#2", "NameText"));
    }
}
