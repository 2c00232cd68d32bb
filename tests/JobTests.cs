/*
 * Drives the viewer through the ViewerTest helpers. Run feeds it typed commands such as click,
 * type, toggle, choose, slide, scroll, drag and wait. The checks then read named scene objects,
 * label texts and the static state held on MyStaticObject. The facts cover loading the star
 * catalogue and CSV files, then orbits, time scale and the camera, then the search, viewer, orbit
 * list, colour, habitable zone and settings panels. Console output from Application.OpenURL and
 * Debug.Log is caught by swapping Console.Out or Console.Error around the commands and putting the
 * old writer back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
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
        // The OpenURL stub writes with Console.WriteLine, so Console.Out is swapped for a
        // StringWriter only while Run executes. It is put back before reading so that later output
        // goes to the real standard output again.
        StringWriter console = new StringWriter();
        TextWriter before = Console.Out;
        Console.SetOut(console);
        Run(lines);
        Console.SetOut(before);
        return console.ToString();
    }

    private static float Degrees(Vector3 p)
    {
        // Angle of p in the XZ plane, measured from +x toward +z, in degrees from -180 to 180,
        // with y ignored. For example (0, 0, 1) gives 90 and (-1, 0, 0) gives 180.
        return (float)(Math.Atan2(p.z, p.x) * 180.0 / Math.PI);
    }

    [Fact]
    public void Catalogue()
    {
        List<StarData> stars = MyStaticObject.StaticExoplanetData.starDatas;
        Assert.Equal(31, stars.Count);
        Assert.Equal("Sun", stars[0].name);
        Assert.Equal(8, stars[0].planets.Count);
        StarData gj581 = stars.Find(s => s.name == "GJ 581");
        // The planets keep the catalogue's order b, c, e, d, rather than being sorted by name.
        Assert.Equal(new[] { "GJ 581 b", "GJ 581 c", "GJ 581 e", "GJ 581 d" }, gj581.planets.ConvertAll(p => p.name));
        Assert.Equal(0.31f, gj581.mass);
        StarData ogle = stars.Find(s => s.name == "OGLE-2005-BLG-390L");
        // -1 stands for an unknown value here: this star's radius and temperature and its planet's
        // eccentricity. The discovered field stays a string such as 2005.
        Assert.Equal(-1f, ogle.radius);
        Assert.Equal(-1f, ogle.surfaceTemp);
        Assert.Equal(-1f, ogle.planets[0].eccentricity);
        Assert.Equal("2005", ogle.planets[0].discovered);

        // A culture with a decimal comma reads the file's decimal points alike.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Cloned from the invariant culture so that only the separators differ: a comma for
        // decimals and a point for groups. Under these, text like 0.31 read by the current culture
        // would not come back as 0.31. The culture is restored in finally so that a failing load
        // leaves no other test running under it.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            MyStaticObject.StaticExoplanetData.LoadExoplanetCSV();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // Checked after the reload under the comma culture: the mass must still be 0.31.
        Assert.Equal(0.31f, stars.Find(s => s.name == "GJ 581").mass);
    }

    [Fact]
    public void CsvFiles()
    {
        CSVManager csv = new CSVManager();
        List<string> keys = new List<string> { "name", "note", "count" };
        List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>
        {
            new Dictionary<string, string> { { "name", "Kepler-11" }, { "note", "six, \"packed\"" }, { "count", "6" } },
            new Dictionary<string, string> { { "name", "Sun" } },
        };

        // Round trip through a file. The note holds a comma and quotes, so it only comes back
        // whole if saving quotes the field and loading unquotes it. The second row has no note and
        // no count.
        csv.PathSaveCSV(rows, keys, "TestData", "rows.csv");
        List<Dictionary<string, string>> loaded = csv.PathLoadCSV("TestData", "rows.csv");

        Assert.Equal(2, loaded.Count);
        Assert.Equal("Kepler-11", loaded[0]["name"]);
        Assert.Equal("six, \"packed\"", loaded[0]["note"]);
        Assert.Equal("6", loaded[0]["count"]);
        // A key missing from a saved row comes back as an empty string rather than a missing key.
        Assert.Equal("", loaded[1]["count"]);
        // Goes through the Resources stub, which reads Resources/CSV/solar_system with .csv or
        // .txt under the data folder; 14 rows are expected.
        Assert.Equal(14, csv.ResourcesLoadCSV("CSV/solar_system").Count);

        // viewCsvDicList reports through Debug.Log, which the stub writes to standard error, so
        // Console.Error is swapped here. Each line gives the row index, the key, a colon and the
        // value, as in 0 name : Kepler-11.
        StringWriter log = new StringWriter();
        TextWriter before = Console.Error;
        Console.SetError(log);
        csv.viewCsvDicList(loaded, keys);
        Console.SetError(before);
        Assert.Contains("0 name : Kepler-11", log.ToString());
    }

    [Fact]
    public void SolarSystem()
    {
        GameObject sun = Host.Find("Sun");
        StarSystem solar = sun.GetComponent<StarSystem>();
        // The Sun's system in the scene has 13 planets. Mars's orbit line starts white, while
        // Pluto's is grey at 0.5.
        Assert.Equal(13, solar.GetStarData().planets.Count);
        Assert.Equal(Color.white, Line(Child(sun, "Mars")).startColor);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Line(Child(sun, "Pluto")).startColor);
        // The orbit list's solar-system item names the Sun.
        Run("click OrbitListButton");
        Assert.Equal("Sun", TextIn("SolarSystemItem", "NameText"));

        // starName is private, so SetField sets it. loadStarSystem then builds from the new name,
        // and GetStarData reports Kepler-90.
        SetField(solar, "starName", "Kepler-90");
        solar.loadStarSystem();
        Assert.Equal("Kepler-90", solar.GetStarData().name);
    }

    [Fact]
    public void Orbits()
    {
        GameObject earth = Child(Host.Find("Sun"), "Earth");
        LineRenderer line = Line(earth);
        // Earth's orbit line has 362 points. Point 90 lies about 1.1 along z, the same distance at
        // which the circular orbit with semiMajorAxis 1 further down puts its planet along x.
        Assert.Equal(362, line.positionCount);
        Assert.Equal(1.1f, line.GetPosition(90).z, 2);
        Transform planet = Child(earth, "Planet").transform;
        Assert.Equal("Earth", Child(earth, "PlanetNameText").GetComponent<Text>().text);
        Assert.Equal(Color.white, Child(earth, "PlanetNameText").GetComponent<Text>().color);

        // 0.5 years per second for 0.5 seconds is a quarter year, so the planet moves 90 degrees.
        // Adding 360 and taking the remainder keeps a crossing of the -180/180 seam right: going
        // from 170 to -100 gives (-270 + 360) % 360 = 90.
        Run("type YearPerSecondField 0.5");
        float start = Degrees(planet.localPosition);
        Run("wait 0.5");
        Assert.Equal(90f, (Degrees(planet.localPosition) - start + 360f) % 360f, 0);

        // The label turns to the camera.
        Transform label = Child(earth, "NameRoot").transform;
        // The dot product of the label's forward axis with the unit vector to the camera is the
        // cosine of the angle between them. A value of 1 to three places means the label looks
        // straight at the camera.
        Vector3 toCamera = Host.Find("Main Camera").transform.position - label.position;
        Vector3 facing = label.rotation * new Vector3(0f, 0f, 1f);
        Assert.Equal(1f, (facing.x * toCamera.x + facing.y * toCamera.y + facing.z * toCamera.z) / toCamera.magnitude, 3);

        // The orbits of the edge-on 55 Cnc share its tilt.
        Transform cnc = Host.Find("55 Cnc").transform;
        // 55 Cnc's rotation turns the up axis onto +z. Every child carrying a PlanetaryOrbit must
        // turn up to that same normal (dot product 1). The final count check stops the loop from
        // passing when no orbit is found.
        Vector3 up = new Vector3(0f, 1f, 0f);
        Vector3 normal = cnc.rotation * up;
        Assert.Equal(1f, normal.z, 3);
        int orbits = 0;
        for (int i = 0; i < cnc.childCount; i++)
        {
            if (cnc.GetChild(i).GetComponent<PlanetaryOrbit>() != null)
            {
                Vector3 orbitNormal = cnc.GetChild(i).rotation * up;
                Assert.Equal(1f, orbitNormal.x * normal.x + orbitNormal.y * normal.y + orbitNormal.z * normal.z, 3);
                orbits++;
            }
        }
        Assert.NotEqual(0, orbits);

        // An unknown or zero period keeps the planet still at the start of its orbit.
        foreach (float period in new[] { -1f, 0f })
        {
            // A copy of Earth's orbit gets period -1, then 0, with semiMajorAxis 1 and
            // eccentricity 0. After half a second its planet must still sit at x 1.1, where that
            // orbit starts.
            PlanetaryOrbit orbit = UnityEngine.Object.Instantiate(earth.GetComponent<PlanetaryOrbit>(), Vector3.zero, Quaternion.identity);
            orbit.Init(new PlanetData { name = "X", semiMajorAxis = 1f, orbitalPeriod = period, eccentricity = 0f });
            Run("wait 0.5");
            Assert.Equal(1.1f, Child(orbit.gameObject, "Planet").transform.localPosition.x, 3);
        }
    }

    [Fact]
    public void TimeScale()
    {
        // The year field starts at 0.01. Typing 2 years per second shows 730.48 days per second,
        // and typing 182.62125 days gives 0.5 years. Both fit a year of about 365.24 days: 2 ×
        // 365.24 = 730.48, and 182.62125 / 365.2425 = 0.5.
        Assert.Equal("0.01", Get<InputField>("YearPerSecondField").text);
        Run("type YearPerSecondField 2");
        Assert.Equal(2f, MyStaticObject.YearPerSecond);
        Assert.Equal("730.48", Get<InputField>("DayPerSecondField").text);
        Run("type DayPerSecondField 182.62125");
        Assert.Equal(0.5f, MyStaticObject.YearPerSecond, 4);
        Assert.Equal("0.5", Get<InputField>("YearPerSecondField").text);
    }

    [Fact]
    public void Camera()
    {
        Transform cam = Host.Find("Main Camera").transform;
        Transform earth = Child(Host.Find("Sun"), "Earth").transform;
        // The camera distances checked are powers of ten: 3.16 ≈ 10^0.5, 1000 = 10^3 and 31.6 ≈
        // 10^1.5.
        Assert.Equal(-3.16f, cam.localPosition.z, 2);
        Run("scroll -1");
        Assert.Equal(-1000f, cam.localPosition.z, 0);
        // At distance 1000 the planet is scaled to 16 and the orbit line is 4 wide.
        Assert.Equal(16f, Child(earth.gameObject, "Planet").transform.localScale.x, 2);
        Assert.Equal(4f, Line(earth.gameObject).startWidth, 2);
        Run("scroll 0.5");
        Assert.Equal(-31.6f, cam.localPosition.z, 1);

        Transform pivot = Host.Find("CameraPivot").transform;
        Run("drag 0.1 5");
        // Euler angles read back from 0 to 360, so a tilt of 300 is -60, and the 350 further down
        // is -10.
        Assert.Equal(28.5f, pivot.localEulerAngles.y, 1);
        Assert.Equal(300f, pivot.localEulerAngles.x, 1);

        // The search, orbit list and settings panels hold the camera.
        foreach (string open in new[] { "click SearchButton", "click OrbitListButton", "click SettingButton" })
        {
            // Scroll and drag sent while any of these panels is open must leave distance and pivot
            // as they were. All three close buttons are clicked so that whichever panel opened is
            // shut before the next round.
            Run(open, "scroll 1", "drag 1 0");
            Assert.Equal(-31.6f, cam.localPosition.z, 1);
            Assert.Equal(28.5f, pivot.localEulerAngles.y, 1);
            Run("click SearchCloseButton", "click OrbitListCloseButton", "click SettingCloseButton");
        }

        // A view that starts tilted up keeps its tilt.
        Scene.Build();
        Host.Find("CameraPivot").transform.localEulerAngles = new Vector3(-10f, 0f, 0f);
        Run("wait 0.1");
        Assert.Equal(350f, Host.Find("CameraPivot").transform.localEulerAngles.x, 1);
    }

    [Fact]
    public void StartDialogs()
    {
        // OK on the first dialog swaps it for the second, and OK on the second hides the whole
        // start panel.
        Run("click OKButton1");
        Assert.False(Shown("StartDialog1"));
        Assert.True(Shown("StartDialog2"));
        Run("click OKButton2");
        Assert.False(Shown("StartDialogPanel"));
    }

    [Fact]
    public void MainMenu()
    {
        // Each main menu button shows its panel. The viewer button hides the main menu, and the
        // main menu button brings it back.
        Run("click SearchButton");
        Assert.True(Shown("SearchPanel"));
        Run("click OrbitListButton");
        Assert.True(Shown("OrbitListPanel"));
        Run("click SettingButton");
        Assert.True(Shown("SettingPanel"));
        Run("click ViewerButton");
        Assert.False(Shown("MainMenuPanel"));
        Run("click MainMenuButton");
        Assert.True(Shown("MainMenuPanel"));
    }

    [Fact]
    public void Search()
    {
        // Deciding with the refine form untouched lists all 31 stars. On page 2, row slot 12 shows
        // an empty name.
        Run("click SearchButton", "click RefineButton", "click RefineDecideButton");
        Assert.Equal("Page 1 of 31 results", TextOf("ResultCountText"));
        Run("click NextButton");
        Assert.Equal("Page 2 of 31 results", TextOf("ResultCountText"));
        Assert.Equal("", TextIn("SearchResultPanel(Clone)#12", "NameText"));

        // A sort shows the first page, label and rows alike.
        Run("click SortNameUpButton");
        // Sorting by name upward jumps back to page 1, with 51 Peg first; its planet count shows 1
        // and its star radius 1.27.
        Assert.Equal("Page 1 of 31 results", TextOf("ResultCountText"));
        Assert.Equal("51 Peg", TextIn("SearchResultPanel(Clone)#1", "NameText"));
        Assert.Equal("1", TextIn("SearchResultPanel(Clone)#1", "PlanetCountText"));
        Assert.Equal("1.27", TextIn("SearchResultPanel(Clone)#1", "StarRadiusText"));

        // The name kepler 1, in lower case and with a space, together with at least 5 planets
        // leaves Kepler-11 and Kepler-186, in that order.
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
        // TRAPPIST finds TRAPPIST-1 as the first result, and clicking that row opens the system
        // viewer.
        Run("click SearchButton", "click RefineButton", "type NameField TRAPPIST", "click RefineDecideButton", "click SearchResultPanel(Clone)#1");
        Assert.Equal("TRAPPIST-1", TextOf("SystemNameText"));
        Assert.Equal("7", TextOf("SystemPlanetCountText"));
        Assert.Equal("0.09 M<size=9>sun</size>", TextIn("SystemViewerPanel", "StarMassText"));
        // StarBalance tilts to 340, that is -20 degrees.
        Assert.Equal(340f, Get<RectTransform>("StarBalance").localEulerAngles.z, 2);
        // The distance shows light years with parsecs: 12.43 pc × about 3.26 = 40.54 ly. The
        // temperature shows kelvin with Celsius: 2566 − 273.15 = 2292.85.
        Assert.Equal("40.54 ly (12.43 pc)", TextIn("SystemViewerPanel", "DistanceText"));
        Assert.Equal("2566 K (2292.85 ℃)", TextIn("SystemViewerPanel", "StarTemperatureText"));
        Assert.Equal("TRAPPIST-1 h", TextIn("PlanetItemPanel(Clone)#7", "NameText"));
        Assert.Equal("0.07R<size=9>j</size>", TextIn("PlanetItemPanel(Clone)#7", "RadiusText"));

        // Add reports in the dialog, relabels the button and shows the result row's added mark.
        // The mark is still there after the search runs again, and a second Add on the same system
        // takes it off the list and hides the mark.
        Run("click AddButton");
        Assert.Equal("TRAPPIST-1 をリストへ追加しました。", TextOf("DialogText"));
        Assert.Equal("リストから外す", TextOf("AddButtonText"));
        Assert.True(Shown("AddedMark"));
        Run("click RefineButton", "click RefineDecideButton");
        Assert.True(Shown("AddedMark"));
        Run("click SearchResultPanel(Clone)#1", "click AddButton");
        Assert.Equal("リストから外しました。", TextOf("DialogText"));
        Assert.False(Shown("AddedMark"));
        // Printed catches the address that the link button passes to OpenURL; it carries the
        // system's name.
        Assert.Contains("Open URL: http://exoplanet.eu/catalog/TRAPPIST-1/", Printed("click SystemLinkButton"));

        // Remove in a viewer opened from the orbit list leaves the search rows' marks alone.
        Run("click RefineButton", "type NameField ", "click RefineDecideButton", "click SearchResultPanel(Clone)#2", "click AddButton",
            "click SearchResultPanel(Clone)#4", "click AddButton", "click OrbitListButton", "click SelectButton#1", "click AddButton");
        // Systems from result rows 2 and 4 are added, then the first orbit-list entry is removed
        // through its viewer; row 4's mark must stay on.
        Assert.True(Child(Host.Find("SearchResultPanel(Clone)#4"), "AddedMark").activeSelf);

        // Remove after the orbit list has taken the system out puts the button back to Add.
        Run("click AddButton", "click RemoveButton#2", "click AddButton");
        Assert.Equal("リストに追加", TextOf("AddButtonText"));
    }

    [Fact]
    public void PlanetViewer()
    {
        Run("click OrbitListButton", "click SelectButton#1");
        // The first orbit-list entry, the Sun's system, opens with no Add button; its fifth planet
        // row is Jupiter.
        Assert.False(Shown("AddButton"));
        Run("click PlanetItemPanel(Clone)#5");
        Assert.Equal("Jupiter", TextIn("PlanetViewerPanel", "PlanetNameText"));
        // With Jupiter as the comparison target, Jupiter's own mass and radius read 1.00, and the
        // temperature shows as a bare number.
        Assert.Equal("1.00 M<size=9>j</size>", TextIn("PlanetViewerPanel", "PlanetMassText"));
        Assert.Equal("1.00 R<size=9>j</size>", TextIn("PlanetViewerPanel", "PlanetRadiusText"));
        Assert.Equal("165.00", TextIn("PlanetViewerPanel", "PlanetTemperatureText"));
        Assert.True(Shown("JupiterMassImage"));

        // Change target switches to Earth units, 317.83 Earth masses and 11.21 Earth radii, and
        // swaps the comparison images.
        Run("click ChangeTargetButton");
        Assert.Equal("317.83 M<size=9>E</size>", TextIn("PlanetViewerPanel", "PlanetMassText"));
        Assert.Equal("11.21 R<size=9>E</size>", TextIn("PlanetViewerPanel", "PlanetRadiusText"));
        Assert.True(Shown("EarthMassImage"));
        Assert.False(Shown("JupiterRadiusImage"));
        // The dropdown follows the button.
        Run("choose CompTargetDropdown 0");
        Assert.Equal("1.00 M<size=9>j</size>", TextIn("PlanetViewerPanel", "PlanetMassText"));

        Assert.Contains("Open URL: http://exoplanet.eu/catalog/Jupiter/", Printed("click PlanetLinkButton"));
    }

    [Fact]
    public void OrbitList()
    {
        Run("click OrbitListButton");
        Assert.True(Shown("OrbitListPanel"));
        Run("click OrbitListCloseButton");
        Assert.False(Shown("OrbitListPanel"));

        AddSystem("TRAPPIST");
        Run("click OrbitListButton");
        // The first added system gets red in its colour image, and a scene object named after the
        // star with its 7 planets.
        Assert.Equal("TRAPPIST-1", TextIn("OrbitListItem(Clone)", "NameText"));
        Assert.Equal(new Color(1f, 0f, 0f), Get<Image>("ColorImage").color);
        Assert.Equal(7, Host.Find("TRAPPIST-1").GetComponent<StarSystem>().GetStarData().planets.Count);

        // The visible toggle hides and shows the system's object. Select opens its viewer already
        // labelled for removal, and remove takes away both the system and its row.
        Run("toggle VisibleToggle off");
        Assert.False(Shown("TRAPPIST-1"));
        Run("toggle VisibleToggle on");
        Assert.True(Shown("TRAPPIST-1"));

        Run("click SelectButton");
        Assert.Equal("TRAPPIST-1", TextOf("SystemNameText"));
        Assert.Equal("リストから外す", TextOf("AddButtonText"));

        Run("click RemoveButton");
        Assert.False(Shown("TRAPPIST-1"));
        Assert.False(Shown("OrbitListItem(Clone)"));

        // Rows added while the list is closed stand one under another.
        Run("click OrbitListCloseButton");
        AddSystem("Kepler-90");
        AddSystem("KELT");
        Run("click OrbitListButton");
        Assert.Equal("Kepler-90", TextIn("OrbitListItem(Clone)#1", "NameText"));
        // Row tops step down by 0.11: 0.79 for the first row and 0.68 for the second.
        Assert.Equal(new Vector2(1f, 0.79f), Get<RectTransform>("OrbitListItem(Clone)#1").anchorMax);
        Assert.Equal(new Vector2(1f, 0.68f), Get<RectTransform>("OrbitListItem(Clone)#2").anchorMax);
    }

    [Fact]
    public void OrbitColour()
    {
        AddSystem("TRAPPIST");
        RectTransform selector = Get<RectTransform>("Selector");
        // The selector starts on the red swatch's anchorMin and moves to the anchorMin of the
        // swatch clicked, firing the Check trigger on its Animator.
        Assert.Equal(Get<RectTransform>("RedSwatch").anchorMin, selector.anchorMin);
        Run("click BlueSwatch");
        Assert.Equal(Get<RectTransform>("BlueSwatch").anchorMin, selector.anchorMin);
        Assert.Equal("Check", Get<Animator>("Selector").trigger);
        Run("click ColorDecideButton");
        // Decide gives TRAPPIST-1 blue, while Kepler-90, added afterward, is checked below to be
        // red.
        AddSystem("Kepler-90");
        Run("click OrbitListButton");

        Color blue = new Color(0f, 0f, 1f);
        GameObject trappist = Host.Find("TRAPPIST-1");
        Assert.Equal(blue, Get<Image>("ColorImage").color);
        // Blue reaches the orbit line's start colour, the planet's material and the name label.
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
    public void HabitableZone()
    {
        AddSystem("TRAPPIST");
        AddSystem("Kepler-90");
        AddSystem("KELT");
        Run("click OrbitListButton");
        // The third row, KELT, shows no HZ toggle.
        Assert.False(Child(Host.Find("OrbitListItem(Clone)#3"), "HZToggle").activeSelf);

        // Turning on the first toggle shows TRAPPIST-1's zone as a ring mesh of 722 vertices. The
        // HZ panel then shows the system's name and its red colour.
        Run("toggle HZToggle#1 on");
        GameObject zone = Child(Host.Find("TRAPPIST-1"), "HabitableZone");
        Assert.True(zone.activeInHierarchy);
        Assert.Equal(722, zone.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Equal("TRAPPIST-1", TextOf("HZNameText"));
        Assert.Equal(new Color(1f, 0f, 0f), Get<Image>("HZColorImage").color);
        // Every triangle of the ring faces the same way.
        Vector3[] v = zone.GetComponent<MeshFilter>().mesh.vertices;
        int[] t = zone.GetComponent<MeshFilter>().mesh.triangles;
        for (int i = 0; i < t.Length; i += 3)
        {
            Vector3 a = v[t[i]], b = v[t[i + 1]], c = v[t[i + 2]];
            // The expression is minus the y part of (b − a) × (c − a). Requiring it to be above
            // −1e-7 means no triangle winds the other way when seen along y, while allowing float
            // noise on thin triangles.
            Assert.True((b.x - a.x) * (c.z - a.z) - (b.z - a.z) * (c.x - a.x) > -1e-7f);
        }

        // A shown zone takes its system's new colour on the operator too.
        Run("click ColorButton#1", "click CyanSwatch", "click ColorDecideButton");
        Assert.Equal(new Color(0f, 1f, 1f), Get<Image>("HZColorImage").color);

        // Only one zone shows at a time: switching on the second toggle turns the first off and
        // hides its zone. Switching the second off leaves NONE and black.
        Run("toggle HZToggle#2 on");
        Assert.False(zone.activeInHierarchy);
        Assert.False(Get<Toggle>("HZToggle#1").isOn);
        Assert.Equal("Kepler-90", TextOf("HZNameText"));

        Run("toggle HZToggle#2 off");
        Assert.Equal("NONE", TextOf("HZNameText"));
        Assert.Equal(Color.black, Get<Image>("HZColorImage").color);
    }

    [Fact]
    public void RandomStarSystems()
    {
        // 55 Cnc is on show at start; after 10 seconds GJ 876 is shown and 55 Cnc is not.
        Assert.True(Shown("55 Cnc"));
        Run("wait 10");
        Assert.True(Shown("GJ 876"));
        Assert.False(Shown("55 Cnc"));
    }

    [Fact]
    public void Settings()
    {
        // Language option 1 gives the English label Search, and slider position 1 shows a zoom
        // sensitivity of 10.0.
        Run("click SettingButton", "choose LanguageDropdown 1", "slide ZoomSensitivitySlider 1");
        Assert.Equal("Search", TextIn("SearchButton"));
        Assert.Equal("Jupiter", TextIn("SettingCompTargetDropdown"));
        Assert.Equal("10.0", TextOf("ZoomSensitivityText"));
        // Decide stores the settings, which the PlayerPrefs stub writes to a file beside the data.
        // Scene.Start then reads them back as a new start would.
        Run("click SettingDecideButton");

        // The next start loads what was decided, and the panel shows it.
        Scene.Start();
        Run("wait 0.1");
        Assert.Equal("Search", TextIn("SearchButton"));
        Assert.Equal(ComparisonTargetType.Jupiter, MyStaticObject.CurrentCompTargetType);
        Assert.Equal(10f, MyStaticObject.ZoomSensitivity, 2);
        Run("click SettingButton");
        Assert.Equal("10.0", TextOf("ZoomSensitivityText"));

        // Close restores the values of the moment the panel opened, and the controls show them.
        Run("choose LanguageDropdown 0", "choose SettingCompTargetDropdown 1", "slide ZoomSensitivitySlider 0.5");
        Assert.Equal("検索", TextIn("SearchButton"));
        Assert.Equal(ComparisonTargetType.Earth, MyStaticObject.CurrentCompTargetType);
        Run("click SettingCloseButton");
        Assert.Equal("Search", TextIn("SearchButton"));
        Assert.Equal(ComparisonTargetType.Jupiter, MyStaticObject.CurrentCompTargetType);
        Assert.Equal(10f, MyStaticObject.ZoomSensitivity, 2);
        Run("click SettingButton");
        Assert.Equal("Jupiter", TextIn("SettingCompTargetDropdown"));
        Assert.Equal("10.0", TextOf("ZoomSensitivityText"));
        // After the panel is reopened, a choice still applies at once.
        Run("choose SettingCompTargetDropdown 1");
        Assert.Equal(ComparisonTargetType.Earth, MyStaticObject.CurrentCompTargetType);
    }

    [Fact]
    public void DialogWindow()
    {
        // The dialog is opened directly and given a second before its text is checked.
        MyStaticObject.StaticDialogWindow.ViewDialogWindow("Hello");
        Run("wait 1");
        Assert.Equal("Hello", TextOf("DialogText"));
        Run("click DialogCloseButton");
        Assert.False(Shown("DialogPanel"));
    }

    [Fact]
    public void StarListRow()
    {
        // The list row is built by hand, with its private label and button fields set through
        // SetField. ButtonOnOff gets an Image and two separate sprites so that Assert.Same can
        // tell which one shows.
        GameObject row = new GameObject("Row");
        Text name = new GameObject("Name").AddComponent<Text>();
        Text count = new GameObject("Count").AddComponent<Text>();
        ButtonOnOff button = new GameObject("Button").AddComponent<ButtonOnOff>();
        button.gameObject.AddComponent<Image>();
        Sprite on = new Sprite();
        Sprite off = new Sprite();
        SetField(button, "onImage", on);
        SetField(button, "offImage", off);
        NodeStarData node = row.AddComponent<NodeStarData>();
        SetField(node, "starNameTextUI", name);
        SetField(node, "planetValueTextUI", count);
        SetField(node, "buttonOnOff", button);

        // starDatas[1] is TRAPPIST-1 with 7 planets; the labels are checked after a short wait.
        node.setNode(MyStaticObject.StaticExoplanetData.starDatas[1]);
        Run("wait 0.05");
        Assert.Equal("TRAPPIST-1", name.text);
        Assert.Equal("7", count.text);
        Assert.Same(off, button.GetComponent<Image>().sprite);
        // PushButton leaves the off sprite in place within the same call; the on sprite shows
        // after the next wait.
        button.PushButton();
        Assert.Same(off, button.GetComponent<Image>().sprite);
        Run("wait 0.05");
        Assert.Same(on, button.GetComponent<Image>().sprite);
    }
}
