/*
 * Turns touch zero into messages for 2D objects: each frame it reads the touch state and the
 * frontmost collider under it, compares them with the state stored at the last change, and uses
 * SendMessage to send OnInputDown on press, OnInputUp on release and OnInputClick on a short,
 * nearly still tap. Each message carries the new RayscastHitResults. The stored entry is replaced
 * only when the pressed state flips, so it keeps the press time, position and object until
 * release.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
	public struct RayscastHitResults
	{
		public GameObject clickedObject;
		public Vector3 clickPosition;
		public Vector3 activePosition;
		public int touchId;
		public bool active;
		public float activeStartTime;
	}
	private bool showDebug = false;
	/// <summary>
	/// Holds the state recorded at the last press or release for each polled touch index.
	/// </summary>
	private RayscastHitResults[] clickResults = new RayscastHitResults[10];
	void Update() 
	{
		// Only touch index zero is polled.
		int activeDeviceCount = 1;
		for(int i=0; i<activeDeviceCount; ++i) 
		{
			RayscastHitResults result = new RayscastHitResults();
			result.active = GetTouchDown(i);
			// With no touch the position is the zero vector, so the hit test then runs at the
			// screen's corner.
			GetTouchPosition(i, out result.clickPosition);
			result.touchId = i;
			result.clickedObject = GetFrontmostRaycastHit(result.clickPosition);		

			if( result.active == true )
			{
				result.activePosition = result.clickPosition;
				// While held, the stored entry's activePosition follows the finger each frame; its
				// clickPosition stays at the press point.
				clickResults[i].activePosition = result.clickPosition;
			}

			RayscastHitResults clickResult = clickResults[i];
			if(result.active != clickResult.active) 
			{
				if(result.active && result.clickedObject) 
				{
					result.activeStartTime = Time.realtimeSinceStartup;
					// just started touching an object
					if(showDebug)
						Debug.Log("OnInputDown - "+result.clickedObject);
					result.clickedObject.SendMessage("OnInputDown", result, SendMessageOptions.DontRequireReceiver);
				}
				// OnInputUp goes to the object hit at press time, not the one under the finger
				// now.
				if(!result.active && clickResult.clickedObject) 
				{
					if(showDebug)
						Debug.Log("OnInputUp - "+clickResult.clickedObject);
					clickResult.clickedObject.SendMessage("OnInputUp", result, SendMessageOptions.DontRequireReceiver);
					if(Time.realtimeSinceStartup - clickResult.activeStartTime < 0.4f)
					{	
						// Press at (100,200), last held point at (130,200): 30 pixels, under 50,
						// so it counts as a click when released within 0.4 s.
						if( ( clickResult.activePosition - clickResult.clickPosition ).magnitude < 50f )
						{
							if(showDebug)
								Debug.Log("OnInputClick - "+clickResult.clickedObject);
							clickResult.clickedObject.SendMessage("OnInputClick", result, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
				// A press on empty space is stored too, so a later release sends nothing.
				clickResults[i] = result;
			}
		}
	}

	/// <summary>
	/// Picks the hit on the sorting layer drawn last, then the highest order within that layer;
	/// on ties the later hit wins. Sprite-less hits count as layer 0, order 0.
	/// </summary>
	GameObject GetFrontmostRaycastHit(Vector2 pos)
	{
		// Uses the Camera on this same object to map the screen point to world space.
		Camera cam = GetComponent<Camera>();
		Vector2 wpos = cam.ScreenToWorldPoint(pos);

		// A linecast from a point to itself returns every 2D collider overlapping that point.
		RaycastHit2D[] hits = Physics2D.LinecastAll(wpos, wpos);
		if( hits.Length > 0 )
		{
			int nLayer = int.MinValue;
			int[] layerList = new int[hits.Length];

			int nOrder = int.MinValue;
			int[] orderList = new int[hits.Length];
			int nFront = 0;
			for( int i = 0; i < hits.Length; i++ )
			{
				SpriteRenderer sprite = hits[i].collider.gameObject.GetComponent<SpriteRenderer>();
				if( sprite )
				{
					Debug.Log( "object = " + hits[i].collider.gameObject + ", layer = " + sprite.sortingLayerID + ", order = " + sprite.sortingOrder );
					// The layer value gives the sorting layer's position in drawing order, so a
					// larger value is drawn later.
					layerList[i] = SortingLayer.GetLayerValueFromID(sprite.sortingLayerID);
					orderList[i] = sprite.sortingOrder;
				}
			}
 			for( int i = 0; i < layerList.Length; i++ )
			{
				if( layerList[i] >= nLayer )
				{
					nLayer = layerList[i];
				}
			}
			for( int i = 0; i < orderList.Length; i++ )
			{
				if( orderList[i] >= nOrder && layerList[i] == nLayer )
				{
					nOrder = orderList[i];
					nFront = i;
				}
			}
			return hits[nFront].collider.gameObject;
		}
		
		return null;
	}


	/// <summary>
	/// Returns false and a zero vector when there are fewer touches than touchID + 1.
	/// </summary>
	public static bool GetTouchPosition(int touchID, out Vector3 pos) 
	{
		if(Input.touches.Length > touchID) 
		{
			Touch touch = Input.touches[touchID];
			pos = touch.position;
			return true;		
		} 
		else 
		{
			pos.x = 0;
			pos.y = 0;
			pos.z = 0;
			return false;
		}
	}
	
	public static bool GetTouchDown(int touchID)
	{
		if(Input.touches.Length > touchID) 
		{
			Touch touch = Input.touches[touchID];
			// Any phase other than Ended counts as down, Canceled included.
			return touch.phase != TouchPhase.Ended;
		}
		else
		{
			return false;
		}
	}
}
