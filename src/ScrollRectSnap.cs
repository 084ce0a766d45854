/*
 * Snaps a ScrollRect to evenly spaced normalized positions, one per content child, after a drag
 * ends. Each frame, while the scroll speed on an axis is under its threshold, the position eases
 * toward the nearest point; a new drag stops the easing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler {
	
	private float[] points;
	
	[Tooltip("Snap horizontally")]
	public bool snapInH = true;
	
	[Tooltip("Snap vertically")]
	public bool snapInV = true;

	public Vector2 velocityThreshold = new Vector2(100f, 100f);
	
	public float snapSmoothing = 10f;
	
	private ScrollRect scroll;
	
	private bool LerpV = false;
	private bool LerpH = false;
	
	private float targetH;
	private float targetV;
	
	void Start(){
		
		scroll = gameObject.GetComponent<ScrollRect>();
		
		int count = scroll.content.childCount;
		if (count > 0) {
			points = new float[count];
			
			// With five children the points are 0, 0.25, 0.5, 0.75 and 1; the same points serve
			// both axes.
			float step = count > 1 ? 1.0f / (count-1) : 0f;

			for(int i = 0; i < count; i++) {
				points [i] = i * step;
			}
		} else {
			points = new float[1];
			points [0] = 0;
		}
	}
	
	public void OnBeginDrag(PointerEventData eventData){
		
		LerpH = false;
		LerpV = false;
	}
	
	public void OnEndDrag(PointerEventData eventData){
		LerpH = true;
		// The flags stay set after snapping, so easing goes on until the next drag starts.
		LerpV = true;
	}
	
	void Update () {
		
		float hv = Mathf.Abs (scroll.velocity.x);
		if(LerpH && snapInH && hv < velocityThreshold.x) {
			targetH = points[FindNearest(scroll.horizontalNormalizedPosition, points)];
			// The step factor is snapSmoothing × elasticity × deltaTime: 10 × 0.1 × 0.033 ≈ 0.033
			// at 30 fps.
			scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition,targetH,snapSmoothing * scroll.elasticity *  Time.deltaTime);
		}
		
		if(LerpV && snapInV) {
			if (Mathf.Abs(scroll.velocity.y) < velocityThreshold.y)
			{
				targetV = points[FindNearest(scroll.verticalNormalizedPosition, points)];
				scroll.verticalNormalizedPosition = Mathf.Lerp(scroll.verticalNormalizedPosition,targetV,snapSmoothing * scroll.elasticity * Time.deltaTime);
			}
		}
		
	}
	
	int FindNearest(float f, float[] array){
		
		float distance = Mathf.Infinity;
		int output = 0;
		for (int index = 0; index < array.Length; index++) {
			// The strict comparison keeps the lower index on a tie.
			if (Mathf.Abs (array [index] - f) < distance) {
				distance = Mathf.Abs (array [index] - f);
				output = index;
			}
		}
		return output;
	}
}
