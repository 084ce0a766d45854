/*
 * Drifts a balloon upward at a random speed until it is clicked. The first click plays the pop
 * animation, spawns the optional particle and sound, and destroys the object a second later.
 */
using UnityEngine;

public class Baloon : MonoBehaviour
{
	public AudioClip destroySound;
	public GameObject destroyParticle;
	public string animPlay;
	
	private float speed;
	private bool clicked;

	// Use this for initialization
	void Start ()
	{
		speed = Random.Range(0.3f, 0.5f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(clicked)
		{
			return;
		}
		Vector3 pos = transform.position;
		pos.y += speed*Time.deltaTime;
		transform.position = pos;
	}

	void OnInputClick()
	{
		if(clicked)
		{
			return;
		}

		GetComponent<Animator>().Play(animPlay, -1, 0.0f);
		Destroy(gameObject, 1.0f);

		if(destroyParticle)
		{
			Instantiate(destroyParticle, transform.position, Quaternion.identity);
		}

		if(destroySound)
		{
			Game.Instance.Play2dSound(destroySound);
		}
		// Set last, so that movement and any later clicks are ignored while the pop plays.
		clicked = true;
	}
}
