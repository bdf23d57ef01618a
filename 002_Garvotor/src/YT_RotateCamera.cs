/*
 * Mouse-look that adds up unclamped yaw and pitch from mouse movement and applies them as rotation
 * each frame.
 */
using UnityEngine;

public class YT_RotateCamera : MonoBehaviour {
	float yaw = 0.0f;
	float pitch = 0.0f;
	public float speedH = 2.0f;
	public float speedV = 2.0f;

	void Update() {
		yaw += speedH * Input.GetAxis("Mouse X");
		pitch -= speedV * Input.GetAxis("Mouse Y");
		transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);
	}
}
