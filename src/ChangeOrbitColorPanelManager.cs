/*
 * Lets the user pick an orbit color for one list item in a popup panel. SetOrbitListItem stores
 * the item and moves the selector onto the button whose color set type matches the item's current
 * one. Each color button then reports a click through the static reference registered in Awake.
 * The decide button writes the chosen button's color set back to the stored item and closes the
 * panel, while the close button only animates it away.
 */
using UnityEngine;

public class ChangeOrbitColorPanelManager : MonoBehaviour
{

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private PanelAnimationManager panelAnimManager;
    [SerializeField]
    private RectTransform selector;
    [SerializeField]
    private ChangeOrbitColorButton[] buttons;


    private PlanetarySystemOrbitListItem orbitItem;
    private ChangeOrbitColorButton changeOrbitColorButton;

    /// <summary>
    /// Snaps the selector onto the button by copying its anchors and zeroing size and offset, so it
    /// covers exactly the button's area. It then plays the Check trigger and remembers the button
    /// as the current choice.
    /// </summary>
    public void SetChangeOrbitColorButton(ChangeOrbitColorButton button)
    {
        RectTransform rt = button.GetComponent<RectTransform>();
        selector.anchorMax = rt.anchorMax;
        selector.anchorMin = rt.anchorMin;
        selector.sizeDelta = Vector2.zero;
        selector.anchoredPosition = Vector3.zero;

        selector.GetComponent<Animator>().SetTrigger("Check");

        this.changeOrbitColorButton = button;
    }

    // Use this for initialization
    void Awake()
    {
        MyStaticObject.StaticChangeOCPManager = this;
    }

    void Start()
    {
        // Opens from the centre point out to the 0.1–0.9 anchor box, 80% of the parent each way,
        // in 0.3 seconds.
        this.panelAnimManager.SetOpenProperty(0.3f, new Vector2(0.9f, 0.9f), new Vector2(0.1f, 0.1f));
        this.panelAnimManager.SetCloseProperty(0.3f, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        this.panelAnimManager.SetPanel(this.panel);
        this.panel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    [ContextMenu("ボタンカラーの初期化")]
    private void InitButtonColors()
    {
        MyColorVariation colorVariation = GameObject.Find("SystemManager").GetComponent<MyColorVariation>();
        int colorCount = 0;
        // Run from the component's context menu. The i-th color set fills the i-th button, so
        // buttons needs at least as many entries as colorSets.
        foreach (var colorSet in colorVariation.colorSets)
        {
            this.buttons[colorCount].buttonImage.color = colorSet.color;
            this.buttons[colorCount].colorSet = colorSet;
            colorCount++;
        }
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

    public void SetOrbitListItem(PlanetarySystemOrbitListItem item)
    {
        this.orbitItem = item;

        foreach (var button in this.buttons)
        {
            if (button.colorSet.type == item.GetColorSet().type)
            {
                this.SetChangeOrbitColorButton(button);
                break;
            }
        }
    }

    public void OnClickCloseButton()
    {
        SetIsActive(false);
    }

    public void OnClickDecideButton()
    {
        this.orbitItem.SetOrbitColor(this.changeOrbitColorButton.colorSet);
        SetIsActive(false);
    }
}
