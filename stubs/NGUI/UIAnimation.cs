// Stand-in for the NGUI library's timing and animation pieces: RealTime, sprite animations and
// tweeners. A tweener that plays forward reports its end (onFinished) once its time has passed.
using System.Collections.Generic;
using UnityEngine;

public class RealTime : MonoBehaviour
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    [SerializeField] protected int mFPS = 30;
    [SerializeField] protected bool mLoop = true;
    [SerializeField] protected bool mSnap = true;

    protected UISprite mSprite;
    protected float mDelta;
    protected int mIndex;
    protected bool mActive = true;
    // Sprite names come from the atlas, which is blank art here, so the list stays empty.
    protected List<string> mSpriteNames = new List<string>();

    protected virtual void Start()
    {
        mSprite = GetComponent<UISprite>();
    }

    protected virtual void Update()
    {
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float elapsed;

    public void ResetToBeginning()
    {
        elapsed = 0f;
    }

    public void PlayForward()
    {
        enabled = true;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= delay + duration)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }
}
