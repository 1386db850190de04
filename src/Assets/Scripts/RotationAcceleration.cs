/*
 * Tilts this transform from the accelerometer: x and negated z are smoothed toward the reading
 * over tm seconds, with optional random jitter on x, and mapped to roll and pitch of up to 90
 * degrees. Yaw builds up each frame from the raw x value, and the raw reading is shown in txtAcc.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotationAcceleration : MonoBehaviour 
{
	public Text txtAcc;

	[Range(-1,1)]
	public float xr;
	public float hRotation;
	public float vRotation;

	public bool tremor;

	private Vector2 velocity;
	private Vector2 cur;

	private float cameraMovementSpeed = 0.4f;

	public float tm = 0.5f;

	void Start ()
	{
		// Seeds the smoothed value with the first reading, so tilt does not ease in from zero.
		cur = new Vector2(Input.acceleration.x, -Input.acceleration.z);
	}

	void Update () 
	{
		txtAcc.text = Input.acceleration.ToString ();

		hRotation -= Input.acceleration.z * cameraMovementSpeed;

		xr = Input.acceleration.x;
		
		float dr = xr;

		if(tremor)
		{
			dr += Random.Range(-0.07f, 0.07f);
		}

		cur = Vector2.SmoothDamp (cur, new Vector2(dr, -Input.acceleration.z), ref velocity, tm);

		// Adds per frame, not per second: x of 0.5 adds 0.2 degrees each frame, so turning speed
		// follows the frame rate.
		vRotation += xr * cameraMovementSpeed;
		// Lerp clamps its factor to 0..1, so a smoothed 0.5 gives 45 degrees and any value past 1
		// gives 90, signed to match.
		transform.rotation = Quaternion.Euler(Mathf.Lerp(0, 90, Mathf.Abs(cur.y)) * Mathf.Sign(cur.y), vRotation, Mathf.Lerp(0, 90, Mathf.Abs(cur.x)) * Mathf.Sign(cur.x) * -1);
	}
}
