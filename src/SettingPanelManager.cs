/*
 * Runs the settings dialog. Controls write straight into the global settings in MyStaticObject, so
 * changes take effect at once. Opening the panel snapshots the current values, Close restores that
 * snapshot, and Decide writes the live values to PlayerPrefs. Each frame it also rebuilds the
 * comparison dropdown when the global language changes, and the camera stays locked while the
 * panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelManager : MonoBehaviour
{
    [SerializeField]
    private GameObject activePanel;
    [SerializeField]
    private PanelAnimationManager panelAnimManager;
    [SerializeField]
    private Dropdown compTargetDropdown;
    [SerializeField]
    private Text zoomSensitivityValueText;

    // 環境の変更を行った時に更新できるように
    LanguageType currentType;

    // 環境設定の値保持→戻る or 適用時のため
    private float preZoomSensitivity;
    private LanguageType preLanguage;
    private ComparisonTargetType preCompTarget;

    void Awake()
    {
        MyStaticObject.StaticSettingPanelManager = this;
    }

    void Start()
    {
        this.panelAnimManager.SetOpenProperty(0.3f, new Vector2(0.9f, 0.9f), new Vector2(0.1f, 0.1f));
        this.panelAnimManager.SetCloseProperty(0.3f, new Vector2(0.5f, 0.5f), new Vector2(0.5f, 0.5f));
        this.panelAnimManager.SetPanel(activePanel);
        this.activePanel.SetActive(false);
    }

    void Update()
    {
        // 言語が変わったら
        if (this.currentType != MyStaticObject.CurrentLanguageType)
        {
            // currentType starts as the enum's first value, Japanese. With English already set,
            // the first frame rebuilds the dropdown; with Japanese set, no rebuild happens until
            // the language changes.
            MyStaticObject.InitCompTargetDropdown(this.compTargetDropdown);
            this.currentType = MyStaticObject.CurrentLanguageType;
        }
    }

    private void SaveTempPreSetting()
    {
        this.preLanguage = MyStaticObject.CurrentLanguageType;
        this.preCompTarget = MyStaticObject.CurrentCompTargetType;
        this.preZoomSensitivity = MyStaticObject.ZoomSensitivity;
    }

    private void ReturnPreSetting()
    {
        MyStaticObject.CurrentLanguageType = this.preLanguage;
        MyStaticObject.CurrentCompTargetType = this.preCompTarget;
        MyStaticObject.ZoomSensitivity = this.preZoomSensitivity;
    }

    public void SetIsActive(bool value)
    {
        if (value)
        {
            this.activePanel.SetActive(true);
            this.panelAnimManager.OpenWindow();

            this.SaveTempPreSetting();
            // The controls show the settings in effect.
            this.compTargetDropdown.value = (int)MyStaticObject.CurrentCompTargetType;
            // The slider works in powers of ten, so Log10 turns the stored value into a slider
            // position and the call converts it back while refreshing the label: 20 becomes 1.301
            // and then 20 again.
            this.ChangedValue4ZoomSensitivity(Mathf.Log10(MyStaticObject.ZoomSensitivity));

            // カメラの動きをロック
            MyStaticObject.StaticCameraManager.SetIsActive(false);
        }
        else
        {
            this.panelAnimManager.CloseWindow();

            // カメラの動きのロックを解除
            MyStaticObject.StaticCameraManager.SetIsActive(true);
        }
    }

    #region 変更に関するイベントメソッド
    // 比較対象
    public void ChangedValue4ComparisonTarget(int num)
    {
        // Applied at once; Close reverts it from the snapshot.
        MyStaticObject.SetCurrentCompTargetType(num);
    }
    #endregion

    public void OnClickCloseButton()
    {
        // Restores the snapshot before closing: zoom, language and comparison target. The controls
        // follow when the panel opens again.
        this.ReturnPreSetting();

        this.SetIsActive(false);
    }

    public void OnClickDecideButton()
    {
        // Saved under the keys that SystemManager.LoadSetting reads at the next start.
        PlayerPrefs.SetInt("LanguageType", (int)MyStaticObject.CurrentLanguageType);
        PlayerPrefs.SetInt("ComparisonTargetType", (int)MyStaticObject.CurrentCompTargetType);
        PlayerPrefs.SetFloat("ZoomSensitivity", MyStaticObject.ZoomSensitivity);

        this.SetIsActive(false);
    }

    /// <summary>
    /// value is an exponent: 2 gives 100, shown as "100"; 1.5 gives about 31.62, shown as "31.6"; 0
    /// gives 1, shown as "1.00". The result replaces ZoomSensitivity immediately.
    /// </summary>
    public void ChangedValue4ZoomSensitivity(float value)
    {
        float val = Mathf.Pow(10, value);    // 実際に使う値
        if (val >= 100.0f)
        {
            this.zoomSensitivityValueText.text = val.ToString("F0");
        }
        else if (val >= 10.0f)
        {
            this.zoomSensitivityValueText.text = val.ToString("F1");
        }
        else
        {
            this.zoomSensitivityValueText.text = val.ToString("F2");
        }

        MyStaticObject.ZoomSensitivity = val;
    }
}
