using UnityEngine;

/// <summary>
/// Calls DamagedBehavior on the slime each time the hurt state is entered.
/// </summary>
public class DamagedBehavior : StateMachineBehaviour {

    public BaseSlime slime;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        slime = animator.GetComponent<BaseSlime>();
        slime.DamagedBehavior();
    }
}
