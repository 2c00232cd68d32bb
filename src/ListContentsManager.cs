/*
 * Lays out a list of UI panels under one parent using anchors alone. The panel at list position i
 * gets the start anchor box shifted by i times the gap vector, with offset and size zeroed so it
 * fills that box. Each insert, add or remove re-lays out the whole list, either by snapping or by
 * a half-second slide, and records the box where a next panel would go, read through the two
 * getters. Init sets the start box and gap and destroys any panels already held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ListContentsManager : MonoBehaviour
{

    [SerializeField]
    private RectTransform panelSetPoint;

    [SerializeField]
    private Vector2 startAncherMin = new Vector2(0, 0);
    [SerializeField]
    private Vector2 startAncherMax = new Vector2(1, 1);
    /// <summary>
    /// The box one step past the last panel, updated by each re-layout and zero until the first
    /// one.
    /// </summary>
    private Vector2 endPanelAncherMin;
    private Vector2 endPanelAncherMax;
    private float endAnchorMaxX;
    [SerializeField]
    private Vector2 panelGapPos = new Vector2(0, 0);
    [SerializeField]
    private List<RectTransform> contentsList = new List<RectTransform>();


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    [ContextMenu("必要なオブジェクトを作成")]
    public void CreateNeededObject()
    {

    }

    /// <summary>
    /// 必要な数値を初期化設定
    /// </summary>
    public void Init(Vector2 min, Vector2 max, Vector2 gap)
    {
        this.startAncherMin = min;
        this.startAncherMax = max;
        this.panelGapPos = gap;
        this.ClearContents();
    }

    /// <summary>
    /// リストを初期化する
    /// </summary>
    public void ClearContents()
    {
        foreach (RectTransform rt in this.contentsList)
        {
            // Destroys the panel objects themselves, not only the references, so the list owns the
            // panels it holds.
            DestroyImmediate(rt.gameObject);
        }
        this.contentsList.Clear();
    }

    /// <summary>
    /// リストの途中に、特定のパレットを挿入する
    /// </summary>
    /// <param name="index"></param>
    /// <param name="contents"></param>
    public void InsertContents(int index, RectTransform contents)
    {
        this.InsertContents(index, contents, true);
    }
    /// <summary>
    /// リストの途中に、特定のパレットを挿入する
    /// </summary>
    /// <param name="index"></param>
    /// <param name="contents"></param>
    /// <param name="graduallyMoving">パレットが移動する際に、徐々に移動させるならtrue、瞬時に移動させるならfalse</param>
    public void InsertContents(int index, RectTransform contents, bool graduallyMoving)
    {
        // An index at or past the end appends; for example, index 7 in a list of 3 puts the panel
        // at position 3.
        if (this.contentsList.Count <= index)
        {
            this.contentsList.Add(contents);
        }
        else
        {
            this.contentsList.Insert(index, contents);
        }

        this.RefreshAllPanelPos(graduallyMoving);//パレットの位置を修正する
    }

    /// <summary>
    /// リストの最後尾にパレットを挿入する
    /// </summary>
    /// <param name="contents"></param>
    public void AddContents(RectTransform contents)
    {
        this.AddContents(contents, true);
    }
    /// <summary>
    /// リストの最後尾にパレットを挿入する
    /// </summary>
    /// <param name="contents"></param>
    /// <param name="graduallyMoving">パレットが移動する際に、徐々に移動させるならtrue、瞬時に移動させるならfalse</param>
    public void AddContents(RectTransform contents, bool graduallyMoving)
    {
        this.contentsList.Add(contents);
        this.RefreshAllPanelPos(graduallyMoving);
    }

    /// <summary>
    /// リストから特定のパレットを除去する
    /// </summary>
    /// <param name="contents"></param>
    public void RemoveContents(RectTransform contents)
    {
        if (this.contentsList.Contains(contents))
        {
            // A panel not in the list is ignored with no re-layout. The removed panel is neither
            // destroyed nor moved; only the remaining ones slide to close the gap.
            this.contentsList.Remove(contents);
            this.RefreshAllPanelPos(true);
        }
    }

    /// <summary>
    /// リストの終点から次のパネルを配置する座標を求める
    /// </summary>
    /// <returns></returns>
    public Vector2 GetEndPanelAncherMin()
    {
        return this.endPanelAncherMin;
    }

    /// <summary>
    /// リストの終点から次のパネルを配置する座標を求める
    /// </summary>
    /// <returns></returns>
    public Vector2 GetEndPanelAncherMax()
    {
        return this.endPanelAncherMax;
    }

    /// <summary>
    /// リスト内の全パネルの位置を再配置する
    /// </summary>
    private void RefreshAllPanelPos(bool graduallyMoving)
    {
        int panelCount = 0;
        foreach (RectTransform panel in this.contentsList)
        {
            // Reparenting puts each panel under panelSetPoint, so its anchors are measured against
            // that rect.
            panel.transform.parent = this.panelSetPoint.transform;
            if (graduallyMoving)//徐々に動かすか
            {
                // Example: with start min (0,0.9), max (1,1) and gap (0,-0.1), the panel at
                // position 2 goes to min (0,0.7), max (1,0.8).
                StartCoroutine(this.MovePanel(panel,
                    this.startAncherMin + (this.panelGapPos * panelCount), this.startAncherMax + (this.panelGapPos * panelCount)));
            }
            else//即時に動かすか
            {
                this.SetPanel(panel,
                    this.startAncherMin + (this.panelGapPos * panelCount), this.startAncherMax + (this.panelGapPos * panelCount));
            }
            panelCount++;
        }
        //一番最後に挿入されるパネルの位置を求める
        this.endPanelAncherMin = this.startAncherMin + (this.panelGapPos * this.contentsList.Count);
        // With three panels and the values above, the next box is min (0,0.6), max (1,0.7).
        this.endPanelAncherMax = this.startAncherMax + (this.panelGapPos * this.contentsList.Count);
    }

    private IEnumerator MovePanel(RectTransform panelTransform, Vector2 ancherMin, Vector2 ancherMax)
    {
        // The offset from the target to the panel's current anchors shrinks linearly to zero as
        // timer counts down from 0.5 s, so the slide starts from wherever the panel currently is.
        Vector2 gapAncherMin = panelTransform.anchorMin - ancherMin;
        Vector2 gapAncherMax = panelTransform.anchorMax - ancherMax;
        float timer = 0.5f;
        while (timer > 0)
        {
            panelTransform.anchorMin = ancherMin + (gapAncherMin * (timer / 0.5f));
            panelTransform.anchorMax = ancherMax + (gapAncherMax * (timer / 0.5f));
            panelTransform.anchoredPosition = Vector2.zero;
            panelTransform.sizeDelta = Vector2.zero;

            timer -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }
        // The last loop frame still leaves a small offset, so the exact target is set once the
        // timer runs out.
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
