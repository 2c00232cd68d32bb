/*
 * Registers itself in MyStaticObject on Awake. MouseLook is enabled only while the manager is
 * active and the left mouse button is held. Each active frame turns the scroll wheel into a camera
 * distance and rescales every orbit to match it.
 */
using UnityEngine;

/// <summary>
/// カメラを管理するクラス
/// </summary>
public class CameraManager : MonoBehaviour {

    [SerializeField]
    private MyScript.Camera.MouseLook mouseLook;

    [SerializeField]
    private Camera cam;
    private float zoomRate = 0.5f;
    private bool isActive = true;

    void Awake ()
    {
        MyStaticObject.StaticCameraManager = this;
    }

    // Use this for initialization
    void Start () {
        mouseLook.enabled = true;
        mouseLook.InitAngleY();
    }
	
	// Update is called once per frame
	void Update () {

        mouseLook.enabled = isActive && Input.GetMouseButton(0);

        if (isActive)
        {
            // ズーム
            float scroll = Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 3f * MyStaticObject.ZoomSensitivity;
            zoomRate = Mathf.Clamp(zoomRate - scroll, -1f, 3f);

            // Distance is ten to the power zoomRate, so the clamp of -1 to 3 keeps it between 0.1
            // and 1000. At 0.5 the camera sits at z ≈ -3.16 and orbits get size ≈ 0.63, which is
            // one fifth of the distance.
            float newZ = -1 * Mathf.Pow(10, zoomRate);

            Vector3 newPos = new Vector3(0f, 0f, newZ);
            cam.transform.localPosition = newPos;
            float starSize = newPos.z / -5f;
            ChangeAllOrbitSize(starSize);
        }
    }

    public void SetIsActive(bool value)
    {
        isActive = value;
    }

    /*
     * 観測できる星系のすべての軌道の大きさを変える
     */
    private void ChangeAllOrbitSize(float size)
    {
        MyStaticObject.StaticPlanetarySystemOrbitList.ChangeAllOrbitSizeOfStars(size);
    }
}
