/*
 * Background music on the "Music" object: PlayMusic picks a random looping track and fades it in
 * to 0.7 over 2.5 s, StopMusic fades out over 1.5 s and then stops. Starting a fade stops the
 * previous one, so only one changes the volume at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))] 
public class MusicManager : MonoBehaviour {
	
	private static MusicManager instance;

	public List<AudioClip> tracks;

	private Coroutine fadeRoutine;

	public static MusicManager Instance
	{ 
		get
		{
			if( instance == null )
			{
				GameObject obj = GameObject.Find("Music");
				DontDestroyOnLoad( obj );
				instance = obj.GetComponent<MusicManager>();
			}
			return instance;
		}
	}

	public void PlayMusic() {
		AudioSource source = Instance.GetComponent<AudioSource>();
		if (tracks.Count > 0)
		{
			// The upper bound is exclusive, so every track can be picked.
			int index = Random.Range(0, tracks.Count);
			AudioClip clip = tracks[index];
			source.clip = clip;
			source.loop = true;
			source.volume = 0.0f;
			if (fadeRoutine != null)
				StopCoroutine(fadeRoutine);
			fadeRoutine = StartCoroutine(FadeSound(0.7f, 2.5f));
		}
	}

	public void StopMusic() {
		if (fadeRoutine != null)
			StopCoroutine(fadeRoutine);
		fadeRoutine = StartCoroutine(FadeSound(0.0f, 1.5f));
	}

	public bool IsMusicPlaying() {
		AudioSource source = Instance.GetComponent<AudioSource>();
		return source.isPlaying;
	}

	private IEnumerator FadeSound(float targetVolume, float seconds) {
		AudioSource audioSource = Instance.GetComponent<AudioSource> ();
		if (audioSource) {
			float vol = audioSource.volume;
			float startTime = Time.time;
			float endTime = Time.time + seconds;
			if(targetVolume != 0.0f)
				audioSource.Play();
			while (true) {
				// Lerp clamps its factor at 1, so the volume ends exactly on the target and the
				// loop breaks.
				audioSource.volume = Mathf.Lerp (vol, targetVolume, (Time.time - startTime) / (endTime - startTime));
				if (audioSource.volume == targetVolume)
					break;
				yield return new WaitForSeconds (0);
			}
			if(targetVolume == 0.0f)
				audioSource.Stop();
		}
	}
}
