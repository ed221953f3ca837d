using UnityEngine;

/// <summary>
/// Calls EatBehavior on the slime each time the eating state is entered.
/// </summary>
public class EatBehavior : StateMachineBehaviour {

    public BaseSlime slime;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        slime = animator.GetComponent<BaseSlime>();
        slime.EatBehavior();
    }
}
