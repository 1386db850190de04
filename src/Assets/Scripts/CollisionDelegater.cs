/*
 * Forwards a child collider's collision-enter event to one delegate, passing along the object it
 * happened on.
 */
using UnityEngine;

public class CollisionDelegater : MonoBehaviour {
	
	/// <summary>
	/// Holds one handler; EnemyAI assigns it with "=", so a later assignment replaces the earlier
	/// one.
	/// </summary>
	public CollisionDelegate collisionDelegate;

	public delegate void CollisionDelegate(Collision col, GameObject go);

	void OnCollisionEnter(Collision col)
	{
		if(collisionDelegate!=null)
		{
			collisionDelegate(col, gameObject);
		}
	}
}
