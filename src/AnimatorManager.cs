/*
 * Forwards every Animator state exit from states using this behaviour into one static event.
 * Listeners therefore hear about finished states from all animators without holding a reference to
 * any of them.
 */
using UnityEngine;

public class AnimatorManager: StateMachineBehaviour
{
    public delegate void DoneAnimation(AnimatorStateInfo stateinfo);
    public static event DoneAnimation onDoneAnimation;
    
    public static void TriggerDoneAnimationEvent(AnimatorStateInfo stateinfo)
    {
        if (onDoneAnimation != null)
            onDoneAnimation(stateinfo);
    }

    public override void OnStateExit(Animator animator,AnimatorStateInfo stateInfo,int layerIndex)
    {
        base.OnStateExit(animator,stateInfo,layerIndex);
        TriggerDoneAnimationEvent(stateInfo);
    }
}
