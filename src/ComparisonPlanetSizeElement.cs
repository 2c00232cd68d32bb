using UnityEngine;

/// <summary>
/// One entry in the planet size comparison. For now it only stores its PlanetData.
/// </summary>
public class ComparisonPlanetSizeElement : MonoBehaviour
{

    [SerializeField]
    private Transform planet;

    PlanetData planetData;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(PlanetData pData)
    {
        this.planetData = pData;
    }
}
