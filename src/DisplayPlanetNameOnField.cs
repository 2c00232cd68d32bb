using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 惑星の名前を3D空間内のUI上に表示するクラス
/// </summary>
public class DisplayPlanetNameOnField : MonoBehaviour {

	[SerializeField]
	private Transform planetNameRoot;
	[SerializeField]
	private Text planetNameText;

	// カメラの情報
	private Transform mainCameraT;

	void Start ()
	{
		// Needs a camera tagged MainCamera at start; its transform is cached once.
		mainCameraT = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns the label toward the camera every frame so the name stays readable.
		planetNameRoot.LookAt(mainCameraT);
	}

	/*
	 * 惑星の名前をセット
	 */
	public void SetPlanetName(string name) {
		planetNameText.text = name;
	}

	/*
	 * テキストの色をセット
	 */
	public void SetTextColor(Color color) {
		planetNameText.color = color;
	}
}
