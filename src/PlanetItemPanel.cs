/*
 * Shows one planet's name, mass and radius in a list row, scaling the figures to the globally
 * selected comparison body. SetPlanetData renders the row at once; Update then re-renders it
 * whenever MyStaticObject.CurrentCompTargetType differs from the type cached here. SelectPlanet
 * hands the same data to the planet status viewer.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetItemPanel : MonoBehaviour
{
    [SerializeField]
    private Text planetNameText;
    [SerializeField]
    private Text planetMassText;
    [SerializeField]
    private Text planetRadiusText;

    /// <summary>
    /// Last comparison type seen by Update; a mismatch with the global value triggers a re-render.
    /// </summary>
    private ComparisonTargetType currentCompTargetType;

    private PlanetData planetData;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // planet mass and radius
        if (planetData != null && currentCompTargetType != MyStaticObject.CurrentCompTargetType)
        {
            InitPlanetData();

            currentCompTargetType = MyStaticObject.CurrentCompTargetType;
        }
    }

    private void InitPlanetData()
    {
        float massFactor = 1f;
        float radiusFactor = 1f;
        string unitStr = "<size=9>j</size>";

        // For Jupiter the values pass through unchanged. For Earth a mass of 2 becomes 635.66 and
        // a radius of 1.5 becomes 16.81, shown as "635.66M" and "16.81R" with a small E. Any other
        // type keeps the Jupiter defaults.
        switch (MyStaticObject.CurrentCompTargetType)
        {
            case ComparisonTargetType.Jupiter:
                massFactor = 1f;
                radiusFactor = 1f;
                unitStr = "<size=9>j</size>";
                break;
            case ComparisonTargetType.Earth:
                massFactor = 317.83f;
                radiusFactor = 11.209f;
                unitStr = "<size=9>E</size>";
                break;
        }

        // Zero or negative means the value is unknown.
        if (planetData.mass > 0f)
        {
            planetMassText.text = (planetData.mass * massFactor).ToString("F2") + "M" + unitStr;
        }
        else
        {
            planetMassText.text = ConstVariable.UnknownText;
        }

        if (planetData.radius > 0f)
        {
            planetRadiusText.text = (planetData.radius * radiusFactor).ToString("F2") + "R" + unitStr;
        }
        else
        {
            planetRadiusText.text = ConstVariable.UnknownText;
        }
    }

    public void SetPlanetData(PlanetData pData)
    {
        planetData = pData;
        planetNameText.text = pData.name;

        InitPlanetData();
    }

    public void SelectPlanet()
    {
        MyStaticObject.StaticPlanetStatusViewer.SetActiveViewer(true);
        MyStaticObject.StaticPlanetStatusViewer.SetPlanetData(planetData);
    }
}
