/*
 * Plays NGUI sprite frames at mFPS, but stops after loopTime full passes unless the base animation
 * loops, and can remove itself after a delay.
 */
using UnityEngine;
using System;

/// <summary>
/// Extended version of the UISpriteAnimation
/// </summary>
public class UISpriteAnimationPlus : UISpriteAnimation {

	public float duration = -1f;
	public int loopTime = 1;

	/// <summary>
	/// Triggers the destroy function delay duration.
	/// </summary>
	/// <param name="duration">Duration.</param>
	public void DelayDestory(float duration)
	{
		// Invoke is called by name, so "destory" must keep that spelling; only this component is
		// destroyed, not its GameObject.
		Invoke("destory", duration);
	}

	protected override void Update ()
	{
		if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0)
		{
			// At most one second is added per frame, and the loop advances one frame per 1/mFPS.
			// Example: at mFPS 30 with mDelta 0.1, three frames are stepped.
			mDelta += Mathf.Min(1f, RealTime.deltaTime);
			float rate = 1f / mFPS;

			while (rate < mDelta)
			{
				mDelta = (rate > 0f) ? mDelta - rate : 0f;

				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					// loopTime counts down once per full pass; at 0 playback stops unless mLoop is
					// set. A starting value of 0 or less never reaches 0, so it keeps playing.
					loopTime--;

					if(loopTime == 0)
					{
						mActive = mLoop;
					}
				}

				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					if (mSnap) mSprite.MakePixelPerfect();
				}
			}
		}
	}

	public void destory()
	{
		Destroy(this);
	}
}
