/*
 * Plays the default clip of the Animation component on each direct child. After the longest clip's
 * length it calls an optional callback and then destroys this object.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    
    public delegate void delegateAnimationDone();
    
    private delegateAnimationDone cbAnimationDone;
    /// <summary>
    /// Holds the longest clip length seen by play, and it is not reset between calls.
    /// </summary>
    private float maxLength;

    public void play()
    {
        play(null);
    }
    
    public void play(delegateAnimationDone cb)
    {
        cbAnimationDone = cb;
        foreach (Transform child in transform)
        {
            Animation anim = child.gameObject.GetComponent<Animation>();
            if (anim != null && anim.clip)
            {
                if (anim.clip.length > maxLength)
                    maxLength = anim.clip.length;
                
                anim.Play(anim.clip.name);
            }
        }
        // With clips of 1.5 and 2.0 seconds, animationDone runs after 2.0 seconds; with no clips,
        // it runs after 0 seconds.
        Invoke("animationDone", maxLength);
    }
    
    /// <summary>
    /// Finds the same maximum without playing anything, and returns 0 when no child has a clip.
    /// </summary>
    public float getDuration()
    {
        float length = 0;
        foreach (Transform child in transform)
        {
            Animation anim = child.gameObject.GetComponent<Animation>();
            if (anim != null && anim.clip)
            {
                if (anim.clip.length > length)
                    length = anim.clip.length;
            }
        }
        return length;
    }
    
    private void animationDone()
    {
        if (cbAnimationDone != null)
        {
            cbAnimationDone();
        }
        Destroy(this.gameObject);
    }
}
