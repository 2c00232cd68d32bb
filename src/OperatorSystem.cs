/*
 * Operator panel controls. Two linked time-scale fields, years per second and days per second,
 * both feed the shared YearPerSecond rate. It also holds the habitable zone label and color
 * swatch, which other code sets through the static reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperatorSystem : MonoBehaviour
{
    [SerializeField]
    private InputField inputTimeScale_Year_Second;
    [SerializeField]
    private InputField inputTimeScale_Day_Second;

    [SerializeField]
    private Text habotableZoneNameText;
    [SerializeField]
    private Image planetarySystemOrbitColor4HZ;

    // Use this for initialization
    void Awake()
    {
        MyStaticObject.StaticOperatorSystem = this;
    }

    private void Start()
    {
        inputTimeScale_Year_Second.text = MyStaticObject.YearPerSecond.ToString();
        // Days per second is years per second times Earth's orbital period; the default of 0.01
        // shows about 3.65 here, unrounded.
        inputTimeScale_Day_Second.text = (MyStaticObject.YearPerSecond * MyStaticObject.EarthOrbitPeriod).ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetHabitableZoneNameText(string name)
    {
        habotableZoneNameText.text = name;
    }

    public void SetColor4PlanetaryOrbitColor4HZ(Color color)
    {
        planetarySystemOrbitColor4HZ.color = color;
    }

    public void OnClickMainMenuButton()
    {
        MyStaticObject.StaticMainMenuManager.SetIsActive(true);
    }

    public void InputTimeScale_Year_Second(string text)
    {
        float value = 0.0f;
        // Text that isn't a number is ignored, leaving both the rate and the other field
        // unchanged.
        if (float.TryParse(text, out value))
        {
            MyStaticObject.YearPerSecond = value;
            // The day field is rounded to two decimals; for example, 0.1 years per second shows
            // 36.52.
            inputTimeScale_Day_Second.text = (value * MyStaticObject.EarthOrbitPeriod).ToString("F2");
        }
    }

    public void InputTimeScale_Day_Second(string text)
    {
        float value = 0.0f;
        if (float.TryParse(text, out value))
        {
            MyStaticObject.YearPerSecond = value / MyStaticObject.EarthOrbitPeriod;
            // Unrounded, as Start shows it, so a small rate such as one day per second doesn't read
            // as 0.00.
            inputTimeScale_Year_Second.text = (value / MyStaticObject.EarthOrbitPeriod).ToString();
        }
    }
}
