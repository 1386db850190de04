/*
 * Sets a named animator bool to true whenever the state it is attached to exits; an empty name
 * does nothing.
 */
using UnityEngine;

public class OnStateExitBeh : StateMachineBehaviour {

	public string boolParamOnExit;

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		if(!string.IsNullOrEmpty(boolParamOnExit))
		{
			animator.SetBool(boolParamOnExit, true);
			Debug.Log("done!");
		}
	}
}
