/*
 * Collects the search filters for planetary systems from input fields and applies them to the
 * shared SearchPlanetarySystem. The setters parse text as it changes and fall back to an open
 * bound on bad input. DecideRefine resets the search list and narrows it by each name word, planet
 * count, star mass and star radius in turn. It then runs the search. Start must have run first,
 * since the search object is fetched there.
 */
using UnityEngine;

public class RefineMenuManager : MonoBehaviour
{
    private SearchPlanetarySystem searchPlanetarySystem;

    [SerializeField]
    private string planetarySystemName;
    /// <summary>
    /// The defaults cover 0 to 100 planets and leave mass and radius unbounded through the
    /// infinities.
    /// </summary>
    [SerializeField]
    private int minPlanetCount = 0;
    [SerializeField]
    private int maxPlanetCount = 100;
    [SerializeField]
    private float minMass = Mathf.NegativeInfinity;
    [SerializeField]
    private float maxMass = Mathf.Infinity;
    [SerializeField]
    private float minRadius = Mathf.NegativeInfinity;
    [SerializeField]
    private float maxRadius = Mathf.Infinity;

    // Use this for initialization
    void Start()
    {
        searchPlanetarySystem = MyStaticObject.StaticSearchPlanetarySystem;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {

    }

    public void DecideRefine()
    {
        // 検索結果を絞る前に、初期化
        searchPlanetarySystem.InitSearchStarDataList();

        // planetary system name
        if (planetarySystemName != string.Empty)
        {
            // Each space-separated word is applied as its own name filter, so "a b" narrows by "a"
            // and then by "b".
            string[] names = planetarySystemName.Split(' ');
            foreach (string name in names)
            {
                searchPlanetarySystem.RefineName(name);
            }
        }

        // planet count
        searchPlanetarySystem.RefinePlanetCount(minPlanetCount, maxPlanetCount);

        // star mass
        searchPlanetarySystem.RefineStarMass(minMass, maxMass);

        // star radius
        searchPlanetarySystem.RefineStarRadius(minRadius, maxRadius);

        searchPlanetarySystem.RunSearch();
    }

    public void RemoveRefinePanel()
    {
        searchPlanetarySystem.CancelSearch();
    }

    public void SetPlanetarySystemName(string name)
    {
        planetarySystemName = name;
    }

    public void SetMinPlanetCount(string count)
    {
        int result = 0;
        // Text that does not parse, such as "abc", resets the bound to its default instead of
        // keeping the previous value. The other setters work the same way, and their mass and
        // radius defaults remove the bound.
        minPlanetCount = int.TryParse(count, out result) ? result : 0;
    }

    public void SetMaxPlanetCount(string count)
    {
        int result = 100;
        maxPlanetCount = int.TryParse(count, out result) ? result : 100;
    }

    public void SetMinStarMass(string mass)
    {
        float result = Mathf.NegativeInfinity;
        minMass = float.TryParse(mass, out result) ? result : Mathf.NegativeInfinity;
    }

    public void SetMaxStarMass(string mass)
    {
        float result = Mathf.Infinity;
        maxMass = float.TryParse(mass, out result) ? result : Mathf.Infinity;
    }

    public void SetMinStarRadius(string radius)
    {
        float result = Mathf.NegativeInfinity;
        minRadius = float.TryParse(radius, out result) ? result : Mathf.NegativeInfinity;
    }

    public void SetMaxStarRadius(string radius)
    {
        float result = Mathf.Infinity;
        maxRadius = float.TryParse(radius, out result) ? result : Mathf.Infinity;
    }
}
