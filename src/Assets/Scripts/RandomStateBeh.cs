/*
 * Sets an integer parameter to a random value from 0 to variants minus 1 when the sub-state
 * machine is entered.
 */
using UnityEngine;

public class RandomStateBeh : StateMachineBehaviour {

	public string param;
	public int variants;

	override public void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
	{
		// The integer Random.Range excludes its upper bound, so variants 3 gives 0, 1 or 2, and
		// variants 0 gives 0.
		animator.SetInteger(param, Random.Range(0, variants));
	}
}
