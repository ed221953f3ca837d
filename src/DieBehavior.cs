using UnityEngine;

/// <summary>
/// Calls DiedBehavior on the slime each time the death state is entered.
/// </summary>
public class DieBehavior : StateMachineBehaviour {

    public BaseSlime slime;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        slime = animator.GetComponent<BaseSlime>();
        slime.DiedBehavior();
    }
}
