using UnityEngine;

namespace MyScript.Camera
{
    // マウスのX軸とY軸に従ってオブジェクトを回転させる
    [AddComponentMenu("Camera-Control/Mouse Look")]
    public class MouseLook : MonoBehaviour
    {
        // マウスの動きを検知する軸
        public enum RotationAxes
        {
            MouseXAndY = 0,
            MouseX = 1,
            MouseY = 2
        }
        public RotationAxes axes = RotationAxes.MouseXAndY;

        // マウスの移動量×spped で回転する
        public float sensitivityX = 15F;
        public float sensitivityY = 15F;

        // 設定できる角度の範囲 X軸：回転範囲無制限　Y軸：上下60度まで
        public float minimumX = -360F;
        public float maximumX = 360F;
        public float minimumY = -60F;
        public float maximumY = 60F;

        // 角度　Ｘ軸：横方向の回転　Ｙ軸：縦方向の回転
        float rotationY = 0F;
        float rotationX = 0F;

		// Update is called once per frame
		void Update ()
		{
            if (axes == RotationAxes.MouseXAndY)
            {
                rotationX += Input.GetAxis("Mouse X") * sensitivityX;
                // Yaw is kept within ±360 degrees.
                rotationX = Mathf.Clamp(rotationX, minimumX, maximumX);

                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                // Pitch is negated so moving the mouse up tilts the view up.
                transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
            }
            else if (axes == RotationAxes.MouseX)
            {
                // This mode rotates by the frame's delta and does not update rotationX.
                this.transform.Rotate(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
            }
            else
            {
                rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                // Keeps the current yaw.
                transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
            }
		}

		/// <summary>
		/// A Rigidbody is kept from rotating, so only this script turns the object.
		/// </summary>
		void Start ()
		{
            // Make the rigid body not change rotation
            if (GetComponent<Rigidbody>())
                GetComponent<Rigidbody>().freezeRotation = true;

            // Starts from the current rotation so the first frame does not snap the view. The pitch
            // is taken within ±180, so a slight upward tilt (an euler X near 360) stays small.
            rotationX = transform.localEulerAngles.y;
            rotationY = -Mathf.DeltaAngle(0f, transform.localEulerAngles.x);
        }
        public void InitAngleY()
        {
            // Resets the horizontal angle only; the vertical one is kept.
            rotationX = 0f;
        }
    }
}
