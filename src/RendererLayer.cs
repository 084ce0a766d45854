/*
 * Keeps a list of renderers under this object and sets their sorting layer and order. Either only
 * the first mesh renderer is kept, or, when there are no mesh renderers, every particle system's
 * renderer. The list is rebuilt on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class RendererLayer : MonoBehaviour 
{
	[HideInInspector]
	public List<Renderer> 			renderers = new List<Renderer>();
	private string					curLayer = string.Empty;

	/// <summary>
	/// The list is gathered afresh on every call; OnEnable calls this.
	/// </summary>
	public string GatherRenderers()
	{
		renderers.Clear();
		MeshRenderer[] meshs = gameObject.GetComponentsInChildren<MeshRenderer>(true);
		ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);

		if( meshs.Length > 0 )
		{
			renderers.Add( meshs[0] );
			curLayer = meshs[0].sortingLayerName;
		}
		else if( particles.Length > 0 )
		{
			for( int i = 0; i < particles.Length; i++ )
			{
				renderers.Add( particles[i].GetComponent<Renderer>() );
			}
			// The layer is read from the first particle renderer; with neither meshes nor
			// particles, the previous layer is returned.
			curLayer = particles[0].GetComponent<Renderer>().sortingLayerName;
		}
		return	curLayer;
	}
	
	public void UpdateLayer( bool applyToChild, string layer, int order )
	{
		if( applyToChild == true )
		{
			for( int i = 0; i < renderers.Count; i++ )
			{
				renderers[i].sortingLayerName = layer;
				renderers[i].sortingOrder = order;
			}
		}
		else
		{
			// Without applyToChild only the first renderer changes.
			renderers[0].sortingLayerName = layer;
			renderers[0].sortingOrder = order;
		}
	}

	public void UpdateLayerOrder( int order )
	{
		renderers[0].sortingOrder = order;
	}

	// Use this for initialization
	void OnEnable () 
	{
		GatherRenderers();
	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () 
	{
	
	}


}
