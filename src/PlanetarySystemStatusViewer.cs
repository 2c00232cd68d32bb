/*
 * Window showing one star's figures: mass as the tilt of a balance, radius as a size comparison
 * with the Sun, distance and temperature. Below these it lists one PlanetItemPanel per planet in a
 * scroll view. Callers open it with SetActiveViewer(true) and fill it with a SetStarData overload.
 * The Add/Remove button then adds the star to the orbit list or removes it, and mirrors this on
 * the linked search row if one is set. An unknown mass or radius starts an endless animation,
 * which the next SetStarData stops before choosing new displays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//
//  惑星系観覧窓
//
/// <summary>
/// Planetary system viewer: shows one star's figures and a panel per planet.
/// </summary>
public class PlanetarySystemStatusViewer : MonoBehaviour
{
    /// <summary>
    /// Degrees of tilt per solar mass.
    /// </summary>
    private const float massDegree = 2f;

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private PanelAnimationManager panelAnimManager;

    [Space(10)]
    [SerializeField]
    private Text planetarySystemNameText;
    [SerializeField]
    private Text planetCountText;
    [SerializeField]
    private Text starWeightText;
    [SerializeField]
    private RectTransform scaleFulcrumRT;
    [SerializeField]
    private Text starRadiusText;
    [SerializeField]
    private RectTransform sunRadiusImageRT;
    [SerializeField]
    private RectTransform starRadiusImageRT;
    [SerializeField]
    private Text distanceToEarchText;
    [SerializeField]
    private Text temperatureText;

    [Space(10)]
    [SerializeField]
    private ScrollViewContentsManager contentsManager;

    [SerializeField]
    private List<PlanetItemPanel> planetItemList = new List<PlanetItemPanel>();



    [SerializeField]
    private PlanetItemPanel basicPlanetItemPanelPrefab;


    private StarData starData;
    /// <summary>
    /// Handles of the running unknown-value animations, kept so the next SetStarData can stop them.
    /// </summary>
    private Coroutine unknownMassAnimCoroutine;
    private Coroutine unknownRadiusAnimCoroutine;

    [SerializeField]
    private Button addButton;
    [SerializeField]
    private Text addButtonText;
    /// <summary>
    /// Search row whose added-check mark is kept in step with the Add/Remove button; null when no
    /// row belongs to the shown star.
    /// </summary>
    private SearchResultPanel thisPlanetarySystemSRPanel;

    private bool isSolarSystem;
    /// <summary>
    /// True when the button will add the star, false when it will remove it; set from orbit-list
    /// membership on each SetStarData.
    /// </summary>
    private bool isAddButtonFunc = true;
    
    /// <summary>
    /// Row i spans y −0.13−0.1i to −0.07−0.1i, so the third row spans −0.33 to −0.27.
    /// </summary>
    private readonly Vector2 StartAncherMin = new Vector2(0f, -0.13f);
    private readonly Vector2 StartAncherMax = new Vector2(1f, -0.07f);
    private readonly Vector2 PlanetPanelGapPos = new Vector2(0f, -0.1f);


    // Use this for initialization
    void Awake ()
    {
        // Registered in Awake so other components can reach the viewer from their Start.
        MyStaticObject.StaticPSSViewer = this;	
	}

    void Start()
    {
        panelAnimManager.SetOpenProperty(0.3f,
                                         new Vector2(0.9f, 0.9f),
                                         new Vector2(0.1f, 0.1f));
        panelAnimManager.SetCloseProperty(0.3f,
                                          new Vector2(0.5f, 0.5f),
                                          new Vector2(0.5f, 0.5f));

        panelAnimManager.SetPanel(panel);
        // Starts hidden; SetActiveViewer(true) reactivates the panel before the open animation,
        // while false only plays the close animation.
        panel.SetActive(false);

        contentsManager.Init(StartAncherMin, StartAncherMax, PlanetPanelGapPos);
    }
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    public void SetActiveViewer(bool value)
    {
        if(value)
        {
            panel.SetActive(true);
            panelAnimManager.OpenWindow();
        }
        else
        {
            panelAnimManager.CloseWindow();
        }
        
    }

    /// <summary>
    /// Overwrites every figure and the planet list for the new star, so it can be called again on
    /// an open viewer.
    /// </summary>
    public void SetStarData(StarData starData, bool isSolarSystem, bool isViewFromPlanetSysOrbList)
    {
        SetIsSolarSystem(isSolarSystem);
        // Opened from the orbit list, no search row belongs to this system.
        if (isViewFromPlanetSysOrbList)
        {
            thisPlanetarySystemSRPanel = null;
        }

        this.starData = starData;
        planetarySystemNameText.text = starData.name;
        planetCountText.text = starData.planets.Count.ToString();

        if (unknownMassAnimCoroutine != null)
        {
            StopCoroutine(unknownMassAnimCoroutine);
        }

        // Above one solar mass the beam tilts 2° per mass; otherwise it tilts the other way by 2°
        // times the inverse mass. Both are clamped to ±20°: 3 masses give 6°, 0.5 gives −4°, 15
        // gives 20° and 0.05 gives −20°.
        if (starData.mass > 0f)
        {
            starWeightText.text = starData.mass.ToString("F2") + " M<size=9>sun</size>";
            float targetAngle = 0f;
            if (starData.mass > 1f)
            {
                targetAngle = Mathf.Clamp(starData.mass * massDegree, -20f, 20f);
            }
            else
            {
                targetAngle = Mathf.Clamp(-1f / starData.mass * massDegree, -20f, 20f);
            }
            scaleFulcrumRT.localEulerAngles = new Vector3(0, 0, targetAngle);
        }
        else
        {
            starWeightText.text = ConstVariable.UnknownText;
            // Unknown: the balance rocks instead.
            unknownMassAnimCoroutine = StartCoroutine(UnknownStarMassAnimation());
        }


        if(unknownRadiusAnimCoroutine != null)
        {
            StopCoroutine(unknownRadiusAnimCoroutine);
        }
        
        // The larger of Sun and star is drawn at full scale and the other is shrunk in proportion:
        // radius 0.5 draws the star at half size, and radius 4 draws the Sun at a quarter.
        if (starData.radius > 0f)
        {
            starRadiusText.text = starData.radius.ToString("F2") + " R<size=9>sun</size>";
            // scale image
            if (starData.radius < 1f)
            {
                sunRadiusImageRT.localScale = new Vector3(1f, 1f, 1f);
                starRadiusImageRT.localScale = new Vector3(starData.radius, starData.radius, 1f);
            }
            else
            {
                float invRadius = 1f / starData.radius;
                sunRadiusImageRT.localScale = new Vector3(invRadius, invRadius, 1f);
                starRadiusImageRT.localScale = new Vector3(1f, 1f, 1f);
            }
                
        }
        else
        {
            starRadiusText.text = ConstVariable.UnknownText;
            // With the radius unknown the Sun is fixed at half scale while the star image pulses.
            sunRadiusImageRT.localScale = new Vector3(0.5f, 0.5f, 1f);
            unknownRadiusAnimCoroutine = StartCoroutine(UnknownStarRadiusAnimation());
        }

        if (starData.distance_pc > 0f)
        {
            // Parsecs to light-years: 10 pc shows as "32.62 ly (10.00 pc)".
            float ly = starData.distance_pc * 3.2615638f;
            distanceToEarchText.text = ly.ToString("F2") + " ly (" + starData.distance_pc.ToString("F2") + " pc)";
        }
        else
        {
            distanceToEarchText.text = ConstVariable.UnknownText;
        }

        if (starData.surfaceTemp > 0f)
        {
            // Kelvin to Celsius, with neither value given a fixed format; 5800 K shows about
            // 5526.85 ℃.
            float disCel = starData.surfaceTemp - 273.15f;
            temperatureText.text = starData.surfaceTemp + " K (" + disCel + " ℃)";
        }
        else
        {
            temperatureText.text = ConstVariable.UnknownText;
        }

        // Clearing the contents manager destroys the previous planet rows. The new rows are added
        // without layout and placed by one animated refresh afterwards, so the scroll size is
        // computed once.
        planetItemList.Clear();
        contentsManager.ClearContents();
        foreach(PlanetData planet in starData.planets)
        {
            
            PlanetItemPanel pip = Instantiate(basicPlanetItemPanelPrefab, transform.position, Quaternion.identity);
            pip.SetPlanetData(planet);
            planetItemList.Add(pip);

            contentsManager.AddContentsNotRefreshPos(pip.GetComponent<RectTransform>());
        }
        contentsManager.RefreshAllPanelPos(true);

        // The button mode follows whether the orbit list already holds this star, so reopening an
        // added star shows Remove.
        if(MyStaticObject.StaticPlanetarySystemOrbitList.ContainsStarData(starData))
        {
            addButtonText.text = GetAddButtonTitle(false);
            isAddButtonFunc = false;
        }
        else
        {
            addButtonText.text = GetAddButtonTitle(true);
            isAddButtonFunc = true;
        }
    }

    private string GetAddButtonTitle(bool isAddButton)
    {
        // Any language other than Japanese falls back to the English titles.
        switch (MyStaticObject.CurrentLanguageType)
        {
            case LanguageType.Japanese:
                return isAddButton ? "リストに追加" : "リストから外す";

            case LanguageType.English:
                return isAddButton ? "Add" : "Remove";

            default:
                return isAddButton ? "Add" : "Remove";
        }
    }

    /// <summary>
    /// Neither shorter overload clears the linked search row, unlike the form called with true from
    /// the orbit list.
    /// </summary>
    public void SetStarData(StarData starData, bool isSolarSystem)
    {
        SetStarData(starData, isSolarSystem, false);
    }

    public void SetStarData(StarData starData)
    {
        SetStarData(starData, false, false);
    }

    public void SetSearchResultPanel(SearchResultPanel srPanel)
    {
        thisPlanetarySystemSRPanel = srPanel;
    }

    private void SetIsSolarSystem(bool value)
    {
        // The solar system cannot be added or removed, so its Add button is hidden.
        isSolarSystem = value;

        if (value)
        {
            addButton.gameObject.SetActive(false);
        }
        else
        {
            addButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Rocks the balance from 1° down to −20°, up to 20° and back, one degree every 0.1 s, until
    /// stopped; a full side-to-side sweep takes four seconds.
    /// </summary>
    private IEnumerator UnknownStarMassAnimation()
    {
        float angle = 1f;
        bool isUpAngle = false;

        while (true)
        {
            scaleFulcrumRT.localEulerAngles = new Vector3(0, 0, angle);
            yield return new WaitForSeconds(0.1f);

            if (isUpAngle)
            {
                angle++;
                if(angle >= 20f)
                {
                    isUpAngle = false;
                }
            }
            else
            {
                angle--;
                if(angle <= -20f)
                {
                    isUpAngle = true;
                }
            }
        }
    }

    /// <summary>
    /// Pulses the star image between about 0.2 and 1 of full scale, in steps of 0.05 every 0.1 s,
    /// starting at 0.5 and shrinking first.
    /// </summary>
    private IEnumerator UnknownStarRadiusAnimation()
    {
        float radius = 0.5f;
        bool isUpRadius = false;

        while (true)
        {
            starRadiusImageRT.localScale = new Vector3(radius, radius, 1f);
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
        SetActiveViewer(false);
    }

    public void OnClickAddOrbitListButton()
    {
        if (isAddButtonFunc)
        {
            // AddOrbitItem creates the row, so the button flips to Remove only when a slot was
            // free. With five rows a full-list dialog is shown instead, and only Japanese and
            // English get a dialog.
            if (MyStaticObject.StaticPlanetarySystemOrbitList.AddOrbitItem(starData))
            {
                addButtonText.text = GetAddButtonTitle(false);
                isAddButtonFunc = false;

                if (thisPlanetarySystemSRPanel != null)
                {
                    thisPlanetarySystemSRPanel.SetActiveAddListChecker(true);
                }

                switch (MyStaticObject.CurrentLanguageType)
                {
                    case LanguageType.Japanese:
                        MyStaticObject.StaticDialogWindow.ViewDialogWindow(starData.name + " をリストへ追加しました。");
                        break;

                    case LanguageType.English:
                        MyStaticObject.StaticDialogWindow.ViewDialogWindow("Added " + starData.name + "  to the list.");
                        break;
                }
                
            }
            else
            {
                switch (MyStaticObject.CurrentLanguageType)
                {
                    case LanguageType.Japanese:
                        MyStaticObject.StaticDialogWindow.ViewDialogWindow("これ以上リストに追加できません。");
                        break;

                    case LanguageType.English:
                        MyStaticObject.StaticDialogWindow.ViewDialogWindow("No more the planetary system addition.");
                        break;
                }
            }
        }else
        {
            // The orbit list's own Remove may have taken the star out already; then there is no item.
            PlanetarySystemOrbitListItem item =  MyStaticObject.StaticPlanetarySystemOrbitList.GetItem(starData);
            if (item != null)
            {
                item.OnClickRemoveItemButton();
            }
            // The button and search-row mark are reset even when no row was found, so the viewer
            // and the search results agree that the star is no longer listed.
            addButtonText.text = GetAddButtonTitle(true);
            isAddButtonFunc = true;

            if (thisPlanetarySystemSRPanel != null)
            {
                thisPlanetarySystemSRPanel.SetActiveAddListChecker(false);
            }

            switch (MyStaticObject.CurrentLanguageType)
            {
                case LanguageType.Japanese:
                    MyStaticObject.StaticDialogWindow.ViewDialogWindow("リストから外しました。");
                    break;

                case LanguageType.English:
                    MyStaticObject.StaticDialogWindow.ViewDialogWindow("Removed from the list.");
                    break;
            }
        }
    }

    public void AccessLink()
    {
        // Spaces become underscores to form the catalogue page name, so "A B" becomes "A_B"; the
        // page is then opened through Application.OpenURL.
        string nameStr = starData.name.Replace(" ", "_");
        string url = "http://exoplanet.eu/catalog/" + nameStr + "/";
        Application.OpenURL(url);
    }

}
