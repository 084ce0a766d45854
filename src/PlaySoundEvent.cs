using UnityEngine;

public class PlaySoundEvent : MonoBehaviour 
{
	[SerializeField]
	private AudioClip audioToPlay;

	private AudioSource audioSource;

	// Use this for initialization
	private	void Start ()
	{
		this.audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void PlaySound()
	{
		// Without an AudioSource on this object, PlaySound silently does nothing.
		if(this.audioSource == null)
			return;

		this.audioSource.clip = audioToPlay;
		this.audioSource.Play();
	}
}
