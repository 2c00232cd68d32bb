/*
 * Shows one planet's mass, radius and temperature in a popup, each compared against Jupiter or
 * Earth according to the shared comparison target. SetPlanetData fills in the texts, tilts a
 * balance image for mass and scales circle images for radius. When a value is unknown (zero or
 * below), it starts a looping animation instead. Update polls the shared language and target, so
 * changes made elsewhere relabel the dropdown and swap the reference images, while the in-panel
 * controls change the target and redraw the current planet at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlanetStatusViewer : MonoBehaviour
{
    /// <summary>
    /// Degrees of balance tilt per unit of mass ratio, applied before the ±20° clamp.
    /// </summary>
    private const float massDegree = 2.0f;

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private PanelAnimationManager panelAnimManager;

    [SerializeField]
    private Text planetNameText;

    [SerializeField]
    private Text planetMassText;
    [SerializeField]
    private RectTransform scaleFulcrumRT;
    [SerializeField]
    private GameObject jupiterMassImage;
    [SerializeField]
    private GameObject earthMassImage;

    [SerializeField]
    private Text planetRadiusText;
    [SerializeField]
    private RectTransform jupRadiusImageRT;
    [SerializeField]
    private RectTransform earthRadiusImageRT;
    [SerializeField]
    private RectTransform planetRadiusImageRT;

    [SerializeField]
    private Text temperatureText;

    [SerializeField]
    private Dropdown compTargetDropdown;
    [SerializeField]
    private Button changeTargetPlanetButton;
    [SerializeField]
    private Text changeTargetPlanetButtonText;

    private PlanetData planetData;

    /// <summary>
    /// Handles of the running unknown-value animations, kept so the next SetPlanetData call can
    /// stop them before showing another planet.
    /// </summary>
    private Coroutine unknownMassAnimCoroutine;
    private Coroutine unknownRadiusAnimCoroutine;

    private LanguageType currentLanguageType;
    private ComparisonTargetType currentCompTargetType;

    /// <summary>
    /// These layout values are not used anywhere.
    /// </summary>
    private readonly Vector2 StartAncherMin = new Vector2(0, -0.07f);
    private readonly Vector2 StartAncherMax = new Vector2(1, -0.01f);
    private readonly Vector2 PlanetPanelGapPos = new Vector2(0, -0.1f);

    // Use this for initialization
    void Awake()
    {
        MyStaticObject.StaticPlanetStatusViewer = this;
    }

    void Start()
    {
        this.panelAnimManager.SetOpenProperty(0.3f, new Vector2(0.9f, 0.9f), new Vector2(0.1f, 0.1f));
        this.panelAnimManager.SetCloseProperty(0.3f, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        this.panelAnimManager.SetPanel(this.panel);
        this.panel.SetActive(false);

        // Shows the reference images for the target loaded from settings. Update may call this
        // again on the first frame, since the cached target starts at the enum default.
        this.ChangeTargetPlanet();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.currentLanguageType != MyStaticObject.CurrentLanguageType)
        {
            MyStaticObject.InitCompTargetDropdown(this.compTargetDropdown);
            this.currentLanguageType = MyStaticObject.CurrentLanguageType;
        }

        if (this.currentCompTargetType != MyStaticObject.CurrentCompTargetType)
        {
            // Only the reference images are swapped here; the mass and radius texts keep their old
            // units until SetPlanetData runs again.
            this.ChangeTargetPlanet();
            this.currentCompTargetType = MyStaticObject.CurrentCompTargetType;
        }
    }

    public void SetActiveViewer(bool value)
    {
        if (value)
        {
            this.panel.SetActive(true);
            this.panelAnimManager.OpenWindow();
        }
        else
        {
            this.panelAnimManager.CloseWindow();
        }
    }

    public void SetPlanetData(PlanetData pData)
    {
        this.planetData = pData;
        planetNameText.text = pData.name;

        //星の質量の表示を行う。
        if (this.unknownMassAnimCoroutine != null)
        {
            // Stopped first so an animation left from the previous planet can't keep rocking the
            // balance over a known mass.
            StopCoroutine(this.unknownMassAnimCoroutine);
        }
        // Zero or below means unknown, which covers the -1 that ParseFloatOrUnknown returns for
        // missing values.
        if (pData.mass > 0)
        {
            float showMass = pData.mass;
            switch (MyStaticObject.CurrentCompTargetType)
            {
                case ComparisonTargetType.Jupiter:
                    // <size=9> is Unity rich text that shrinks the unit letter.
                    this.planetMassText.text = showMass.ToString("F2") + " M<size=9>j</size>";
                    break;
                case ComparisonTargetType.Earth:
                    // The stored mass is in Jupiter masses; for example, 0.5 becomes 158.915,
                    // shown as 158.92 ME.
                    showMass *= 317.83f;
                    this.planetMassText.text = showMass.ToString("F2") + " M<size=9>E</size>";
                    break;
                default:
                    this.planetMassText.text = showMass.ToString("F2") + " M<size=9>j</size>";
                    break;
            }
            float angle = 0;
            // A planet heavier than the reference tilts one way by mass × 2, and a lighter one
            // tilts the other way by 2 / mass. So 5 gives 10°, 0.5 gives -4°, and 0.05 gives -40,
            // clamped to -20.
            if (showMass > 1)
            {
                angle = Mathf.Clamp(showMass * massDegree, -20, 20);
            }
            else
            {
                angle = Mathf.Clamp((-1 / showMass) * massDegree, -20, 20);
            }
            scaleFulcrumRT.localEulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            planetMassText.text = ConstVariable.UnknownText;
            // When the mass is unknown, the balance rocks instead of resting at an angle.
            unknownMassAnimCoroutine = StartCoroutine(UnknownStarMassAnimation());
        }

        //星の平均半径の表示を行う。
        if (this.unknownRadiusAnimCoroutine != null)
        {
            StopCoroutine(this.unknownRadiusAnimCoroutine);
        }
        if (pData.radius > 0)
        {
            float showRadius = pData.radius;
            switch (MyStaticObject.CurrentCompTargetType)
            {
                case ComparisonTargetType.Jupiter:
                    this.planetRadiusText.text = showRadius.ToString("F2") + " R<size=9>j</size>";
                    break;
                case ComparisonTargetType.Earth:
                    // Converts Jupiter radii to Earth radii; for example, 0.5 becomes 5.6045,
                    // shown as 5.60 RE.
                    showRadius *= 11.209f;
                    this.planetRadiusText.text = showRadius.ToString("F2") + " R<size=9>E</size>";
                    break;
                default:
                    this.planetRadiusText.text = showRadius.ToString("F2") + " R<size=9>j</size>";
                    break;
            }
            // The larger body is drawn at full size and the other is scaled to match. A ratio of
            // 0.5 draws the planet at half size, while a ratio of 5.6045 draws the planet at 1 and
            // the reference at about 0.178.
            if (showRadius < 1)
            {
                this.jupRadiusImageRT.localScale = new Vector3(1, 1, 1);
                this.earthRadiusImageRT.localScale = new Vector3(1, 1, 1);
                this.planetRadiusImageRT.localScale = new Vector3(showRadius, showRadius, 1);
            }
            else
            {
                float scale = 1 / showRadius;
                this.jupRadiusImageRT.localScale = new Vector3(scale, scale, 1);
                this.earthRadiusImageRT.localScale = new Vector3(scale, scale, 1);
                this.planetRadiusImageRT.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            this.planetRadiusText.text = ConstVariable.UnknownText;
            // When the radius is unknown, the reference is drawn at half size while the planet
            // circle pulses.
            this.jupRadiusImageRT.localScale = new Vector3(0.5f, 0.5f, 1);
            this.earthRadiusImageRT.localScale = new Vector3(0.5f, 0.5f, 1);
            this.unknownRadiusAnimCoroutine = StartCoroutine(this.UnknownStarRadiusAnimation());
        }

        //温度を表示。測定値を優先し、測定値がない場合に算出値を表示。
        if (pData.measuredTemp > 0)
        {
            this.temperatureText.text = pData.measuredTemp.ToString("F2");
        }
        else if (pData.calculatedTemp > 0)
        {
            this.temperatureText.text = pData.calculatedTemp.ToString("F2");
        }
        else
        {
            this.temperatureText.text = ConstVariable.UnknownText;
        }
    }

    private void ChangeTargetPlanet()
    {
        switch (MyStaticObject.CurrentCompTargetType)
        {
            case ComparisonTargetType.Jupiter:
                this.jupiterMassImage.SetActive(true);
                this.earthMassImage.SetActive(false);
                this.jupRadiusImageRT.gameObject.SetActive(true);
                this.earthRadiusImageRT.gameObject.SetActive(false);
                break;
            case ComparisonTargetType.Earth:
                this.jupiterMassImage.SetActive(false);
                this.earthMassImage.SetActive(true);
                this.jupRadiusImageRT.gameObject.SetActive(false);
                this.earthRadiusImageRT.gameObject.SetActive(true);
                break;
            // Any other target value falls back to Jupiter's images, matching the fallback units
            // in SetPlanetData.
            default:
                this.jupiterMassImage.SetActive(true);
                this.earthMassImage.SetActive(false);
                this.jupRadiusImageRT.gameObject.SetActive(true);
                this.earthRadiusImageRT.gameObject.SetActive(false);
                break;
        }
    }

    private IEnumerator UnknownStarMassAnimation()
    {
        // Starts at 1° and steps 1° every 0.1 s, down to -20, then up to 20 and back, so a full
        // swing takes about 8 s. It runs until stopped.
        float angle = 1;
        bool isUpAngle = false;
        while (true)
        {
            scaleFulcrumRT.localEulerAngles = new Vector3(0, 0, angle);
            yield return new WaitForSeconds(0.1f);
            if (isUpAngle)
            {
                angle += 1;
                if (angle >= 20)
                {
                    isUpAngle = false;
                }
            }
            else
            {
                angle -= 1;
                if (angle <= -20)
                {
                    isUpAngle = true;
                }
            }
        }
    }

    private IEnumerator UnknownStarRadiusAnimation()
    {
        // The scale steps by 0.05 every 0.1 s, down from 0.5 to about 0.2, then up to about 1,
        // repeating until stopped.
        float radius = 0.5f;
        bool isUpRadius = false;
        while (true)
        {
            this.planetRadiusImageRT.localScale = new Vector3(radius, radius, 1);
            yield return new WaitForSeconds(0.1f);
            if (isUpRadius)
            {
                radius += 0.05f;
                if (radius >= 1f)
                {
                    isUpRadius = false;
                }
            }
            else
            {
                radius -= 0.05f;
                if (radius <= 0.2f)
                {
                    isUpRadius = true;
                }
            }
        }
    }

    public void OnClickCancelButton()
    {
        this.SetActiveViewer(false);
    }

    /// <summary>
    /// Switches the comparison target between Jupiter and Earth, as the dropdown does.
    /// </summary>
    public void OnClickChangeComparedTarget()
    {
        // Jupiter flips to index 1 (Earth), and any other target to index 0 (Jupiter).
        int target = MyStaticObject.CurrentCompTargetType == ComparisonTargetType.Jupiter ? 1 : 0;
        // Called directly, since the dropdown may already show the target (set in the settings
        // panel) and would then fire nothing.
        this.ChangedValue4ComparisonTarget(target);
        this.compTargetDropdown.value = target;
    }

    public void ChangedValue4ComparisonTarget(int num)
    {
        // Needs a planet to be set already, because it redraws planetData and reads its name right
        // away.
        MyStaticObject.SetCurrentCompTargetType(num);
        this.ChangeTargetPlanet();
        this.SetPlanetData(this.planetData);
    }

    public void AccessLink()
    {
        // Spaces become underscores to form the catalog page path; for example, HD 209458 b
        // becomes HD_209458_b.
        string planetName = this.planetData.name.Replace(" ", "_");
        string url = "http://exoplanet.eu/catalog/" + planetName + "/";
        Application.OpenURL(url);
    }
}
