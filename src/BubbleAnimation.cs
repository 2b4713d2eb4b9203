/*
 * Floats this object up by offset in local space while fading it to transparent. It then removes
 * the object through ObjectPoolManager or Destroy, depending on the flag given to Play.
 */
using UnityEngine;

public class BubbleAnimation : MonoBehaviour {

    private bool _isObjectPool;

    public void Play(float offset, float duration, float delay, bool isObjectPool = false)
    {
        // up position
        Vector3 desPos = new Vector3(transform.localPosition.x, transform.localPosition.y + offset, transform.localPosition.z);
        
        // The flag is stored so that animationaDone, reached later through iTween's oncomplete,
        // can choose how to remove the object.
        _isObjectPool = isObjectPool;
        
        iTween.MoveTo(this.gameObject, iTween.Hash("position", desPos, 
		                                           "islocal", true,
		                                           "delay", delay,
		                                           "time", duration));
        
        // 移动结束上面就消失
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0,
		                                           "time", duration + 0.2f,
		                                           "delay", delay,
		                                           "oncompletetarget", this.gameObject,
		                                           "oncomplete", "animationaDone")); 
    }
    
    public void animationaDone()
    {
        if (_isObjectPool)
        {
            // The pooled path passes a delay of 1.0 to ObjectPoolManager, whereas the other path
            // destroys the object at once.
            ObjectPoolManager.DestroyPooled(this.gameObject, 1.0f);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
