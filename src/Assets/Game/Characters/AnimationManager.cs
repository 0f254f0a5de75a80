using UnityEngine;

// Plays the clips of an object's Animation component.
public static class AnimationManager
{
    public static bool IsPlaying(Transform obj, string clip)
    {
        Animation anim = obj.animation;
        return anim && anim.IsPlaying(clip);
    }

    // queue: play after the current clip ends
    public static void PlayAnimation(Transform obj, string clip, bool queue = false)
    {
        Animation anim = obj.animation;
        if (!anim)
        {
            return;
        }
        if (queue)
        {
            anim.PlayQueued(clip);
        }
        else
        {
            anim.Play(clip);
        }
    }
}
