/*
 * Moves this object along a three-point iTween path: from its local position, through a randomly
 * bent midpoint, to desPos. It then fades the object out over 0.4 seconds and destroys it from the
 * fade's oncomplete.
 */
using UnityEngine;

public class BezierMoveAnimation : MonoBehaviour {

    public void Play(Vector3 desPos, float duration, float delay, float deviation)
    {
        // current position
        Vector3 curPos = transform.localPosition;
        
        // middle position
        float deviationX = Random.Range(deviation - 20, deviation);
        // For a deviation of 80, the midpoint lies 60 to 80 units to one side of the start in x
        // and 60 to 80 units below it in y.
        float deviationY = curPos.y + Random.Range(-deviation, -deviation + 20);
        // Half the time the bend goes to the other side of the start point.
        if(Random.value > 0.5f)
            deviationX = -deviationX;
        // The midpoint takes its z from the destination, so only the start can differ in depth.
        Vector3 midPos = new Vector3(curPos.x + deviationX, deviationY, desPos.z);
        
        // bezier move
        Vector3[] path = new Vector3[] {curPos, midPos, desPos};
        
        Debug.Log("current:" + curPos);
		Debug.Log("mid:" + midPos);
		Debug.Log("desPos:" + desPos);

        // easeInCubic starts slowly and speeds up, so the object reaches desPos at its fastest.
        iTween.MoveTo(this.gameObject, iTween.Hash("path", path, "islocal", true,
                                                   "delay", delay,
                                                   "time", duration,
                                                   "easetype", iTween.EaseType.easeInCubic));
        
        // 移动结束上面就消失
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0,
                                                   "time", 0.4f,
                                                   "delay", duration,
                                                   "oncompletetarget", this.gameObject,
                                                   "oncomplete", "animationaDone")); 
    }        

    /// <summary>
    /// This name must match the oncomplete string given to FadeTo.
    /// </summary>
    public void animationaDone()
    {
        Destroy(this.gameObject);
    }
}
