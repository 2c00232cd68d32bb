/*
 * Shows startup dialogs one after another, skipping any already marked closed, and hides the whole
 * container 0.4 seconds after the last one is passed or Skip is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartDialogManager : MonoBehaviour
{
    [Serializable]
    public class DialogPanelInfo
    {
        public GameObject dialogPanel;
        public PanelAnimationManager panelAnimManager;
        /// <summary>
        /// Set by OK; NextDialog passes over dialogs with this flag.
        /// </summary>
        public bool isClose;
    }

    [SerializeField]
    private List<DialogPanelInfo> dialogPanelInfos = new List<DialogPanelInfo>();
    [SerializeField]
    private GameObject activePanel;

    private int dialogNum;

    void Start()
    {
        this.NextDialog(0);
    }

    void Update()
    {

    }

    /// <summary>
    /// Walks forward recursively past closed dialogs: with dialogs 0 and 1 closed, NextDialog(0)
    /// opens dialog 2. Running off the end starts the delayed hide instead.
    /// </summary>
    private void NextDialog(int num)
    {
        if(this.dialogPanelInfos.Count > num)
        {
            if(!this.dialogPanelInfos[num].isClose)
            {
                this.dialogPanelInfos[num].dialogPanel.SetActive(true);
                this.dialogPanelInfos[num].panelAnimManager.OpenWindow();
                this.dialogNum = num;
            }
            else
            {
                this.NextDialog(num + 1);
            }
        }
        else
        {
            this.StartCoroutine(this.WaitCloseDialog());
        }
    }

    private IEnumerator WaitCloseDialog()
    {
        yield return new WaitForSeconds(0.4f);
        this.activePanel.SetActive(false);
    }

    public void OnClickOKButton()
    {
        this.dialogPanelInfos[this.dialogNum].panelAnimManager.CloseWindow();
        this.dialogPanelInfos[this.dialogNum].isClose = true;

        this.NextDialog(this.dialogNum + 1);
    }

    /// <summary>
    /// Unlike OK, this leaves isClose unset and ends the whole sequence.
    /// </summary>
    public void OnClickSkipButton()
    {
        this.dialogPanelInfos[this.dialogNum].panelAnimManager.CloseWindow();

        this.StartCoroutine(this.WaitCloseDialog());
    }

}
