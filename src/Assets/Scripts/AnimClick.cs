/*
 * Gives a UI element press feedback by shrinking it to scaleDown while a pointer is held and
 * setting it to scaleUp on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AnimClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public Vector3 scaleDown = new Vector3(0.8f, 0.8f, 1f);
	public Vector3 scaleUp = new Vector3(1f, 1f, 1f);

	public void OnPointerDown(PointerEventData ped)
	{
		transform.localScale = scaleDown;
	}

	public void OnPointerUp(PointerEventData ped)
	{
		// Sets scaleUp as given rather than restoring the scale the object had before the press.
		transform.localScale = scaleUp;
	}
}
