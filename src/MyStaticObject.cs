/*
 * Holds app-wide shared state: fixed constants, user settings read by many scripts, and one static
 * reference per manager, each filled in by that manager's Awake so other scripts can use it from
 * Start on. It also maps the comparison-target dropdown index to the shared target type and
 * relabels that dropdown for the current language.
 */
using UnityEngine;

public class MyStaticObject
{

    public const float EarthOrbitPeriod = 365.2425f;//地球の公転周期は365.2425日
    /// <summary>
    /// Multiply degrees by this to get radians; 90 * nDegreeToRadian is π/2.
    /// </summary>
    public const float nDegreeToRadian = Mathf.PI / 180;//nDegreeのラジアン表示値

    public static ExoplanetDataManager StaticExoplanetData;
    public static CameraManager StaticCameraManager;
    public static OperatorSystem StaticOperatorSystem;

    public static float ZoomSensitivity = 1;//スクロールした時のズームの感度
    /// <summary>
    /// At the default of 0.01, one second of real time is 0.01 × 365.2425 ≈ 3.65 days.
    /// </summary>
    public static float YearPerSecond = 0.01f;//1秒で何年分進むかの値(0.01はデフォルト値)
    public static LanguageType CurrentLanguageType = LanguageType.English;//言語設定

    //パネル
    public static MainMenuManager StaticMainMenuManager;
    public static SettingPanelManager StaticSettingPanelManager;
    public static PlanetarySystemOrbitListPanel StaticPlanetarySystemOrbitList;
    public static SearchPlanetarySystem StaticSearchPlanetarySystem;
    public static PlanetarySystemStatusViewer StaticPSSViewer;
    public static PlanetStatusViewer StaticPlanetStatusViewer;
    public static ChangeOrbitColorPanelManager StaticChangeOCPManager;

    public static MyColorVariation StaticColorVariation;

    public static DialogWindowManager StaticDialogWindow;

    //パネルで切り替えたい選択肢
    public static ComparisonTargetType CurrentCompTargetType;

    /// <summary>
    /// ComparisonTargetDropdown呼んでCurrentCompTargetTypeを切り替える込み。限定的な状況でしか使わないからメソッド名見たいな事にした。
    /// </summary>
    /// <param name="num"></param>
    public static void SetCurrentCompTargetType(int num)
    {
        // Index 0 is Jupiter and 1 is Earth; any other index leaves the target unchanged.
        switch (num)
        {
            case 0:
                MyStaticObject.CurrentCompTargetType = ComparisonTargetType.Jupiter;
                break;
            case 1:
                MyStaticObject.CurrentCompTargetType = ComparisonTargetType.Earth;
                break;
        }
    }

    public static void InitCompTargetDropdown(UnityEngine.UI.Dropdown compTargetDropdown)
    {
        switch (CurrentLanguageType)
        {
            case LanguageType.Japanese:
                compTargetDropdown.options[0].text = "木星";
                compTargetDropdown.options[1].text = "地球";
                break;
            case LanguageType.English:
                compTargetDropdown.options[0].text = "Jupiter";
                compTargetDropdown.options[1].text = "Earth";
                break;
        }
        // The dropdown needs at least two options. The enum value is used directly as the option
        // index, so the caption shows the current target in the new language.
        compTargetDropdown.captionText.text = compTargetDropdown.options[(int)CurrentCompTargetType].text;
    }
}
