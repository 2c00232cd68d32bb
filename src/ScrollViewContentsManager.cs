/*
 * Lays out a list of RectTransforms in a scroll view purely by anchors: item i is placed at the
 * start anchors plus i times the gap, either at once or by a 0.5-second slide. After each layout
 * the content scaler panelScaleCtrl is stretched to fit all items along the gap's axis.
 * panelSetPoint, the parent of every item, is scaled back inside it, so item anchors keep meaning
 * fractions of the visible area. Init must run before items are added, and adding without a
 * refresh needs a later RefreshAllPanelPos call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewContentsManager : MonoBehaviour
{
    [SerializeField]
    private ScrollRect scrollRect;
    [SerializeField]
    private RectTransform panelScaleCtrl;
    [SerializeField]
    private RectTransform panelSetPoint;

    /// <summary>
    /// Anchors of the slot just after the last item, exposed through the getters and updated by
    /// each refresh.
    /// </summary>
    private Vector2 endPanelAncherMin;
    private Vector2 endPanelAncherMax;
    private float endAnchorMaxX;


    [SerializeField]
    private Vector2 startAncherMin = new Vector2(0f, 0f);
    [SerializeField]
    private Vector2 startAncherMax = new Vector2(1f, 1f);
    [SerializeField]
    private Vector2 panelGapPos = new Vector2(0f, 0f);

    [SerializeField]
    private List<RectTransform> contentsList = new List<RectTransform>();

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    [ContextMenu("必要なオブジェクトを作成")]
    public void CreateNeededObject()
    {

    }

    public void Init(Vector2 min, Vector2 max, Vector2 gap)
    {
        startAncherMin = min;
        startAncherMax = max;
        panelGapPos = gap;

        // Reinitialising destroys all current items.
        ClearContents();
    }

    public void ClearContents()
    {
        foreach (RectTransform trans in contentsList)
        {
            // Items are destroyed at once, not at frame end, so they are gone before replacements
            // are laid out in the same frame.
            DestroyImmediate(trans.gameObject);
        }
        contentsList.Clear();
    }

    public void InsertContents(int index, RectTransform contents)
    {
        InsertContents(index, contents, true);
    }

    public void InsertContents(int index, RectTransform contents, bool graduallyMoving)
    {
        // An index at or past the end appends.
        if (contentsList.Count <= index)
        {
            contentsList.Add(contents);
        }
        else
        {
            contentsList.Insert(index, contents);
        }

        RefreshAllPanelPos(graduallyMoving);
    }

    public void AddContents(RectTransform contents)
    {
        AddContents(contents, true);
    }

    public void AddContents(RectTransform contents, bool graduallyMoving)
    {
        contentsList.Add(contents);
        RefreshAllPanelPos(graduallyMoving);
    }

    public void AddContentsNotRefreshPos(RectTransform contents)
    {
        contentsList.Add(contents);
    }

    public Vector2 GetEndPanelAncherMin()
    {
        return endPanelAncherMin;
    }

    public Vector2 GetEndPanelAncherMax()
    {
        return endPanelAncherMax;
    }

    public void RefreshAllPanelPos(bool graduallyMoving)
    {
        int count = 0;
        foreach (RectTransform panel in contentsList)
        {
            // Each item is moved under panelSetPoint here, so items created anywhere end up in the
            // content.
            panel.transform.parent = panelSetPoint.transform;
            if (graduallyMoving)
            {
                // gradually moving.
                StartCoroutine(MovePanel(panel,
                    startAncherMin + panelGapPos * count,
                    startAncherMax + panelGapPos * count
                    ));
            }
            else
            {
                SetPanel(panel, startAncherMin + panelGapPos * count, startAncherMax + panelGapPos * count);
            }
            count++;
        }
        // For the viewer's planet list, with start min y −0.13 and gap −0.1, three items give an
        // end min y of −0.43.
        endPanelAncherMin = startAncherMin + panelGapPos * contentsList.Count;
        endPanelAncherMax = startAncherMax + panelGapPos * contentsList.Count;

        // Horizontal lists grow panelScaleCtrl to the right. With gap x 0.3 and end max x 1.5, the
        // scaler reaches 1.8 and panelSetPoint's max x becomes 1/1.8 ≈ 0.56, so its width stays
        // one view. The scaler is never set below one view wide.
        if (panelGapPos.x > 0f)
        {
            float planetPanelMaxX = Mathf.Clamp(endPanelAncherMax.x + panelGapPos.x, 1f, Mathf.Infinity);
            panelScaleCtrl.anchorMax = new Vector2(planetPanelMaxX, 1f);
            panelSetPoint.anchorMax = new Vector2(1f / planetPanelMaxX, 1f);
        }
        else if (panelGapPos.y < 0f)
        {
            // Vertical lists grow downwards: end min −0.43 minus 0.1 gives −0.53, so the scaler
            // spans 1.53 view heights. panelSetPoint's min y becomes 1 − 1/1.53 ≈ 0.35, which
            // keeps it one view high. Gaps that point neither right nor down leave both untouched.
            float planetPanelMinY = Mathf.Clamp(endPanelAncherMin.y + panelGapPos.y, -Mathf.Infinity, 1f);
            panelScaleCtrl.anchorMin = new Vector2(0f, planetPanelMinY);
            panelSetPoint.anchorMin = new Vector2(0f, 1f - 1f / (1f - planetPanelMinY));
        }

        // Zeroed offsets make the anchors alone define the rectangle.
        panelSetPoint.anchoredPosition = Vector2.zero;
        panelSetPoint.sizeDelta = Vector2.zero;
    }

    private IEnumerator MoveCenter2EventPanel(RectTransform targetPanelT)
    {
        float startHorNorPos = scrollRect.horizontalNormalizedPosition;
        float anchorCenterPosX = (targetPanelT.anchorMax.x + targetPanelT.anchorMin.x) / 2;
        float gapHorNorPos = anchorCenterPosX / endAnchorMaxX - startHorNorPos;
        float timer = 0f;
        while (timer < 0.5f)
        {
            scrollRect.horizontalNormalizedPosition = Mathf.Clamp(startHorNorPos + (gapHorNorPos * (timer / 0.5f)),
                0f, 1f);
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        scrollRect.horizontalNormalizedPosition = Mathf.Clamp(startHorNorPos + gapHorNorPos, 0f, 1f);
    }

    private IEnumerator MovePanel(RectTransform panelTransform, Vector2 ancherMin, Vector2 ancherMax)
    {
        // Slides linearly from the current anchors to the targets over 0.5 s, then snaps exactly
        // to the targets.
        Vector2 gapAncherMin = panelTransform.anchorMin - ancherMin;
        Vector2 gapAncherMax = panelTransform.anchorMax - ancherMax;

        float timer = 0.5f;
        while (timer > 0.0f)
        {
            panelTransform.anchorMin = ancherMin  + (gapAncherMin * (timer / 0.5f));
            panelTransform.anchorMax = ancherMax + (gapAncherMax * (timer / 0.5f));
            panelTransform.anchoredPosition = Vector2.zero;
            panelTransform.sizeDelta = Vector2.zero;
            timer -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        panelTransform.anchorMin = ancherMin;
        panelTransform.anchorMax = ancherMax;
        panelTransform.anchoredPosition = Vector2.zero;
        panelTransform.sizeDelta = Vector2.zero;
    }

    private void SetPanel(RectTransform panelTransform, Vector2 ancherMin, Vector2 ancherMax)
    {
        panelTransform.anchorMin = ancherMin;
        panelTransform.anchorMax = ancherMax;

        panelTransform.anchoredPosition = Vector2.zero;
        panelTransform.sizeDelta = Vector2.zero;
    }
}
