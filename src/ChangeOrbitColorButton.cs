using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One swatch in the orbit-colour picker. It carries the ColorSet that will be applied if this
/// swatch is chosen.
/// </summary>
public class ChangeOrbitColorButton : MonoBehaviour
{
    public Image buttonImage;
    public MyColorVariation.ColorSet colorSet;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only marks this swatch as the pending choice. Nothing changes on the orbit until the decide
    /// button is pressed.
    /// </summary>
    public void OnClickColorButton()
    {
        MyStaticObject.StaticChangeOCPManager.SetChangeOrbitColorButton(this);
    }
}
