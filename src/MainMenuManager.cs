/*
 * Runs the main menu panel, which opens full-screen from the centre point and closes back to it.
 * Its buttons hand off to other panels through the static references in MyStaticObject.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour
{

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private PanelAnimationManager panelAnimManager;

    // Use this for initialization
    void Awake()
    {
        MyStaticObject.StaticMainMenuManager = this;
    }

    void Start()
    {
        this.panelAnimManager.SetOpenProperty(0.3f, new Vector2(1f, 1f), new Vector2(0f, 0f));
        this.panelAnimManager.SetCloseProperty(0.3f, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        // The menu is not deactivated here, so it keeps whatever active state the scene gives it.
        this.panelAnimManager.SetPanel(this.panel);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetIsActive(bool value)
    {
        if (value)
        {
            this.panel.SetActive(true);
            this.panelAnimManager.OpenWindow();
        }
        else
        {
            this.panelAnimManager.CloseWindow();
        }
    }

    public void OnClickSearchButton()
    {
        MyStaticObject.StaticSearchPlanetarySystem.ViewSearchPlanetaryMenu();
    }

    public void OnClickViewerButton()
    {
        this.SetIsActive(false);
    }

    public void OnClickViewStarSystemOrbitListButton()
    {
        MyStaticObject.StaticPlanetarySystemOrbitList.SetIsActive(true);
    }

    public void OnClickViewSettingPanelButton()
    {
        MyStaticObject.StaticSettingPanelManager.SetIsActive(true);
    }
}
