/*
 * Swaps a Text component's string between its Japanese and English values, checking the global
 * language every frame and rewriting only when it differs from the last one applied.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextLanguageManager : MonoBehaviour
{
    [SerializeField]
    private string japaneseText;
    [SerializeField]
    private string englishText;

    private Text textUI;
    /// <summary>
    /// Starts as Japanese, the enum's first value, so when Japanese is current at startup the text
    /// keeps whatever the component already held.
    /// </summary>
    private LanguageType currentType;

    void Start()
    {
        this.textUI = this.GetComponent<Text>();
    }

    void Update()
    {
        if (this.currentType != MyStaticObject.CurrentLanguageType)
        {
            switch (MyStaticObject.CurrentLanguageType)
            {
                case LanguageType.Japanese:
                    this.textUI.text = this.japaneseText;
                    break;

                case LanguageType.English:
                    this.textUI.text = this.englishText;
                    break;

                default:
                    break;
            }

            this.currentType = MyStaticObject.CurrentLanguageType;
        }
    }
}
