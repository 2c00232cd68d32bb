/*
 * One row of the orbit list, tying a list entry to a StarSystem in the scene. The row keeps the
 * system's orbit colour in step with its swatch, shows or hides the system and its habitable zone,
 * and removes both on request. Rows made by Init own a newly instantiated system, while the
 * solar-system row adopts an existing one through SetSolorSystem. Habitable-zone display goes
 * through the list panel, which records the one row whose zone is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetarySystemOrbitListItem : MonoBehaviour
{
    [SerializeField]
    private StarSystem starSystemPrefab;

    [SerializeField]
    private Text planetarySystemNameText;

    [SerializeField]
    private Image orbitColorImage;

    [SerializeField]
    private Toggle hzActiveToggle;

    [SerializeField]
    private bool isSolarSystem;



    private StarSystem starSystem;
    private StarData starData;
    private MyColorVariation.ColorSet colorSet;

    /// <summary>
    /// False until Init or SetSolorSystem runs; it guards every habitable-zone call.
    /// </summary>
    private bool haveHZ = false;

    public StarData GetStarData()
    {
        return starData;
    }

    public MyColorVariation.ColorSet GetColorSet()
    {
        return colorSet;
    }

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Spawns a fresh StarSystem from the prefab at the origin and gives it the first colour from
    /// the colour variation. It then opens the colour picker bound to this row, so a colour can be
    /// chosen right away.
    /// </summary>
    public void Init(StarData sData)
    {
        starData = sData;
        planetarySystemNameText.text = sData.name;

        starSystem = Instantiate(starSystemPrefab, Vector3.zero, Quaternion.identity);
        starSystem.Init(sData);

        colorSet = MyStaticObject.StaticColorVariation.GetInitialColor();
        InitOrbitColor(colorSet);

        MyStaticObject.StaticChangeOCPManager.SetIsActive(true);
        MyStaticObject.StaticChangeOCPManager.SetOrbitListItem(this);

        hzActiveToggle.gameObject.SetActive(starSystem.haveHZ); // Stars contained Habitable zone.
        haveHZ = starSystem.haveHZ;
        Debug.Log(haveHZ);
    }

    /// <summary>
    /// A null set is ignored, leaving the previous colour on both the orbit and the swatch.
    /// </summary>
    private void InitOrbitColor(MyColorVariation.ColorSet colorSet)
    {
        if(colorSet != null)
        {
            starSystem.SetOrbitColor(colorSet.color);
            orbitColorImage.color = colorSet.color;

            this.colorSet = colorSet;
        }
    }

    /// <summary>
    /// Adopts an existing system instead of instantiating one, so no colour picker opens and the HZ
    /// toggle stays as configured. The stored colour set is white, but neither the orbit nor the
    /// swatch is recoloured.
    /// </summary>
    public void SetSolorSystem(StarSystem solorSystem)
    {
        starSystem = solorSystem;
        starData = starSystem.GetStarData();
        planetarySystemNameText.text = solorSystem.GetStarData().name;

        MyColorVariation.ColorSet sunColorSet = new MyColorVariation.ColorSet();
        sunColorSet.color = Color.white;
        colorSet = sunColorSet;

        haveHZ = true; // Always have Habitable Zones.
    }

    public void ChangeAllOrbitSize(float size)
    {
        starSystem.SetAllOrbitSize(size);
    }

    public void SetOrbitColor(MyColorVariation.ColorSet colorSet)
    {
        InitOrbitColor(colorSet);

        // While this row's zone is shown, the operator's HZ colour follows the new orbit colour.
        if (hzActiveToggle.isOn)
        {
            MyStaticObject.StaticOperatorSystem.SetColor4PlanetaryOrbitColor4HZ(colorSet.color);
        }
    }

    public void HideHabitableZone()
    {
        if (haveHZ && starSystem != null)
        {
            starSystem.SetIsActiveHZ(false);
            hzActiveToggle.isOn = false;
        }
    }

    public void OnValuedChangeToggle(bool value)
    {
        if(starSystem != null)
        {
            // Shows or hides the whole system; once the row is removed, the null system makes this
            // a no-op.
            starSystem.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// A shown habitable zone is hidden first, which resets the HZ name and colour. The StarSystem
    /// is destroyed next; the panel then destroys this item's own GameObject.
    /// </summary>
    public void OnClickRemoveItemButton()
    {
        HideHabitableZone();
        Destroy(starSystem.gameObject);
        // Clearing the field keeps later toggle events on this row away from the destroyed system.
        starSystem = null;
        MyStaticObject.StaticPlanetarySystemOrbitList.RemoveOrbitItem(this);
    }

    public void OnClickSelectStarSystem()
    {
        MyStaticObject.StaticPSSViewer.SetActiveViewer(true);
        // The flag hides the viewer's Add button for the solar-system row; true marks the viewer
        // as opened from this list.
        MyStaticObject.StaticPSSViewer.SetStarData(starData, isSolarSystem, true);
    }

    public void OnClickChangeOrbitColorButton()
    {
        MyStaticObject.StaticChangeOCPManager.SetIsActive(true);
        MyStaticObject.StaticChangeOCPManager.SetOrbitListItem(this);
    }

    public void OnChangedValueActiveHZ(bool value)
    {
        if (haveHZ && starSystem != null)
        {
            // Hiding whichever row's zone is currently shown comes first, so zones of two rows are
            // not shown together.
            MyStaticObject.StaticPlanetarySystemOrbitList.HideCurrentHabitableZone();

            if (value)
            {
                MyStaticObject.StaticOperatorSystem.SetHabitableZoneNameText(starData.name);
                // set color for HZ
                MyStaticObject.StaticOperatorSystem.SetColor4PlanetaryOrbitColor4HZ(colorSet.color);
                MyStaticObject.StaticPlanetarySystemOrbitList.SetItem4CurrentViewHZ(this);
            }
            else
            {
                // Turning the zone off resets the operator's label and colour; the list's
                // current-row reference was already cleared by the call above.
                MyStaticObject.StaticOperatorSystem.SetHabitableZoneNameText("NONE");
                MyStaticObject.StaticOperatorSystem.SetColor4PlanetaryOrbitColor4HZ(Color.black);
            }

            starSystem.SetIsActiveHZ(value);
        }
    }
}
