/*
 * Copies the sorting layer and order from one sprite renderer onto another when the action fires,
 * only when both are set.
 */
using UnityEngine;


public class ActionChangeRenderLayer : ActionBase 
{
	public SpriteRenderer dstSprite;
	public SpriteRenderer srcLayer;
	
	protected override void DoActionInternal()
	{
		
		if(dstSprite && srcLayer)
		{
			dstSprite.sortingLayerName = srcLayer.sortingLayerName;
			dstSprite.sortingOrder = srcLayer.sortingOrder;
		}
	}	
}
