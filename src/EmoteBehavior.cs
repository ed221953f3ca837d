/*
 * When the emote state starts, the slime's happiness decides whether it loses or gains half a
 * percent of its max health.
 */
using UnityEngine;

public class EmoteBehavior : StateMachineBehaviour {

    BaseSlime slime;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (slime == null)
        {
            slime = animator.GetComponent<BaseSlime>();
        }

        float happyPercent = slime.slimeStats.GetHappinessPercent();

        if (happyPercent < 0.31f)
        {
            // For example, maxHealth 1000 gives 5; below 200 the cast truncates to 0.
            slime.TakeDamage((int)(slime.slimeStats.maxHealth * 0.005f));
        }
        else if (happyPercent > 0.69f)
        {
            slime.HealDamage((int)(slime.slimeStats.maxHealth * 0.005f));
        }
    }
}
