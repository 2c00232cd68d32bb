/*
 * Keeps a language dropdown and the shared language setting in step: Update moves the dropdown to
 * the shared value, and ChangedValue4LanguageDropdown maps a chosen index to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageTypeDropdown : MonoBehaviour
{
    [SerializeField]
    private Dropdown languageTypeDropdown;

    private LanguageType currentLanguageType;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Polled every frame, so a change made elsewhere, such as loading settings, moves the
        // dropdown; the enum's integer value is used as the dropdown index.
        if (this.currentLanguageType != MyStaticObject.CurrentLanguageType)
        {
            this.languageTypeDropdown.value = (int)MyStaticObject.CurrentLanguageType;
            this.currentLanguageType = MyStaticObject.CurrentLanguageType;
        }
    }

    public void ChangedValue4LanguageDropdown(int num)
    {
        switch (num)
        {
            case 0:
                MyStaticObject.CurrentLanguageType = LanguageType.Japanese;
                break;
            case 1:
                MyStaticObject.CurrentLanguageType = LanguageType.English;
                break;
        }
    }
}
