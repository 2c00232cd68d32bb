/*
 * One row of a star list: setNode shows the star's name and its number of planets, switches its
 * on/off button off, and keeps the StarData for later use.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeStarData : MonoBehaviour
{
    [SerializeField]
    private Text starNameTextUI;
    [SerializeField]
    private Text planetValueTextUI;

    [SerializeField]
    private ButtonOnOff buttonOnOff;

    public StarData starData;
    public bool isSelected;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setNode(StarData starData)
    {
        this.starNameTextUI.text = starData.name;
        this.planetValueTextUI.text = starData.planets.Count.ToString();
        this.buttonOnOff.isOn = false;
        this.starData = starData;
    }
}
