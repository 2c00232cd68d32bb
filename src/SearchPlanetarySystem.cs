/*
 * Keeps a working copy of the global star list, narrows it with the Refine filters, sorts it, and
 * shows it twenty rows at a time in a fixed pool of result panels. InitSearchStarDataList must run
 * first to load the copy, and each Refine call then replaces the list with the stars that pass, so
 * filters stack until the copy is reloaded. RunSearch closes the refine menu, resets to page 0,
 * recomputes the last page index and fills the panels, while the sort buttons reorder the same
 * list and redraw page 0. The component registers itself in MyStaticObject, and opening the menu
 * locks the camera until the close button releases it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchPlanetarySystem : MonoBehaviour
{
    [SerializeField]
    private SearchResultPanel basicSerachResultPanel;
    [SerializeField]
    private List<SearchResultPanel> searchResultPanelList = new List<SearchResultPanel>();
    [SerializeField]
    private List<StarData> searchStarDataList = new List<StarData>();
    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private PanelAnimationManager panelAnimManager;
    [SerializeField]
    private GameObject refineMenu;
    [SerializeField]
    private PanelAnimationManager refineMenuAnimManager;
    [SerializeField]
    private ScrollViewContentsManager contentsManager;
    [SerializeField]
    private Text searchStarDataCountText;

    // 検索結果リストの位置設定用
    private readonly Vector2 StartAncherMin = new Vector2(0.05f, 0.9f);
    /// <summary>
    /// The first row's anchor box and the per-row offset, passed to contentsManager.Init when the
    /// panel pool is built.
    /// </summary>
    private readonly Vector2 StartAncherMax = new Vector2(0.95f, 1f);
    private readonly Vector2 SearchResultPanelGapPos = new Vector2(0f, -0.11f);
    /// <summary>
    /// Rows per page and also the number of panels InitList creates, so page p shows items p*20
    /// through p*20+19.
    /// </summary>
    private const int maxSRPanelCount = 20;
    /// <summary>
    /// Zero-based index of the last page, set only in RunSearch.
    /// </summary>
    private int maxPage;
    private int currentPage;

    void Awake()
    {
        // Done in Awake so the reference exists before any Start in the scene runs.
        MyStaticObject.StaticSearchPlanetarySystem = this;
    }

    void Start()
    {
        // Both panels are handed to their animators and then hidden until a button opens them.
        this.panelAnimManager.SetPanel(this.mainPanel);
        this.mainPanel.SetActive(false);

        // Refine Menuのアニメーションの値設定
        refineMenuAnimManager.SetOpenProperty(0.3f, new Vector2(0.9f, 0.9f), new Vector2(0.1f, 0.1f));
        refineMenuAnimManager.SetCloseProperty(0.3f, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        refineMenuAnimManager.SetPanel(refineMenu);
        refineMenu.SetActive(false);

        this.searchStarDataCountText.text = string.Empty;
    }

    void Update()
    {

    }

    /// <summary>
    /// Builds the pool from the Inspector context menu: twenty copies of the template panel, each
    /// blanked and registered with the contents manager for layout. The pool must exist before
    /// InitSearchResultPanel runs, since that method indexes panels 0 to 19 directly.
    /// </summary>
    [ContextMenu("リストの位置初期化")]
    private void InitList()
    {
        this.searchResultPanelList.Clear();
        this.contentsManager.Init(this.StartAncherMin, this.StartAncherMax, this.SearchResultPanelGapPos);
        for (int i = 0; i < SearchPlanetarySystem.maxSRPanelCount; i++)
        {
            SearchResultPanel searchResultPanel = Instantiate(this.basicSerachResultPanel, this.transform.position, Quaternion.identity);
            searchResultPanel.ClearResultOfPlanetarySystem();
            this.searchResultPanelList.Add(searchResultPanel);
            this.contentsManager.AddContents(searchResultPanel.GetComponent<RectTransform>(), false);
        }
    }

    /// <summary>
    /// Blanks every panel, then fills them in order from item page*20; null entries are skipped
    /// without using a panel, and panels past the last item stay blank. Example: 45 results on page
    /// 2 fill panels 0 to 4 with items 40 to 44 and leave panels 5 to 19 empty.
    /// </summary>
    public void InitSearchResultPanel(int page)
    {
        foreach(SearchResultPanel searchResultPanel in this.searchResultPanelList)
        {
            searchResultPanel.ClearResultOfPlanetarySystem();
        }

        int index = 0;
        for(int i = page * maxSRPanelCount; i < this.searchStarDataList.Count; i++)
        {
            // Stops once all twenty panels hold a row, which also ends the page.
            if(index >= maxSRPanelCount)
            {
                break;
            }

            if(this.searchStarDataList[i] != null)
            {
                this.searchResultPanelList[index].SetResultOfPlanetarySystem(this.searchStarDataList[i]);
                index++;
            }
        }
    }

    /// <summary>
    /// Redraws whatever page was last shown without recomputing maxPage, and locks the camera until
    /// OnClickCloseButton.
    /// </summary>
    public void ViewSearchPlanetaryMenu()
    {
        this.mainPanel.SetActive(true);
        this.panelAnimManager.OpenWindow();
        
        this.InitSearchResultPanel(this.currentPage);

        MyStaticObject.StaticCameraManager.SetIsActive(false);
    }

    /// <summary>
    /// Copies the list, so filtering and sorting here leave the global list's order and membership
    /// untouched.
    /// </summary>
    public void InitSearchStarDataList()
    {
        this.searchStarDataList = new List<StarData>(MyStaticObject.StaticExoplanetData.starDatas);
    }

    public void CancelSearch()
    {
        this.refineMenuAnimManager.CloseWindow();
    }

    /// <summary>
    /// maxPage is (count − 1) / 20 with integer division: 45 results give 44 / 20 = 2, so pages 0
    /// to 2; 20 results give 0, a single page; an empty list gives −1 / 20, which truncates to 0.
    /// </summary>
    public void RunSearch()
    {
        this.refineMenuAnimManager.CloseWindow();

        this.currentPage = 0;

        // 結果数選定してる
        this.RefreshSearchResultText();

        // ページ更新
        this.maxPage = (this.searchStarDataList.Count - 1) / SearchPlanetarySystem.maxSRPanelCount;

        // 検査
        this.InitSearchResultPanel(0);
    }

    /// <summary>
    /// The label shows the current page and the total result count, not the page count: 45 results
    /// on the second page read "Page 2 of 45 results".
    /// </summary>
    private void RefreshSearchResultText()
    {
        if (this.searchStarDataList.Count > 0)
        {
            this.searchStarDataCountText.text = "Page " + (this.currentPage + 1).ToString() + " of " + this.searchStarDataList.Count.ToString() + " results";
        }
        else
        {
            this.searchStarDataCountText.text = "No results found";
        }
    }

    /// <summary>
    /// Keeps stars whose name contains the text, ignoring case; an empty string matches every name.
    /// </summary>
    public void RefineName(string name)
    {
        List<StarData> starDataList = new List<StarData>();

        foreach (StarData starData in this.searchStarDataList)
        {
            // 検索対象のが含まれる文字列のものだけを返す
            if (starData.name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                starDataList.Add(starData);
            }
        }

        this.searchStarDataList = starDataList;
    }

    /// <summary>
    /// Both bounds are inclusive, and a min above max leaves the list empty.
    /// </summary>
    public void RefinePlanetCount(int min, int max)
    {
        List<StarData> starDataList = new List<StarData>();

        foreach (StarData starData in this.searchStarDataList)
        {
            int count = starData.planets.Count;
            if(min <= count && count <= max)
            {
                starDataList.Add(starData);
            }
        }

        this.searchStarDataList = starDataList;
    }

    /// <summary>
    /// Inclusive range, so stars with a negative mass, which SortValue treats as undetected, pass
    /// only when min is negative too.
    /// </summary>
    public void RefineStarMass(float min, float max)
    {
        List<StarData> starDataList = new List<StarData>();

        foreach (StarData starData in this.searchStarDataList)
        {
            if (min <= starData.mass && starData.mass <= max)
            {
                starDataList.Add(starData);
            }
        }

        this.searchStarDataList = starDataList;
    }

    /// <summary>
    /// Applies the same inclusive test to radius that RefineStarMass applies to mass.
    /// </summary>
    public void RefineStarRadius(float min, float max)
    {
        List<StarData> starDataList = new List<StarData>();

        foreach (StarData starData in this.searchStarDataList)
        {
            if (min <= starData.radius && starData.radius <= max)
            {
                starDataList.Add(starData);
            }
        }

        this.searchStarDataList = starDataList;
    }

    /// <summary>
    /// Releases the camera lock set when the menu opened.
    /// </summary>
    public void OnClickCloseButton()
    {
        this.panelAnimManager.CloseWindow();
        MyStaticObject.StaticCameraManager.SetIsActive(true);
    }

    public void ViewRefineMenu()
    {
        this.refineMenu.SetActive(true);
        this.refineMenuAnimManager.OpenWindow();
    }

    /// <summary>
    /// maxPage is only recalculated in RunSearch; the sort handlers keep the result count.
    /// </summary>
    public void OnClickNextResultButton()
    {
        // With maxPage 2 the button moves from page 0 to 1 to 2 and then does nothing.
        if(this.maxPage > this.currentPage)
        {
            this.currentPage++;
            this.InitSearchResultPanel(this.currentPage);
            this.RefreshSearchResultText();
        }
    }

    public void OnClickPrevResultButton()
    {
        if (this.currentPage > 0)
        {
            this.currentPage--;
            this.InitSearchResultPanel(this.currentPage);
            this.RefreshSearchResultText();
        }
    }

    public void OnAscendingSortAlphabetButton()
    {
        // string.Compare here uses the current culture, so name order follows culture rules rather
        // than raw character codes.
        this.searchStarDataList.Sort((StarData a, StarData b) => (string.Compare(a.name, b.name)));

        // リストの初期表示
        this.ViewFirstPage();
    }

    public void OnDescendingSortAlphabetButton()
    {
        // Swapping the arguments reverses the order.
        this.searchStarDataList.Sort((StarData a, StarData b) => (string.Compare(b.name, a.name)));

        // リストの初期表示
        this.ViewFirstPage();
    }

    public void OnAscendingSortPlnetCountButton()
    {
        this.searchStarDataList.Sort((StarData a, StarData b) => (this.SortPlanetCount(a, b, true)));

        // リストの初期表示
        this.ViewFirstPage();
    }

    public void OnDescendingSortPlnetCountButton()
    {
        // Passing (b, a) with false flips the order twice for ties. The count comparison is
        // reversed, giving most planets first, but the name tie-break inside then compares the
        // original a before b. Stars with equal counts therefore stay in ascending name order.
        this.searchStarDataList.Sort((StarData a, StarData b) => (this.SortPlanetCount(b, a, false)));

        // リストの初期表示
        this.ViewFirstPage();
    }

    public void OnAscendingSortMassButton()
    {
        this.searchStarDataList.Sort((StarData a, StarData b) => (this.SortMass(a, b, true)));

        // リストの初期表示
        this.ViewFirstPage();
    }

    public void OnDescendingSortMassButton()
    {
        // As with planet count, heavier stars come first while equal masses keep ascending name
        // order.
        this.searchStarDataList.Sort((StarData a, StarData b) => (this.SortMass(b, a, false)));

        // リストの初期表示
        this.ViewFirstPage();
    }

    public void OnAscendingSortRadiusButton()
    {
        this.searchStarDataList.Sort((StarData a, StarData b) => (this.SortRadius(a, b, true)));

        // リストの初期表示
        this.ViewFirstPage();
    }
    
    public void OnDescendingSortRadiusButton()
    {
        // Largest radius first, with ascending names among ties.
        this.searchStarDataList.Sort((StarData a, StarData b) => (this.SortRadius(b, a, false)));

        // リストの初期表示
        this.ViewFirstPage();
    }

    /// <summary>
    /// After a sort: page 0 again, its label and its rows.
    /// </summary>
    private void ViewFirstPage()
    {
        this.currentPage = 0;
        this.RefreshSearchResultText();
        this.InitSearchResultPanel(0);
    }

    /// <summary>
    /// Orders by planet count and breaks ties by name in the direction the flag gives; callers swap
    /// the arguments for descending order.
    /// </summary>
    private int SortPlanetCount(StarData a, StarData b, bool isAscending)
    {
        if (a.planets.Count > b.planets.Count)
        {
            return 1;
        }
        else if (b.planets.Count > a.planets.Count)
        {
            return -1;
        }
        else
        {
            if(isAscending)
            {
                return string.Compare(a.name, b.name);
            }
            else
            {
                return string.Compare(b.name, a.name);
            }
        }
    }

    /// <summary>
    /// Orders by mass through SortValue and falls back to the name when it reports a tie.
    /// </summary>
    private int SortMass(StarData a, StarData b, bool isAscending)
    {
        int val = this.SortValue(a.mass, b.mass);
        if(val == 0)
        {
            if(isAscending)
            {
                return string.Compare(a.name, b.name);
            }
            else
            {
                return string.Compare(b.name, a.name);
            }
        }
        else
        {
            return val;
        }
    }

    private int SortRadius(StarData a, StarData b, bool isAscending)
    {
        int val = this.SortValue(a.radius, b.radius);
        if (val == 0)
        {
            if (isAscending)
            {
                return string.Compare(a.name, b.name);
            }
            else
            {
                return string.Compare(b.name, a.name);
            }
        }
        else
        {
            return val;
        }
    }

    /// <summary>
    /// Plain numeric comparison, except that two negative values, the undetected case, count as
    /// equal so the name decides. One negative against a real value is still compared numerically:
    /// −1 against 2.5 returns −1, which puts unknowns first in ascending order and last in
    /// descending order.
    /// </summary>
    private int SortValue(float a, float b)
    {
        // どちらも検出されていない
        if (a < 0f && b < 0f)
        {
            return 0;
        }

        if (a > b)
        {
            return 1;
        }
        else if (b > a)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
