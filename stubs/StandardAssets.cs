// Stand-in for Standard Assets' cross-platform input and car: virtual axes, and a car that drives by them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0;
		}
	}
}

namespace UnityStandardAssets.Vehicles.Car
{
	using UnityStandardAssets.CrossPlatformInput;

	// Vertical speeds up (or brakes, then reverses), Horizontal steers; with no input it coasts to a stop.
	public class CarController : MonoBehaviour
	{
		private const float MetresPerSecondToMph = 2.23693629f;
		private float acceleration = 6;
		private float drag = 2;
		private float topSpeed = 30;
		private float maxSteerAngle = 25;
		private float wheelBase = 2.5f;
		private float velocity;
		public float CurrentSpeed { get; private set; }

		/// <summary>
		/// Reads the axes itself and moves the transform directly; the Standard Assets car is
		/// driven through Move from a separate user-control script and moves through wheel
		/// colliders on a Rigidbody.
		/// </summary>
		void Update()
		{
			float accel = CrossPlatformInputManager.GetAxis("Vertical");
			float steer = CrossPlatformInputManager.GetAxis("Horizontal");
			float dt = Time.deltaTime;
			if (accel != 0)
				velocity += accel * acceleration * dt;
			else
				velocity -= Math.Min(Mathf.Abs(velocity), drag * dt) * Mathf.Sign(velocity);
			velocity = Mathf.Clamp(velocity, -topSpeed / 3, topSpeed);
			float turn = velocity * dt * (float)Math.Tan(steer * maxSteerAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg;
			transform.rotation = transform.rotation * Quaternion.Euler(0, turn, 0);
			Vector3 start = transform.position;
			transform.position = start + transform.forward * (velocity * dt);
			CurrentSpeed = Vector3.Distance(start, transform.position) / dt * MetresPerSecondToMph;
		}
	}
}
