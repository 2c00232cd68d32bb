// The start's scene: builds in code the objects and prefabs that Unity's scene and prefab files
// hold, with their serialized fields and the controls' calls, then takes the editor's steps.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds in code the whole app scene. Build resets the engine, then makes the managers, prefab
/// templates, camera rig, solar system, star-system spawner and each canvas panel, wiring
/// components' serialized fields, private ones included, by name through Set and each control's
/// listener to a manager method. Small helpers make named objects under a parent, so Host.Find can
/// later reach them by those names. Templates come from Engine.Prefab and stay outside the scene.
/// The order matters: all fields are set before the closing calls that load the CSV data, fill the
/// search list, colour the swatches and load the solar system, and Start runs the first frame only
/// after all of that.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Builds the scene and runs its first frame.
    /// </summary>
    public static void Start()
    {
        // The first frame sends Start to each live behaviour that has not started, so Build must
        // have filled every field by then.
        Build();
        Engine.Frame();
    }

    /// <summary>
    /// A new world with the scene and its prefabs, after the steps the editor took before saving.
    /// </summary>
    public static void Build()
    {
        // Reset clears roots, coroutines and input, so calling Build again starts a fresh world
        // instead of adding to the old one.
        Engine.Reset();

        GameObject system = Make("SystemManager", null);
        MyColorVariation colors = system.AddComponent<MyColorVariation>();
        Color[] colorValues = { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(1f, 0.92f, 0.016f), new Color(0f, 1f, 1f) };
        // colorSets is written by index, so it must already hold at least five entries; set i
        // pairs ColorType i with colour i and a Material of its own in that colour.
        for (int i = 0; i < colorValues.Length; i++)
        {
            colors.colorSets[i] = new MyColorVariation.ColorSet { type = (MyColorVariation.ColorType)i, color = colorValues[i], colorMat = new Material { color = colorValues[i] } };
        }
        system.AddComponent<SystemManager>();
        ExoplanetDataManager data = system.AddComponent<ExoplanetDataManager>();
        // Set takes name and value pairs: each CSV file's text goes into the data manager's field
        // of that name.
        Set(data, "exoplanetCSV", Csv("exoplanet"), "exoplanetControversialCSV", Csv("exoplanet_controversial"), "solarSystemCSV", Csv("solar_system"));

        // Prefabs
        Material planetMat = new Material();
        // The templates come first because the scene objects and panels below refer to them.
        GameObject orbitPrefab = PlanetaryOrbitPrefab();
        // The StarSystem template and the solar system share one planet Material and the same
        // orbit template.
        StarSystem starSystemPrefab = StarSystemObject(Engine.Prefab("StarSystem"), planetMat, orbitPrefab, data);
        RectTransform row = UIPrefab("SearchResultPanel");
        SearchResultPanel result = row.gameObject.AddComponent<SearchResultPanel>();
        // A click on a result row calls SelectPlanetarySystem on that row's own SearchResultPanel.
        row.gameObject.AddComponent<Button>().onClick.AddListener(result.SelectPlanetarySystem);
        Set(result, "planetarySystemNameText", Text(row, "NameText"), "planetCountText", Text(row, "PlanetCountText"),
            "starWeightText", Text(row, "StarMassText"), "starRadiusText", Text(row, "StarRadiusText"), "addedListCheckerImage", Image(row, "AddedMark"));
        RectTransform planetRow = UIPrefab("PlanetItemPanel");
        PlanetItemPanel planetItem = planetRow.gameObject.AddComponent<PlanetItemPanel>();
        planetRow.gameObject.AddComponent<Button>().onClick.AddListener(planetItem.SelectPlanet);
        Set(planetItem, "planetNameText", Text(planetRow, "NameText"), "planetMassText", Text(planetRow, "MassText"), "planetRadiusText", Text(planetRow, "RadiusText"));
        // true gives rows from this template a RemoveButton; the solar system's fixed row below
        // gets false and has none.
        PlanetarySystemOrbitListItem orbitItemPrefab = OrbitItem(UIPrefab("OrbitListItem"), starSystemPrefab, true);

        GameObject pivot = Make("CameraPivot", null);
        MyScript.Camera.MouseLook look = pivot.AddComponent<MyScript.Camera.MouseLook>();
        // The Camera sits on a child named Main Camera under the pivot, and the manager gets both
        // it and the pivot's MouseLook.
        Set(pivot.AddComponent<CameraManager>(), "mouseLook", look, "cam", Make("Main Camera", pivot.transform).AddComponent<Camera>());

        StarSystem solar = StarSystemObject(Make("SolarSystem", null), planetMat, orbitPrefab, data);
        // Set matches field names such as isSolorSystem exactly, so they must stay spelled as the
        // component declares them.
        Set(solar, "isSolorSystem", true, "isDebug", true, "csvFilePath", "CSV/solar_system");

        // The spawner gets the StarSystem template, a planet count from 2 to 5 and an interval of
        // 10.
        Set(Make("RandomStarSystem", null).AddComponent<RandomStarSystem>(),
            "starSystemPrefab", starSystemPrefab, "minPlanetsCount", 2, "maxPlanetsCount", 5, "interval", 10f);

        RectTransform canvas = UI("Canvas", null);

        MainMenuManager mainMenu = UI<MainMenuManager>("MainMenu", canvas);
        // Panel makes MainMenuPanel under MainMenu and points the menu's panel and
        // panelAnimManager fields at it.
        Transform menu = Panel(mainMenu.transform, "MainMenuPanel", mainMenu, "panel").transform;
        // Each button gets an Image, the listener and a captioned Label child; Host's click
        // command finds it by this object name.
        Button(menu, "SearchButton", mainMenu.OnClickSearchButton, "検索", "Search");
        Button(menu, "ViewerButton", mainMenu.OnClickViewerButton, "ビューア", "Viewer");
        Button(menu, "OrbitListButton", mainMenu.OnClickViewStarSystemOrbitListButton, "軌道リスト", "Orbit list");
        Button(menu, "SettingButton", mainMenu.OnClickViewSettingPanelButton, "設定", "Settings");

        OperatorSystem op = UI<OperatorSystem>("Operator", canvas);
        // HZNameText starts as NONE and HZColorImage as black.
        Set(op, "inputTimeScale_Year_Second", Field(op.transform, "YearPerSecondField", op.InputTimeScale_Year_Second),
            "inputTimeScale_Day_Second", Field(op.transform, "DayPerSecondField", op.InputTimeScale_Day_Second),
            "habotableZoneNameText", Text(op.transform, "HZNameText", "NONE"),
            "planetarySystemOrbitColor4HZ", Image(op.transform, "HZColorImage", Color.black));
        Button(op.transform, "MainMenuButton", op.OnClickMainMenuButton, "メニュー", "Menu");

        SearchPlanetarySystem search = UI<SearchPlanetarySystem>("Search", canvas);
        Transform searchPanel = Panel(search.transform, "SearchPanel", search, "mainPanel").transform;
        Caption(searchPanel, "Title", "惑星系の検索", "Search systems");
        // basicSerachResultPanel receives the row template, and ResultList's contents manager lays
        // out the rows.
        Set(search, "basicSerachResultPanel", result, "contentsManager", ScrollList(searchPanel, "ResultList"),
            "searchStarDataCountText", Text(searchPanel, "ResultCountText"));
        Button(searchPanel, "RefineButton", search.ViewRefineMenu, "絞り込み", "Refine");
        Button(searchPanel, "SearchCloseButton", search.OnClickCloseButton, "閉じる", "Close");
        Button(searchPanel, "NextButton", search.OnClickNextResultButton, "次へ", "Next");
        Button(searchPanel, "PrevButton", search.OnClickPrevResultButton, "前へ", "Prev");
        Button(searchPanel, "SortNameUpButton", search.OnAscendingSortAlphabetButton, "名前 ▲", "Name ▲");
        Button(searchPanel, "SortNameDownButton", search.OnDescendingSortAlphabetButton, "名前 ▼", "Name ▼");
        Button(searchPanel, "SortPlanetCountUpButton", search.OnAscendingSortPlnetCountButton, "惑星数 ▲", "Planets ▲");
        Button(searchPanel, "SortPlanetCountDownButton", search.OnDescendingSortPlnetCountButton, "惑星数 ▼", "Planets ▼");
        Button(searchPanel, "SortMassUpButton", search.OnAscendingSortMassButton, "質量 ▲", "Mass ▲");
        Button(searchPanel, "SortMassDownButton", search.OnDescendingSortMassButton, "質量 ▼", "Mass ▼");
        Button(searchPanel, "SortRadiusUpButton", search.OnAscendingSortRadiusButton, "半径 ▲", "Radius ▲");
        Button(searchPanel, "SortRadiusDownButton", search.OnDescendingSortRadiusButton, "半径 ▼", "Radius ▼");
        // RefineMenu has no manager, so Panel only wires its animation, and the next line sets
        // search's refineMenu and refineMenuAnimManager by hand.
        PanelAnimationManager refine = Panel(searchPanel, "RefineMenu", null, null);
        Set(search, "refineMenu", refine.gameObject, "refineMenuAnimManager", refine);
        // The refine fields and buttons call this RefineMenuManager, which lives on the RefineMenu
        // panel itself.
        RefineMenuManager refiner = refine.gameObject.AddComponent<RefineMenuManager>();
        Field(refine.transform, "NameField", refiner.SetPlanetarySystemName);
        Field(refine.transform, "MinPlanetCountField", refiner.SetMinPlanetCount);
        Field(refine.transform, "MaxPlanetCountField", refiner.SetMaxPlanetCount);
        Field(refine.transform, "MinStarMassField", refiner.SetMinStarMass);
        Field(refine.transform, "MaxStarMassField", refiner.SetMaxStarMass);
        Field(refine.transform, "MinStarRadiusField", refiner.SetMinStarRadius);
        Field(refine.transform, "MaxStarRadiusField", refiner.SetMaxStarRadius);
        Button(refine.transform, "RefineDecideButton", refiner.DecideRefine, "決定", "Decide");
        Button(refine.transform, "RefineCancelButton", refiner.RemoveRefinePanel, "キャンセル", "Cancel");

        PlanetarySystemStatusViewer systemViewer = UI<PlanetarySystemStatusViewer>("PlanetarySystemViewer", canvas);
        Transform sv = Panel(systemViewer.transform, "SystemViewerPanel", systemViewer, "panel").transform;
        // addButton is assigned inside the argument list; C# evaluates arguments left to right, so
        // it is set before Text(addButton.transform, ...) makes AddButtonText under it.
        Button addButton = null;
        Set(systemViewer, "planetarySystemNameText", Text(sv, "SystemNameText"), "planetCountText", Text(sv, "SystemPlanetCountText"),
            "starWeightText", Text(sv, "StarMassText"), "scaleFulcrumRT", UI("StarBalance", sv),
            "starRadiusText", Text(sv, "StarRadiusText"), "sunRadiusImageRT", Image(sv, "SunImage").transform,
            "starRadiusImageRT", Image(sv, "StarImage").transform, "distanceToEarchText", Text(sv, "DistanceText"),
            "temperatureText", Text(sv, "StarTemperatureText"), "contentsManager", ScrollList(sv, "PlanetList"),
            "addButton", addButton = Button(sv, "AddButton", systemViewer.OnClickAddOrbitListButton, null, null),
            "addButtonText", Text(addButton.transform, "AddButtonText"), "basicPlanetItemPanelPrefab", planetItem);
        Button(sv, "SystemLinkButton", systemViewer.AccessLink, "リンク", "Link");
        Button(sv, "SystemCancelButton", systemViewer.OnClickCancelButton, "閉じる", "Close");

        PlanetStatusViewer planetViewer = UI<PlanetStatusViewer>("PlanetViewer", canvas);
        Transform pv = Panel(planetViewer.transform, "PlanetViewerPanel", planetViewer, "panel").transform;
        // changeTarget is assigned the same way, so its ChangeTargetButtonText caption is built
        // under the new button within the one Set call.
        Button changeTarget = null;
        Set(planetViewer, "planetNameText", Text(pv, "PlanetNameText"), "planetMassText", Text(pv, "PlanetMassText"),
            "scaleFulcrumRT", UI("PlanetBalance", pv), "jupiterMassImage", Image(pv, "JupiterMassImage").gameObject,
            "earthMassImage", Image(pv, "EarthMassImage").gameObject, "planetRadiusText", Text(pv, "PlanetRadiusText"),
            "jupRadiusImageRT", Image(pv, "JupiterRadiusImage").transform, "earthRadiusImageRT", Image(pv, "EarthRadiusImage").transform,
            "planetRadiusImageRT", Image(pv, "PlanetRadiusImage").transform, "temperatureText", Text(pv, "PlanetTemperatureText"),
            "compTargetDropdown", Dropdown(pv, "CompTargetDropdown", planetViewer.ChangedValue4ComparisonTarget, "木星", "地球"),
            "changeTargetPlanetButton", changeTarget = Button(pv, "ChangeTargetButton", planetViewer.OnClickChangeComparedTarget, null, null),
            "changeTargetPlanetButtonText", Caption(changeTarget.transform, "ChangeTargetButtonText", "比較対象を切替", "Change target"));
        Button(pv, "PlanetLinkButton", planetViewer.AccessLink, "リンク", "Link");
        Button(pv, "PlanetCancelButton", planetViewer.OnClickCancelButton, "閉じる", "Close");

        PlanetarySystemOrbitListPanel orbitList = UI<PlanetarySystemOrbitListPanel>("OrbitList", canvas);
        Transform ol = Panel(orbitList.transform, "OrbitListPanel", orbitList, "activePanel").transform;
        Caption(ol, "Title", "軌道リスト", "Orbit list");
        // The orbit list's contents manager lives on OrbitList itself and puts rows under
        // ItemList.
        ListContentsManager items = orbitList.gameObject.AddComponent<ListContentsManager>();
        Set(items, "panelSetPoint", UI("ItemList", ol));
        // The solar system's row is built in place rather than cloned, has no RemoveButton, and
        // isSolarSystem marks it.
        PlanetarySystemOrbitListItem solarItem = OrbitItem(UI("SolarSystemItem", ol), starSystemPrefab, false);
        Set(solarItem, "isSolarSystem", true);
        Button(ol, "OrbitListCloseButton", orbitList.OnClickCloseButton, "閉じる", "Close");
        // basicOrbitItem is the template with a RemoveButton; solorSystemOrbitsItem is the fixed
        // row above.
        Set(orbitList, "basicOrbitItem", orbitItemPrefab, "contentsManager", items, "solorSystemOrbitsItem", solarItem);

        ChangeOrbitColorPanelManager colorPanel = UI<ChangeOrbitColorPanelManager>("OrbitColor", canvas);
        Transform oc = Panel(colorPanel.transform, "OrbitColorPanel", colorPanel, "panel").transform;
        Caption(oc, "Title", "軌道の色", "Orbit colour");
        RectTransform selector = UI("Selector", oc);
        selector.gameObject.AddComponent<Image>();
        selector.gameObject.AddComponent<Animator>();
        ChangeOrbitColorButton[] swatches = new ChangeOrbitColorButton[colorValues.Length];
        for (int i = 0; i < swatches.Length; i++)
        {
            // Swatch names are the ColorType name plus Swatch. Each swatch is 0.12 wide and steps
            // 0.16 right, so i = 0 spans x 0.10 to 0.22 and i = 4 spans 0.74 to 0.86, all at y 0.4
            // to 0.6.
            RectTransform rt = UI((MyColorVariation.ColorType)i + "Swatch", oc);
            rt.anchorMin = new Vector2(0.1f + 0.16f * i, 0.4f);
            rt.anchorMax = new Vector2(0.22f + 0.16f * i, 0.6f);
            swatches[i] = rt.gameObject.AddComponent<ChangeOrbitColorButton>();
            swatches[i].buttonImage = rt.gameObject.AddComponent<Image>();
            // Each swatch's Button calls OnClickColorButton on the ChangeOrbitColorButton of the
            // same object.
            rt.gameObject.AddComponent<Button>().onClick.AddListener(swatches[i].OnClickColorButton);
        }
        Button(oc, "ColorDecideButton", colorPanel.OnClickDecideButton, "決定", "Decide");
        Button(oc, "ColorCloseButton", colorPanel.OnClickCloseButton, "閉じる", "Close");
        // buttons holds the swatches in ColorType order.
        Set(colorPanel, "selector", selector, "buttons", swatches);

        RectTransform settings = UI("Settings", canvas);
        // One Settings object carries both the settings manager and the language dropdown's
        // component.
        SettingPanelManager settingManager = settings.gameObject.AddComponent<SettingPanelManager>();
        LanguageTypeDropdown language = settings.gameObject.AddComponent<LanguageTypeDropdown>();
        Transform sp = Panel(settings, "SettingPanel", settingManager, "activePanel").transform;
        Caption(sp, "Title", "設定", "Settings");
        Caption(sp, "LanguageLabel", "言語", "Language");
        Set(language, "languageTypeDropdown", Dropdown(sp, "LanguageDropdown", language.ChangedValue4LanguageDropdown, "日本語", "English"));
        Caption(sp, "CompTargetLabel", "比較対象", "Compared with");
        Set(settingManager, "compTargetDropdown", Dropdown(sp, "SettingCompTargetDropdown", settingManager.ChangedValue4ComparisonTarget, "木星", "地球"));
        Caption(sp, "ZoomSensitivityLabel", "ズーム感度", "Zoom sensitivity");
        // The slider is stored in no field and reaches the manager only through this listener; its
        // value text starts at 1.00.
        UI<Slider>("ZoomSensitivitySlider", sp).onValueChanged.AddListener(settingManager.ChangedValue4ZoomSensitivity);
        Set(settingManager, "zoomSensitivityValueText", Text(sp, "ZoomSensitivityText", "1.00"));
        Button(sp, "SettingCloseButton", settingManager.OnClickCloseButton, "閉じる", "Close");
        Button(sp, "SettingDecideButton", settingManager.OnClickDecideButton, "決定", "Decide");

        DialogWindowManager dialog = UI<DialogWindowManager>("Dialog", canvas);
        Transform dp = Panel(dialog.transform, "DialogPanel", dialog, "dialogPanel").transform;
        Set(dialog, "viewText", Text(dp, "DialogText"));
        Button(dp, "DialogCloseButton", dialog.OnCloseButton, "閉じる", "Close");

        StartDialogManager start = UI<StartDialogManager>("StartDialog", canvas);
        RectTransform startPanel = UI("StartDialogPanel", start.transform);
        string[] japanese = { "系外惑星ビューアへようこそ。太陽系と系外惑星の星系を眺められます。", "メニューの検索で星系を探し、軌道リストに加えるとその軌道が表示されます。" };
        string[] english = { "Welcome to the exoplanet viewer: watch the solar system and the systems of exoplanets.", "Search systems from the menu and add them to the orbit list to see their orbits." };
        List<StartDialogManager.DialogPanelInfo> infos = new List<StartDialogManager.DialogPanelInfo>();
        // Pages count from 1, so each gets distinct names such as StartDialog1, OKButton1 and
        // SkipButton1, which Host can click without a #N suffix.
        for (int i = 1; i <= japanese.Length; i++)
        {
            PanelAnimationManager page = Panel(startPanel, "StartDialog" + i, null, null);
            page.SetPanel(page.gameObject);
            Caption(page.transform, "Text", japanese[i - 1], english[i - 1]);
            Button(page.transform, "OKButton" + i, start.OnClickOKButton, "OK", "OK");
            Button(page.transform, "SkipButton" + i, start.OnClickSkipButton, "スキップ", "Skip");
            // Each page is built hidden, and dialogPanelInfos keeps the page objects and their
            // animation managers in page order, while StartDialogPanel itself stays active.
            page.gameObject.SetActive(false);
            infos.Add(new StartDialogManager.DialogPanelInfo { dialogPanel = page.gameObject, panelAnimManager = page });
        }
        Set(start, "dialogPanelInfos", infos, "activePanel", startPanel.gameObject);

        // The editor's steps before the scene was saved.
        data.LoadExoplanetCSV();
        // These closing steps come after every field is set; Call reaches InitList and
        // InitButtonColors by name, whatever their access.
        Call(search, "InitList");
        Call(colorPanel, "InitButtonColors");
        solar.loadStarSystemCSV();
    }

    private static TextAsset Csv(string name)
    {
        // Reads Application.dataPath/CSV/name.csv whole; a missing file throws and stops Build.
        return new TextAsset(File.ReadAllText(Path.Combine(Application.dataPath, "CSV", name + ".csv")));
    }

    private static GameObject PlanetaryOrbitPrefab()
    {
        GameObject root = Engine.Prefab("PlanetaryOrbit");
        PlanetaryOrbit orbit = root.AddComponent<PlanetaryOrbit>();
        // The transforms form one chain, Lon4AscendingNode, Inclination, Omega, PositionCenter,
        // Planet, each a child of the one before, and Set hands each to its own field on
        // PlanetaryOrbit.
        Transform node = Make("Lon4AscendingNode", root.transform).transform;
        Transform inclination = Make("Inclination", node).transform;
        Transform omega = Make("Omega", inclination).transform;
        GameObject center = Make("PositionCenter", omega);
        GameObject planet = Make("Planet", center.transform);
        planet.AddComponent<MeshRenderer>();
        RectTransform nameRoot = UI("NameRoot", planet.transform);
        // The planet's name label is a UI rect under the planet, and its Text child is stored
        // beside it.
        Set(planet.AddComponent<DisplayPlanetNameOnField>(), "planetNameRoot", nameRoot, "planetNameText", Text(nameRoot, "PlanetNameText"));
        // orbitLine is the LineRenderer on PositionCenter, not on the root.
        Set(orbit, "lon4AscendingNodeRot", node, "inclinationRot", inclination, "omegaRot", omega, "positionCenter", center.transform,
            "planet", planet.transform, "orbitLine", center.AddComponent<LineRenderer>());
        return root;
    }

    private static StarSystem StarSystemObject(GameObject g, Material planetMat, GameObject orbitPrefab, ExoplanetDataManager data)
    {
        StarSystem starSystem = g.AddComponent<StarSystem>();
        Transform star = Make("Star", g.transform).transform;
        GameObject zone = Make("HabitableZone", g.transform);
        // HabitableZone gets a mesh filter and renderer before its manager, whose mat is a green
        // Material at alpha 0.3.
        zone.AddComponent<MeshFilter>();
        zone.AddComponent<MeshRenderer>();
        HabitableZoneManager hz = zone.AddComponent<HabitableZoneManager>();
        Set(hz, "mat", new Material { color = new Color(0f, 1f, 0f, 0.3f) });
        // Orbits get white, and orbitColor4DwarfPlanet is grey at (0.5, 0.5, 0.5).
        Set(starSystem, "orbitColor", Color.white, "orbitColor4DwarfPlanet", new Color(0.5f, 0.5f, 0.5f), "basicPlanetMat", planetMat,
            "planetaryOrbitPrefab", orbitPrefab, "exoplanetDataManager", data, "star", star, "hzManager", hz);
        return starSystem;
    }

    /// <summary>
    /// Builds one orbit-list row under root; only the name text, the colour image and the HZ
    /// toggle, which starts off, are stored on the item.
    /// </summary>
    private static PlanetarySystemOrbitListItem OrbitItem(RectTransform root, StarSystem starSystemPrefab, bool removable)
    {
        PlanetarySystemOrbitListItem item = root.gameObject.AddComponent<PlanetarySystemOrbitListItem>();
        Set(item, "starSystemPrefab", starSystemPrefab, "planetarySystemNameText", Text(root, "NameText"), "orbitColorImage", Image(root, "ColorImage"),
            "hzActiveToggle", Toggle(root, "HZToggle", item.OnChangedValueActiveHZ, false));
        // VisibleToggle starts on and is linked only through its listener.
        Toggle(root, "VisibleToggle", item.OnValuedChangeToggle, true);
        Button(root, "SelectButton", item.OnClickSelectStarSystem, "表示", "View");
        Button(root, "ColorButton", item.OnClickChangeOrbitColorButton, "色", "Colour");
        if (removable)
        {
            Button(root, "RemoveButton", item.OnClickRemoveItemButton, "削除", "Remove");
        }
        return item;
    }

    /// <summary>
    /// A scroll view whose contents manager lays rows out under Content's SetPoint.
    /// </summary>
    private static ScrollViewContentsManager ScrollList(Transform parent, string name)
    {
        RectTransform rt = UI(name, parent);
        ScrollRect scroll = rt.gameObject.AddComponent<ScrollRect>();
        ScrollViewContentsManager list = rt.gameObject.AddComponent<ScrollViewContentsManager>();
        RectTransform content = UI("Content", rt);
        // panelScaleCtrl is Content and panelSetPoint is its child SetPoint, so rows land two
        // levels under the scroll view.
        Set(list, "scrollRect", scroll, "panelScaleCtrl", content, "panelSetPoint", UI("SetPoint", content));
        return list;
    }

    private static GameObject Make(string name, Transform parent)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        return g;
    }

    private static RectTransform UI(string name, Transform parent)
    {
        // The RectTransform takes the place of the plain transform, so g.transform as
        // RectTransform succeeds later, as Host.Show relies on.
        return Make(name, parent).AddComponent<RectTransform>();
    }

    private static T UI<T>(string name, Transform parent) where T : Component
    {
        return UI(name, parent).gameObject.AddComponent<T>();
    }

    private static RectTransform UIPrefab(string name)
    {
        // Templates stay outside the scene: they get no lifecycle calls, and Host can't find them
        // by name.
        return Engine.Prefab(name).AddComponent<RectTransform>();
    }

    /// <summary>
    /// A panel: its animation manager works on its own RectTransform, and its manager's panel
    /// field and panelAnimManager point at it.
    /// </summary>
    private static PanelAnimationManager Panel(Transform parent, string name, MonoBehaviour manager, string panelField)
    {
        RectTransform rt = UI(name, parent);
        PanelAnimationManager anim = rt.gameObject.AddComponent<PanelAnimationManager>();
        Set(anim, "panelRect", rt);
        // Without a manager only the animation is wired, and callers set any other reference
        // themselves.
        if (manager != null)
        {
            Set(manager, panelField, rt.gameObject, "panelAnimManager", anim);
        }
        return anim;
    }

    private static Text Text(Transform parent, string name, string text = "")
    {
        Text t = UI<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// A fixed caption, in Japanese until TextLanguageManager switches it.
    /// </summary>
    private static Text Caption(Transform parent, string name, string japanese, string english)
    {
        Text t = Text(parent, name, japanese);
        // TextLanguageManager gets both texts, while the Text shows the Japanese one from the
        // start.
        Set(t.gameObject.AddComponent<TextLanguageManager>(), "japaneseText", japanese, "englishText", english);
        return t;
    }

    private static Image Image(Transform parent, string name, Color? color = null)
    {
        Image image = UI<Image>(name, parent);
        // An omitted colour gives white; the parameter is nullable because a Color can't be a
        // constant default.
        image.color = color ?? Color.white;
        return image;
    }

    private static Button Button(Transform parent, string name, UnityAction onClick, string japanese, string english)
    {
        // A button is an Image with a Button on the same object, so Show lists its colour.
        Image image = Image(parent, name);
        Button button = image.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        // A null caption makes a bare button, as for AddButton and ChangeTargetButton, whose texts
        // their callers make.
        if (japanese != null)
        {
            Caption(button.transform, "Label", japanese, english);
        }
        return button;
    }

    private static InputField Field(Transform parent, string name, UnityAction<string> onEndEdit)
    {
        InputField field = UI<InputField>(name, parent);
        field.onEndEdit.AddListener(onEndEdit);
        return field;
    }

    private static Toggle Toggle(Transform parent, string name, UnityAction<bool> onChanged, bool on)
    {
        Toggle toggle = UI<Toggle>(name, parent);
        // isOn is set before the listener is added, so the starting value never reaches the
        // handler during Build.
        toggle.isOn = on;
        toggle.onValueChanged.AddListener(onChanged);
        return toggle;
    }

    private static Dropdown Dropdown(Transform parent, string name, UnityAction<int> onChanged, params string[] options)
    {
        Dropdown dropdown = UI<Dropdown>(name, parent);
        foreach (string option in options)
        {
            dropdown.options.Add(new Dropdown.OptionData(option));
        }
        // The caption is a child Label showing options[0], so a call with no options throws.
        dropdown.captionText = Text(dropdown.transform, "Label", options[0]);
        // The listener is added last, as with Toggle, so building calls no handler.
        dropdown.onValueChanged.AddListener(onChanged);
        return dropdown;
    }

    /// <summary>
    /// Sets serialized fields, given as name and value pairs; private ones by reflection, as the
    /// engine's loader does.
    /// </summary>
    private static void Set(object target, params object[] pairs)
    {
        // Pairs are taken two at a time; an odd count throws on the missing value.
        for (int i = 0; i < pairs.Length; i += 2)
        {
            FieldInfo field = null;
            // The search climbs base types because private fields of a base class are not returned
            // for the derived type; a name that no type declares runs t to null and throws, so a
            // misspelt name stops Build.
            for (Type t = target.GetType(); field == null; t = t.BaseType)
            {
                field = t.GetField((string)pairs[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // SetValue throws when the value's type doesn't fit the field.
            field.SetValue(target, pairs[i + 1]);
        }
    }

    private static void Call(object target, string method)
    {
        // Private methods of base types are not found; a missing name gives null and Invoke
        // throws, and an overloaded name throws AmbiguousMatchException.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }
}
