/*
 * Shows a dialog with one message: ViewDialogWindow activates the panel, starts its open animation
 * and sets the text, and the close button runs the close animation. Other code reaches it through
 * the static reference set in Awake, which runs before any Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogWindowManager : MonoBehaviour
{

    [SerializeField]
    private GameObject dialogPanel;
    [SerializeField]
    private PanelAnimationManager panelAnimManager;
    [SerializeField]
    private Text viewText;

    // Use this for initialization
    void Awake()
    {
        MyStaticObject.StaticDialogWindow = this;
    }

    void Start()
    {
        this.panelAnimManager.SetOpenProperty(0.3f, new Vector2(0.8f, 0.7f), new Vector2(0.2f, 0.3f));
        this.panelAnimManager.SetCloseProperty(0.3f, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        this.panelAnimManager.SetPanel(this.dialogPanel);
        this.dialogPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ViewDialogWindow(string text)
    {
        this.dialogPanel.SetActive(true);
        this.panelAnimManager.OpenWindow();
        viewText.text = text;
    }

    public void OnCloseButton()
    {
        this.panelAnimManager.CloseWindow();
    }
}
