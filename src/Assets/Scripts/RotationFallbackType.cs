/// <summary>
/// Names three rotation fallback modes: rotation quaternion, orientation with acceleration, and
/// magnetic field.
/// </summary>
public enum RotationFallbackType
{
	RotationQuaternion,
	OrientationAndAcceleration,
	MagneticField
}
