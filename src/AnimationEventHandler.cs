/*
 * Adds an animation event at fTime to the clip named animClipName in the attached Animator's
 * controller, then rebinds the animator. The event calls OnEvent, which invokes the UnityEvent set
 * in the inspector.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Animator))]
public class AnimationEventHandler : MonoBehaviour
{
    public float fTime;
    public string animClipName;
    public UnityEvent events;

    private void Awake()
    {
        Animator animator = GetComponent<Animator>();
        // FirstOrDefault yields null when no clip in the controller has that name.
        AnimationClip clip = animator.runtimeAnimatorController.animationClips.FirstOrDefault(a => a.name == animClipName);
        AnimationEvent animEvent = new AnimationEvent();
        animEvent.functionName = "OnEvent";
        animEvent.time = fTime;
        // The clip is shared by every animator of its controller, so the event is added once.
        if (!clip.events.Any(e => e.functionName == animEvent.functionName && e.time == animEvent.time))
            clip.AddEvent(animEvent);

        animator.Rebind();
    }

    public void OnEvent()
    {
        events?.Invoke();
    }
}
