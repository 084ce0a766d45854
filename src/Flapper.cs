/*
 * Spawns copies of a hidden particle template with a one-second cooldown between shots. It fires
 * once on its own a second after start and again on each click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flapper : MonoBehaviour
{
	public GameObject particleObject;
	public AudioClip fireSound;

	private float cooldown;

	void Start()
	{
		StartCoroutine("WaitAndFire");
		// The template stays inactive. Each Fire clones it and activates only the clone, placed at
		// the template's position and rotation.
		particleObject.SetActive(false);
	}

	void Update()
	{
		cooldown -= Time.deltaTime;
	}

	void OnInputClick()
	{
		Fire();
	}
	
	IEnumerator WaitAndFire()
	{
		BaseState state = Game.Instance.GetState();
		yield return StartCoroutine(state.StateWaitForSeconds(1f));
		Fire();
	}

	void Fire()
	{
		if(cooldown > 0)
		{
			return;
		}
		cooldown = 1.0f;
		GameObject obj = Instantiate(particleObject);
		obj.SetActive(true);
		obj.transform.position = particleObject.transform.position;
		obj.transform.rotation = particleObject.transform.rotation;
		if(fireSound)
		{
			Game.Instance.Play2dSound(fireSound);
		}
	}
}
