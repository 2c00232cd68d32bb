/*
 * One row of the search results: it shows a star's name, planet count, mass and radius, marks
 * stars already in the orbit list, and on selection passes the star and the row itself to the
 * shared viewer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SearchResultPanel : MonoBehaviour
{
    [SerializeField]
    private Text planetarySystemNameText;
    [SerializeField]
    private Text planetCountText;
    [SerializeField]
    private Text starWeightText;
    [SerializeField]
    private Text starRadiusText;
    [SerializeField]
    private Image addedListCheckerImage;   // Search結果リストにすでに追加されているか

    private StarData starData;

    void Start()
    {
        this.addedListCheckerImage.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    /// <summary>
    /// Mass and radius of zero or less print as the unknown text, and other values print with two
    /// decimals, so 1.234 reads "1.23". The added mark is only switched on here, never off, so
    /// callers blank the row with ClearResultOfPlanetarySystem first, as InitSearchResultPanel
    /// does.
    /// </summary>
    public void SetResultOfPlanetarySystem(StarData starData)
    {
        this.starData = starData;
        this.planetarySystemNameText.text = starData.name;
        this.planetCountText.text = starData.planets.Count.ToString();
        if (starData.mass > 0)
        {
            this.starWeightText.text = starData.mass.ToString("F2");
        }
        else
        {
            this.starWeightText.text = ConstVariable.UnknownText;
        }

        if (starData.radius > 0)
        {
            this.starRadiusText.text = starData.radius.ToString("F2");
        }
        else
        {
            this.starRadiusText.text = ConstVariable.UnknownText;
        }

        // すでにsearch resultに登録されているものかどうか
        if (MyStaticObject.StaticPlanetarySystemOrbitList.ContainsStarData(starData))
        {
            this.addedListCheckerImage.gameObject.SetActive(true);
        }
    }

    public void ClearResultOfPlanetarySystem()
    {
        this.planetarySystemNameText.text = string.Empty;
        this.planetCountText.text = string.Empty;
        this.starWeightText.text = string.Empty;
        this.starRadiusText.text = string.Empty;
        this.addedListCheckerImage.gameObject.SetActive(false);
    }

    public void SetActiveAddListChecker(bool value)
    {
        this.addedListCheckerImage.gameObject.SetActive(value);
    }


    public void OnClickDecideButton()
    {

    }

    public void SelectPlanetarySystem()
    {
        // Does nothing for a row that has never been given a star.
        if(this.starData != null)
        {
            MyStaticObject.StaticPSSViewer.SetActiveViewer(true);
            MyStaticObject.StaticPSSViewer.SetStarData(this.starData);
            MyStaticObject.StaticPSSViewer.SetSearchResultPanel(this);
        }
    }
}
