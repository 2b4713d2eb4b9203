/*
 * After Play fetches the Animator on this object, Update checks layer 0 every frame. A state
 * tagged Over runs the callback and destroys the object. A state tagged Close calls the
 * AimatorClose hook, which subclasses may override.
 */
using UnityEngine;

public class AnimatorController : MonoBehaviour
{
    public delegate void delegateAnimatorDone();

    private delegateAnimatorDone cbAnimatorDone;

    private Animator animator;

    public virtual void Play(delegateAnimatorDone cb)
    {
        cbAnimatorDone = cb;

        animator = this.gameObject.GetComponent<Animator>();

    }
    void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Over"))
        {
            AimatorDone();
        }
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Close"))
        {
            AimatorClose();
        }
    }
    public virtual void AimatorClose()
    {
    }
    
    public virtual void AimatorDone()
    {
        if (cbAnimatorDone != null)
        {
            cbAnimatorDone();
        }
        Destroy(this.gameObject);
    }
}
