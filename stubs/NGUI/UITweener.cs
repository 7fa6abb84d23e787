// Stand-in for the NGUI interface kit: UITweener, a timed animation run in Update by
// Time.deltaTime. It moves its factor from 0 to 1 (or back, when reversed) over duration seconds,
// applies it through OnUpdate, and at the end disables itself and runs onFinished. It is not
// abstract here, so a scene object asked for a plain UITweener gets one that only keeps time.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;

	public void Play()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	void Update()
	{
		if (duration > 0f)
		{
			mFactor += mDirection * Time.deltaTime / duration;
		}
		else
		{
			mFactor = mDirection > 0f ? 1f : 0f;
		}

		bool finished = (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f);
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		if (finished)
		{
			enabled = false;
			// A copy, since a callback may clear or refill the list.
			foreach (EventDelegate d in new List<EventDelegate>(onFinished))
			{
				d.Execute();
			}
		}
	}

	// Applies the tween at factor 0..1; a plain tweener applies nothing.
	protected virtual void OnUpdate(float factor)
	{
	}
}
