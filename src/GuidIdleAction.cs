using UnityEngine;

public class GuidIdleAction : StateMachineBehaviour {
	//OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) 
	{
		// -1 means no guide action is pending.
		int action = animator.GetInteger("Action");
		if(action == -1)
		{
			return;
		}
		// The parameter is reset before handing off, so re-entering this state does not replay the
		// action.
		animator.SetInteger("Action", -1);
		GuideMgr.Instance.DelayBackToAction(action,animator);
	}


}
