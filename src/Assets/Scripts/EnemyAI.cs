/*
 * Drives one enemy character: each frame it compares its distance to target with radiusDetect and
 * radiusAttack to pick a state, and runs that state's action. ChangeState fires animator triggers
 * only when a state is newly entered, and keeps a current collision state when detect or attack is
 * asked for. Collisions on child parts come in through CollisionDelegater and are reported to
 * MainController, which calls DoHighHit for a scoring hit. The enemy removes itself after 180
 * seconds, or 20 seconds after a high hit.
 */
using UnityEngine;

public class EnemyAI : MonoBehaviour {

	public enum State
	{
		none,
		appear,
		wonder,
		detectTarget,
		attack,
		lowPowerCollision,
		hightPowerCollision,
		disappear
	}

	public enum Wonder
	{
		idle,
		walk,
		turn
	}

	/// <summary>
	/// Set by DoHighHit; once true, Update and collision reporting stop for this enemy.
	/// </summary>
	private bool dead;

	public State state;

	public Wonder wonderState;

	/// <summary>
	/// Hashes are computed once per instance so animator calls avoid hashing the parameter names
	/// each frame.
	/// </summary>
	private int hashForceWalk = Animator.StringToHash("force Walk");
	private int hashForceRun = Animator.StringToHash("force Run");
	private int hashForceAttack = Animator.StringToHash("force Attack");
	private int hashForceIdle = Animator.StringToHash("force Idle");
	private int hashForceFall = Animator.StringToHash("force Fall");

	/// <summary>
	/// Read and reset in the lowPowerCollision branch of Update; an OnStateExitBeh on the animator
	/// can set such a bool to true when a state exits.
	/// </summary>
	private int hashBStandedUp = Animator.StringToHash("bStanded Up");

	private Animator anim;

	public float radiusDetect;
	public float radiusAttack;

	public Transform target;

	private float wonderActionTime;

	/// <summary>
	/// Shared by wandering turns and PointToTarget, which both overwrite it before use.
	/// </summary>
	private Quaternion targetTurnInWonder;
	
	void Awake () {
		anim = GetComponent<Animator>();

		state = State.wonder;

		// Routes collisions on every child that carries a CollisionDelegater to this enemy's
		// handler.
		CollisionDelegater[] cds = GetComponentsInChildren<CollisionDelegater>();

		for(int i=0;i<cds.Length;i++)
		{
			cds[i].collisionDelegate = OnChildCollisionEnter;
		}

		// Lifetime limit: SelfDestroy first tells MainController so its enemy list drops this
		// entry, then destroys the object.
		Invoke("SelfDestroy", 180);
	}

	void SelfDestroy()
	{
		MainController.inst.EnemySelfDestroyed(this);
		Destroy(gameObject);
	}

	void OnChildCollisionEnter(Collision col, GameObject go)
	{
		// The dead check keeps a high-hit enemy from being reported again while it lies in the
		// scene for its last 20 seconds.
		if(!dead)
			if(col.gameObject.tag == "Player")
			{
				MainController.inst.EnemyCollision(this);
			}
	}

	public void DoHighHit()
	{
		// Turns the animator off, so the enemy is left to physics, and marks it dead so that
		// Update does nothing more.
		anim.enabled = false;
		state = ChangeState(State.hightPowerCollision);
		Destroy(gameObject, 20);
		dead = true;
	}

	public void AnimOn()
	{
		anim.enabled = true;
		state = ChangeState(State.wonder);
	}

	public void DoLowHit()
	{
		state = ChangeState(State.lowPowerCollision);
	}

	void SetPhysics(bool value)
	{
		Rigidbody[] parts = GetComponentsInChildren<Rigidbody>();
		for(int i=0;i<parts.Length;i++)
		{
			parts[i].isKinematic = value;
		}
	}

	void Update () {

		if(!dead)
		{
			if(state!=State.hightPowerCollision && state!=State.lowPowerCollision)
			{
				// Needs target assigned before the first Update; MainController sets it right
				// after spawning.
				float dist = Vector3.Distance(transform.position, target.position);
				if(dist<=radiusDetect)
				{
					// Attack takes priority over detectTarget when both radii hold; for example
					// with radiusDetect 10 and radiusAttack 3, a distance of 2 gives attack, 6
					// gives detectTarget and 12 gives wonder.
					State newState = State.detectTarget;
					if(dist<=radiusAttack)
					{
						newState = ChangeState(State.attack);
					}
					state = ChangeState(newState);
				}
				else
				{
					state = ChangeState(State.wonder);
				}
			}

			switch(state)
			{
			case State.none: break;
			case State.appear: break;
			case State.wonder: WonderAction(); break;
			case State.detectTarget: TargetDetectedAction(); break;
			case State.attack: TargetAttackAction(); break;
			case State.lowPowerCollision: 
				// Stays in lowPowerCollision until the animator reports the bool, then clears it
				// so the next fall waits again.
				if(anim.GetBool(hashBStandedUp)){
					anim.SetBool(hashBStandedUp, false);
					state = ChangeState(State.wonder);
				}
				break;
			case State.hightPowerCollision: break;
			case State.disappear: break;
			}
		}
	}

