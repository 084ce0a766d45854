/*
 * Starts or stops the target particle system when the action fires, if a target is set.
 */
using UnityEngine;


public class ActionActivateParticle : ActionBase 
{
	public ParticleSystem target;
	public bool activate = true;
	
	protected override void DoActionInternal()
	{
		if(target)		
		{
			if(activate)
				target.Play();
			else
				target.Stop();
		}
	}	
}
