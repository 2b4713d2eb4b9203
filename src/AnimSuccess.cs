/*
 * Runs a celebration sequence driven by timed Invoke calls. Play stores a callback and waits 0.5
 * seconds. Then startAnim builds the JumpingGirlNew armature under nodeGirl, starts the particles
 * after sparkDelay, fires the callback at disappearTime and destroys the object half a second
 * after that. With the default values, counted from Play, sparks start at 2.7 s, the callback runs
 * at 3.8 s and destruction follows at 4.3 s. OnDestroy disposes the armature.
 */
using UnityEngine;
using DragonBones;

public class AnimSuccess : MonoBehaviour
{
    public delegate void delegateAnimatorDone();
    private delegateAnimatorDone cbAnimatorDone;

    public float disappearTime = 3.3f; // 动画的消失时间点
    public float sparkDelay = 2.2f;   // 庆祝烟雾的出现时间滞后
    public GameObject nodeGirl;
    public ParticleSystem[] particles;

    private UnityArmatureComponent _armature;
    
    public void Play(delegateAnimatorDone cb)
    {
        cbAnimatorDone = cb;
        
        // Invoke finds the method by its name string, so renaming startAnim or the other invoked
        // methods stops them from running, with no compile error.
        Invoke("startAnim", 0.5f);
    }
    void startAnim()
    {
        createGirl();
        Invoke("activeParticles", sparkDelay);
        Invoke("AimatorDone", disappearTime);
        // This runs half a second after the callback, so the callback always fires while the
        // object still exists.
        Invoke("destory", disappearTime + 0.5f);
    }

    void activeParticles()
    {
        foreach (ParticleSystem p in particles)
        {
            p.Play();
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    
    //以下是庆祝动画
    void createGirl()
    {
        
        int scale = 100;
        
        
        _armature = UnityFactory.factory.BuildArmatureComponent("JumpingGirlNew");
        
        if (_armature == null)
        {
            Debug.LogWarning("Can NOT Find DragonBone JumpingGirl ");
            return;
        }
        
        GameObject dragonObj = _armature.gameObject;
        dragonObj.transform.parent = nodeGirl.transform;
        // Only this armature is pushed to -100 on local z; the hammer effect uses zero.
        dragonObj.transform.localPosition = new Vector3(0, 0, -100);
        dragonObj.transform.localEulerAngles = Vector3.zero;
        
        Vector3 sourceScale = dragonObj.transform.localScale;
        dragonObj.transform.localScale = new Vector3(scale, scale, sourceScale.z);
        _armature.sortingLayerName = TALVOZODefine.TopLayer;
        
        _armature.animation.Play("movie", 1);
    }
    
    /// <summary>
    /// This only stops the particles; the armature and the pending Invoke calls carry on.
    /// </summary>
    public void AimatorClose()
    {
        hideParticles();
    }

    void hideParticles()
    {
        foreach (ParticleSystem p in particles)
        {
            p.Stop();
        }
    }
    
    public void AimatorDone()
    {
        if (cbAnimatorDone != null)
        {
            cbAnimatorDone();
        }
    }
    void destory()
    {
        GameObject.Destroy(this.gameObject);
    }
    
    void OnDestroy()
    {
        if (_armature != null)
        {
            _armature.Dispose(true);
        }
    }
}
