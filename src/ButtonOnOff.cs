/*
 * Shows the onImage or offImage sprite on the attached Image according to isOn. PushButton flips
 * isOn, and Update reapplies the sprite every frame, so any change to isOn shows on the next
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ButtonOnOff : MonoBehaviour {

    [SerializeField]
    private Sprite onImage;

    [SerializeField]
    private Sprite offImage;

    private Image buttonImage;

    [HideInInspector]
    public bool isOn = true;

    // Use this for initialization
    void Start () {
        buttonImage = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
        changeImage();
	}

    private void changeImage()
    {
        if (isOn)
            buttonImage.sprite = onImage;
        else
            buttonImage.sprite = offImage;
    }

    public void PushButton()
    {
        // 切り替え
        isOn = !isOn;
    }
}
