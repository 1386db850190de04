/*
 * Makes this transform follow the rotation reported by SensorHelper.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour {

	private Vector3 tmp;
	private Vector3 curRot;

	public Vector3 rot;
	public float speed;

	void Start ()
	{
		SensorHelper.ActivateRotation ();
		// Snaps to the sensor rotation first, so easing starts from the device's current pose.
		transform.rotation = SensorHelper.rotation;
	}

	void Update ()
	{
		// Each frame covers a share of speed times deltaTime of the gap; speed 0 leaves only the
		// initial snap.
		transform.rotation = Quaternion.Slerp (transform.rotation, SensorHelper.rotation, Time.deltaTime * speed);
	}
}
