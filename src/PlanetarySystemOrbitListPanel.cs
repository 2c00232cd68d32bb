/*
 * Holds the orbit list: up to five star rows plus a fixed solar-system row, laid out by a
 * ListContentsManager inside an animated window. Awake registers the panel in MyStaticObject so
 * rows and the status viewer can add, find and remove rows. The panel also remembers which row's
 * habitable zone is shown, so showing another zone hides the first. Opening the window disables
 * camera control and closing it re-enables that control.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlanetarySystemOrbitListPanel : MonoBehaviour
{
    /// <summary>
    /// Counts only rows in itemList; the solar-system row is a separate field and is not limited.
    /// </summary>
    private const int maxItemListCount = 5;

    /// <summary>
    /// The first row spans y 0.69 to 0.79 of the panel, and each later row sits 0.11 lower, so the
    /// third row spans 0.47 to 0.57.
    /// </summary>
    private readonly Vector2 StartAncherMin = new Vector2(0f, 0.69f);
    private readonly Vector2 StartAncherMax = new Vector2(1f, 0.79f);
    private readonly Vector2 GapPos = new Vector2(0f, -0.11f);

    [SerializeField]
    private PlanetarySystemOrbitListItem basicOrbitItem;

    [SerializeField]
    private ListContentsManager contentsManager;

    [SerializeField]
    private GameObject activePanel;

    [SerializeField]
    private PanelAnimationManager panelAnimManager;

    [SerializeField]
    private List<PlanetarySystemOrbitListItem> itemList = new List<PlanetarySystemOrbitListItem>();



    [SerializeField]
    private PlanetarySystemOrbitListItem solorSystemOrbitsItem;

    /// <summary>
    /// Row whose habitable zone is shown, or null when none is.
    /// </summary>
    private PlanetarySystemOrbitListItem item4CurrentViewHZ;


    private bool isSlideMenu = false;



    public void HideCurrentHabitableZone()
    {
       if(item4CurrentViewHZ != null)
        {
            item4CurrentViewHZ.HideHabitableZone();
        }

        // Cleared even when already null, so after this call no row is recorded as showing a zone.
        item4CurrentViewHZ = null;
    }

    public void SetItem4CurrentViewHZ(PlanetarySystemOrbitListItem item)
    {
        item4CurrentViewHZ = item;
    }

    // Use this for initialization
    void Awake()
    {
        MyStaticObject.StaticPlanetarySystemOrbitList = this;
    }

    void Start()
    {
        panelAnimManager.SetOpenProperty(0.3f,
                                         new Vector2(0.8f, 0.95f),
                                         new Vector2(0.2f, 0.05f));
        panelAnimManager.SetCloseProperty(0.3f, 
                                          new Vector2(0.5f, 0.5f),
                                          new Vector2(0.5f, 0.5f));
        panelAnimManager.SetPanel(activePanel);
        // The panel starts hidden; SetIsActive(true) reactivates it before playing the open
        // animation.
        activePanel.SetActive(false);

        // Init also clears any contents the manager already holds.
        contentsManager.Init(StartAncherMin, StartAncherMax, GapPos);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetIsActive(bool value)
    {
        if (value)
        {
            activePanel.SetActive(true);
            panelAnimManager.OpenWindow();
            MyStaticObject.StaticCameraManager.SetIsActive(false);
        }
        else
        {
            panelAnimManager.CloseWindow();
            MyStaticObject.StaticCameraManager.SetIsActive(true);
        }
    }

    public void SetSolorSystem(StarSystem solorSystem)
    {
        solorSystemOrbitsItem.SetSolorSystem(solorSystem);
    }

    public bool AddOrbitItem(StarData sData)
    {
        // Once five rows exist this returns false without creating anything, which the status
        // viewer turns into a list-full dialog.
        if (itemList.Count < maxItemListCount)
        {
            PlanetarySystemOrbitListItem item = Instantiate(basicOrbitItem, transform.position, Quaternion.identity);
            contentsManager.AddContents(item.GetComponent<RectTransform>());
            item.Init(sData);
            itemList.Add(item);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rows are matched by comparing their StarData with ==.
    /// </summary>
    public bool ContainsStarData(StarData sData)
    {
        foreach(PlanetarySystemOrbitListItem item in itemList)
        {
            if(sData == item.GetStarData())
            {
                return true;
            }
        }
        return false;
    }

    public void RemoveOrbitItem(PlanetarySystemOrbitListItem item)
    {
        // Takes the row out of the layout before destroying it, then drops it from itemList so the
        // count limit frees a slot.
        contentsManager.RemoveContents(item.GetComponent<RectTransform>());
        Destroy(item.gameObject);
        itemList.Remove(item);
    }

    /// <summary>
    /// Returns the first row holding this data, or null.
    /// </summary>
    public PlanetarySystemOrbitListItem GetItem(StarData starData)
    {
        foreach(PlanetarySystemOrbitListItem item in itemList)
        {
            if(starData == item.GetStarData())
            {
                return item;
            }
        }
        return null;
    }

    public void ChangeAllOrbitSizeOfStars(float size)
    {
        // The solar-system row is resized too, although it is not in itemList.
        solorSystemOrbitsItem.ChangeAllOrbitSize(size);

        foreach(PlanetarySystemOrbitListItem item in itemList)
        {
            item.ChangeAllOrbitSize(size);
        }
    }

    public void OnClickCloseButton()
    {
        SetIsActive(false);
    }
}
