using UnityEngine;
using System.Collections;

/// <summary>
/// Animates a panel by interpolating its anchors between an open rectangle and a closed rectangle.
/// </summary>
public class PanelAnimationManager : MonoBehaviour
{

    [SerializeField]
    private RectTransform panelRect;
    [SerializeField]
    private GameObject panel;

    [SerializeField]
    private float openInterval = 0.5f;
    [SerializeField]
    private Vector2 openAncherMin = new Vector2(0, 0);
    [SerializeField]
    private Vector2 openAncherMax = new Vector2(1, 1);

    [SerializeField]
    private float closeInterval = 0.5f;
    [SerializeField]
    private Vector2 closeAncherMin = new Vector2(0, 0);
    [SerializeField]
    private Vector2 closeAncherMax = new Vector2(0, 0);

    /// <summary>
    /// The parameter order is (interval, max, min), which is the reverse of the usual min/max
    /// order.
    /// </summary>
    public void SetOpenProperty(float openInterval, Vector2 openAncherMax, Vector2 openAncherMin)
    {
        this.openInterval = openInterval;
        this.openAncherMax = openAncherMax;
        this.openAncherMin = openAncherMin;
    }

    public void SetCloseProperty(float closeInterval, Vector2 closeAncherMax, Vector2 closeAncherMin)
    {
        this.closeInterval = closeInterval;
        this.closeAncherMax = closeAncherMax;
        this.closeAncherMin = closeAncherMin;
    }

    public void SetPanel(GameObject panel)
    {
        this.panel = panel;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Always starts from the closed rectangle, so a panel that is already open visibly re-grows.
    /// The coroutine requires this object to be active. A running animation is stopped first, so a
    /// close still under way can't hide the reopened panel.
    /// </summary>
    public void OpenWindow()
    {
        StopAllCoroutines();
        StartCoroutine(MoveWindow(this.closeAncherMax, this.closeAncherMin,
            this.openAncherMax, this.openAncherMin,
            this.openInterval, false));
    }

    /// <summary>
    /// Always starts from the open rectangle. The panel is deactivated when the animation finishes.
    /// A running animation is stopped first.
    /// </summary>
    public void CloseWindow()
    {
        StopAllCoroutines();
        StartCoroutine(MoveWindow(this.openAncherMax, this.openAncherMin,
            this.closeAncherMax, this.closeAncherMin,
            this.closeInterval, true));
    }

    /// <summary>
    /// Linear anchor interpolation over moveInterval seconds. For example, at the 0.15 s mark of
    /// 0.3 s, an anchor moving from 0.5 to 0.9 sits at 0.7.
    /// </summary>
    private IEnumerator MoveWindow(
        Vector2 initialAncherMax, Vector2 initialAncherMin,
        Vector2 endAncherMax, Vector2 endAncherMin,
        float moveInterval, bool endedNonActiveWindow)
    {
        // Jumps to the start rectangle straight away, so nothing from an earlier animation carries
        // over.
        this.panelRect.anchorMax = initialAncherMax;
        this.panelRect.anchorMin = initialAncherMin;
        this.panelRect.sizeDelta = Vector2.zero;
        this.panelRect.anchoredPosition = Vector2.zero;

        Vector2 gapAncherMax = endAncherMax - initialAncherMax;
        Vector2 gapAncherMin = endAncherMin - initialAncherMin;

        float timer = 0;
        while (timer < moveInterval)
        {
            // Waits before every step. This means the first frame still shows the initial
            // rectangle.
            yield return new WaitForEndOfFrame();

            this.panelRect.anchorMax = initialAncherMax + (gapAncherMax * (timer / moveInterval));
            this.panelRect.anchorMin = initialAncherMin + (gapAncherMin * (timer / moveInterval));
            this.panelRect.sizeDelta = Vector2.zero;
            this.panelRect.anchoredPosition = Vector2.zero;
            timer += Time.deltaTime;
        }


        // The loop stops before reaching t = 1, so the final anchors are set explicitly here.
        this.panelRect.anchorMax = endAncherMax;
        this.panelRect.anchorMin = endAncherMin;
        this.panelRect.sizeDelta = Vector2.zero;
        this.panelRect.anchoredPosition = Vector2.zero;

        // The panel is only deactivated when closing, and only if a panel has been assigned
        // through SetPanel or the inspector.
        if (endedNonActiveWindow && this.panel != null)
        {
            // The short delay lets the collapsed frame render before the panel is hidden.
            yield return new WaitForSeconds(0.1f);
            this.panel.SetActive(false);
        }
    }
}
