/*
 * Fades an AudioSource to silence over fadeTime, then stops it and marks the action finished. The
 * finish check only reads the flag that the fade coroutine sets.
 */
using UnityEngine;
using System.Collections;

public class ActionStopSound : ActionBase
{
	public AudioSource audioSource;
	public float fadeTime = 0.5f;

	private bool isFinished;

	protected override void DoActionInternal()
	{
		isFinished = false;
		if(!audioSource)
		{
			audioSource = GetComponent<AudioSource>();
		}
		StartCoroutine("FadeOutSound", fadeTime);
	}

	protected override float GetPlayTimeInternal()
	{
		return fadeTime;
	}

	protected override bool IsFinishedInternal()
	{
		return isFinished;
	}

	IEnumerator FadeOutSound(float seconds)
	{
		if(audioSource)
		{
			float vol = audioSource.volume;
			float startTime = Time.time;
			float endTime = Time.time+seconds;
			while(true)
			{
				// This is the fraction of fade time elapsed. For example, 0.25 s into a 0.5 s fade
				// gives 0.5 and half the start volume. Lerp clamps the fraction at 1, which makes
				// the volume 0 and ends the loop.
				audioSource.volume = Mathf.Lerp( vol, 0, (Time.time-startTime)/(endTime-startTime) );
				if(audioSource.volume == 0)
				{
					break;
				}
				yield return new WaitForSeconds(0);
			}
			audioSource.Stop();
			isFinished = true;
		}
	}
}