	/// <summary>
	/// Returns the state the caller should store rather than setting it, which lets a collision
	/// state survive requests for detectTarget or attack.
	/// </summary>
	State ChangeState(State newState)
	{
		State realState = newState;
		
		switch(newState)
		{
		case State.none: break;
		case State.appear: break;
		// Entering wonder starts in idle with a zero timer, so the next WonderAction picks a new
		// random heading at once.
		case State.wonder: if(state!=State.wonder)
				{
					wonderState = Wonder.idle;
					wonderActionTime = 0;
				}
			break;
		case State.detectTarget: if(state!=State.detectTarget) { anim.SetTrigger(hashForceRun); }
			if(state == State.hightPowerCollision) realState = State.hightPowerCollision;
			if(state == State.lowPowerCollision) realState = State.lowPowerCollision;
			break;
		case State.attack: if(state!=State.attack) { anim.SetTrigger(hashForceAttack); }
			if(state == State.hightPowerCollision) realState = State.hightPowerCollision;
			if(state == State.lowPowerCollision) realState = State.lowPowerCollision;
			break;
		case State.lowPowerCollision: if(state!=State.lowPowerCollision) { anim.SetTrigger(hashForceFall); }
			break;
		case State.hightPowerCollision: break;
		case State.disappear: break;
		}

		return realState;
	}

	/// <summary>
	/// Vector3.Angle gives 0 to 180 degrees, and the sign of the cross product's y makes it a yaw;
	/// forward to right gives cross (0,1,0) and so +90, forward to left gives -90. Mathf.Sign
	/// returns 1 for zero, so a direction straight behind gives +180.
	/// </summary>
	float SignedAngle(Vector3 a, Vector3 b){
		float angle = Vector3.Angle(a,b);
		float sign = Mathf.Sign(Vector3.Cross( a,b).y);
		return angle * sign;
	}
	
	void PointToTarget ()
	{
		Vector3 dir = target.position - transform.position;
		dir.Normalize();
		
		float targetDir = SignedAngle(Vector3.forward, dir);
		
		// Only yaw is kept, so the enemy turns toward the target without pitching up or down.
		targetTurnInWonder = Quaternion.Euler(0, targetDir, 0);
		
		// Eases a share of deltaTime times 2 of the remaining turn each frame, so it slows as it
		// nears the target heading.
		transform.rotation = Quaternion.Slerp(transform.rotation, targetTurnInWonder, Time.deltaTime * 2f);
	}

	void TargetDetectedAction()
	{
		PointToTarget ();
	}

	void TargetAttackAction()
	{
		PointToTarget ();
	}

	void WonderAction()
	{
		// One timer counts down for whichever sub-state is active, floored at zero.
		wonderActionTime -= Time.deltaTime;
		if(wonderActionTime<0) wonderActionTime=0;

		switch(wonderState)
		{
		case Wonder.idle:
			if(wonderActionTime<=0)
			{
				// Picks a fresh random heading between 0 and 360 degrees and turns toward it
				// before walking.
				targetTurnInWonder = Quaternion.Euler(0, Random.Range(0f, 360f), 0);
				wonderState = Wonder.turn;
			}
			break;
			
		case Wonder.walk:
			if(wonderActionTime<=0)
			{
				wonderActionTime = Random.Range(1f, 5f); 
				wonderState = Wonder.idle;
				anim.SetTrigger(hashForceIdle);
			}
			break;

		case Wonder.turn:

			transform.rotation = Quaternion.Slerp(transform.rotation, targetTurnInWonder, Time.deltaTime);

			// The turn ends within 5 degrees, since a slerp by a fraction each frame closes in
			// more and more slowly.
			if(Quaternion.Angle(transform.rotation, targetTurnInWonder)<=5)
			{
				// Walks for 2 to 9 seconds, then idles for 1 to 5 before turning again.
				wonderActionTime = Random.Range(2f, 9f);
				wonderState = Wonder.walk;
				anim.SetTrigger(hashForceWalk);
			}
			break;
		}
	}
}
