using UnityEngine;

/// <summary>
/// Container for the size comparison. It has no behaviour yet.
/// </summary>
public class ComparisonPlanetSizePanel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
