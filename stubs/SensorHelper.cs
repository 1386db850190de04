// Stand-in for the gyroscope helper: the device's orientation, which the host sets.
using UnityEngine;

public static class SensorHelper
{
	private static bool active;

	public static Quaternion deviceRotation = Quaternion.identity;

	public static Quaternion rotation
	{
		get { return active ? deviceRotation : Quaternion.identity; }
	}

	public static void ActivateRotation()
	{
		active = true;
	}

	internal static void Reset()
	{
		active = false;
		deviceRotation = Quaternion.identity;
	}
}
