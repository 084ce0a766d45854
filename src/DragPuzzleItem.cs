/*
 * Drives one puzzle piece that sits over a UI button and can be dragged onto its world target.
 * InitItem links the piece, the two cameras and the target. While parked, the piece follows the
 * button every frame. A drag grows the piece and moves it with the pointer. On release it either
 * tweens onto the target and is reported to the PuzzleState as placed, or waits briefly for a
 * re-grab and then tweens back. dragState decides which pointer events are honoured, and
 * coroutines change the state once each tween's time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragPuzzleItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public int id;

	/// <summary>
	/// Stay means parked on the button. Drag means following the pointer. Wait means dropped short
	/// and open to a re-grab. Back and ToTarget mean tweening, and new drags are refused.
	/// </summary>
	enum ItemState
	{
		Stay,
		Drag,
		Wait,
		Back,
		ToTarget
	};
	
	private GameObject dragObject;
	private Vector3 dragTarget;
	private Camera mainCamera;
	private Camera uiCamera;

	private Vector3 origScale;
	private ItemState dragState;
	private string shaderNoShadow = "Custom/MaskShader";
	private string shaderWithShadow = "Custom/MaskShadowShader";
	private Vector3 shadowOffset = new Vector3(0.05f, 0.05f, 0f);
	
	/// <summary>
	/// Button-sized scale of the piece. InitItem adjusts it in place for the piece's aspect and for
	/// scaleKoef.
	/// </summary>
	private Vector3 buttonScale = new Vector3(0.35f, 0.35f, 0f);
	
	private Tween tween = new Tween();

	public void OnEnable()
	{
		Image image = GetComponent<Image>();
		// Makes the button image fully transparent while leaving the component in place for drag
		// events.
		image.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
	}

	public void InitItem(GameObject obj, Camera cam, Camera uiCam, Vector3 target, Vector2 scaleKoef)
	{
		dragObject = obj;
		dragTarget = target;
		mainCamera = cam;
		uiCamera = uiCam;

		origScale = dragObject.transform.lossyScale;
		// Shrinks the shorter side so the piece fits the button. Aspect 2 keeps x at 0.35 and
		// halves y to 0.175; aspect 0.5 halves x and keeps y at 0.35.
		float aspect = origScale.x/origScale.y;
		buttonScale.x *= (aspect>1) ? 1 : aspect;
		buttonScale.y /= (aspect>1) ? aspect : 1;
		buttonScale.x *= scaleKoef.x;
		buttonScale.y *= scaleKoef.y;
		dragObject.transform.localScale = buttonScale;

		UpdatePlacePosition();
	}

	public void ChangeItem(DragPuzzleItem item)
	{
		// If there is no item, or the item holds no piece, this slot is left empty.
		if(item == null || item.dragObject == null)
		{
			dragObject = null;
			return;
		}
		dragObject = item.dragObject;
		dragTarget = item.dragTarget;
		buttonScale = item.buttonScale;
		origScale = item.origScale;
		// The source item gives up its piece, so it no longer positions or drags it.
		item.dragObject = null;

		float time = 0.5f;

		Vector3 pos = GetButtonPosition();
		List<TweenParam> parms = new List<TweenParam>
		{
			new TweenParam{type=TweenType.X, initTime=0, endTime=time, endValue=pos.x, offsetType=OffsetType.GLOBAL, easing=Easing.Sine.easeIn},
			new TweenParam{type=TweenType.Y, initTime=0, endTime=time, endValue=pos.y, offsetType=OffsetType.GLOBAL, easing=Easing.Sine.easeInOut},
		};
		tween.clear();
		tween.addObjectTween(dragObject.gameObject, parms, false);
		
		// Back refuses new drags until DraggedToBack restores Stay after the tween time.
		dragState = ItemState.Back;
		StartCoroutine("DraggedToBack", time);
	}

	public GameObject GetDragged()
	{
		return dragObject;
	}

	void Update()
	{
		// Runs before the tween step. It moves the piece only in Stay, so it does not compete with
		// an active tween.
		UpdatePlacePosition();

		tween.update(Time.deltaTime);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		Debug.Log ("OnBeginDrag");

		// A drag starts only for pointerId 0 or below, from Stay or Wait, and when a piece is
		// held.
		if(eventData.pointerId > 0 || (dragState != ItemState.Stay && dragState != ItemState.Wait) || dragObject==null)
		{
			return;
		}

		// A re-grab during Wait cancels the pending return and resumes dragging without
		// re-scaling, because the piece is still at drag size.
		if(dragState == ItemState.Wait)
		{
			StopCoroutine("SmartWait");
		}
		else
		{
			SetDraggedPosition(eventData);

			ActiveShadow(true);

			float time = 0.2f;
			
			List<TweenParam> parms = new List<TweenParam>
			{
				new TweenParam{type=TweenType.XSCALE, initTime=0, endTime=time, endValue=origScale.x, offsetType=OffsetType.GLOBAL},
				new TweenParam{type=TweenType.YSCALE, initTime=0, endTime=time, endValue=origScale.y, offsetType=OffsetType.GLOBAL},
			};
			tween.clear();
			tween.addObjectTween(dragObject.gameObject, parms, false);
			
			RendererLayer layer = dragObject.GetComponent<RendererLayer>();
			// Layer order 1 draws the held piece above others. The settle coroutines set it back
			// to 0.
			layer.UpdateLayerOrder(1);
		}
		dragState = ItemState.Drag;

		PuzzleState state = Game.Instance.GetState() as PuzzleState;
		state.OnItemTake(this);
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		if(eventData.pointerId > 0 || dragState != ItemState.Drag)
		{
			return;
		}
		SetDraggedPosition(eventData);
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		if(eventData.pointerId > 0 || dragState != ItemState.Drag)
		{
			return;
		}
		PuzzleState state = Game.Instance.GetState() as PuzzleState;

		Vector3 pos = dragObject.transform.position;
		Vector3 direction = pos - dragTarget;
		float dist = direction.magnitude;
		// A drop closer than maxDistanceToItem snaps the piece to the target while the shadow
		// offset and alpha tween to zero.
		if(dist < state.maxDistanceToItem)
		{
			float time = 0.2f;
			
			List<TweenParam> parms = new List<TweenParam>
			{
				new TweenParam{type=TweenType.X, initTime=0, endTime=time, initValue=pos.x, endValue=dragTarget.x, offsetType=OffsetType.GLOBAL, easing=Easing.Sine.easeOut},
				new TweenParam{type=TweenType.Y, initTime=0, endTime=time, initValue=pos.y, endValue=dragTarget.y, offsetType=OffsetType.GLOBAL, easing=Easing.Sine.easeOut},

				new TweenParam{type=TweenType.XMATPARAM, initTime=0, endTime=time, endValue=0f, offsetType=OffsetType.GLOBAL, data="_ShadowOffset"},
				new TweenParam{type=TweenType.YMATPARAM, initTime=0, endTime=time, endValue=0f, offsetType=OffsetType.GLOBAL, data="_ShadowOffset"},

				new TweenParam{type=TweenType.AMATPARAM, initTime=0, endTime=time, endValue=0f, offsetType=OffsetType.GLOBAL, data="_ShadowColor"}
			};
			tween.clear();
			tween.addObjectTween(dragObject.gameObject, parms, false);
			
			CatchInputs(false);
			dragState = ItemState.ToTarget;
			StartCoroutine("DraggedToTarget", time);
		}
		else
		{
			// Enlarges the item's own transform thirtyfold so the pointer still hits it and can
			// re-grab the piece during the 0.1 s wait.
			CatchInputs(true);
			dragState = ItemState.Wait;
			StartCoroutine("SmartWait", 0.1f);
		}
	}

	void SetDraggedPosition(PointerEventData data)
	{
		Vector3 pos = mainCamera.ScreenToWorldPoint(data.position);
		pos.z = 0.0f;
		dragObject.transform.position = pos;

		// In easy mode, coming within half the snap distance drops the piece at once. OnEndDrag
		// then snaps it, because that distance is also below maxDistanceToItem, and the ToTarget
		// state stops any further OnDrag calls.
		if(Singleton<UserPref>.Instance.easyMode)
		{
			PuzzleState state = Game.Instance.GetState() as PuzzleState;
			Vector3 pos1 = dragObject.transform.position;
			float dist = (pos1-dragTarget).magnitude;
			if(dist < state.maxDistanceToItem/2)
			{
				OnEndDrag(data);
			}
		}
	}

	/// <summary>
	/// Converts the button rect's centre to screen space with the UI camera, then back to world
	/// space with the main camera, so the piece sits over the button.
	/// </summary>
	Vector3 GetButtonPosition()
	{
		RectTransform rTransform = transform as RectTransform;
		Vector3 center = rTransform.TransformPoint(rTransform.rect.center);
		
		Vector3 posSrceen = uiCamera.WorldToScreenPoint(center);

		Vector3 posWorld = mainCamera.ScreenToWorldPoint(posSrceen);
		return posWorld;
	}
	
	void UpdatePlacePosition()
	{
		// In any state other than Stay, or with no piece, the piece is left where the tween or the
		// pointer put it.
		if(dragState != ItemState.Stay || dragObject==null)
		{
			return;
		}

		dragObject.transform.position = GetButtonPosition();
	}
	
	void ActiveShadow(bool shadow)
	{
		Renderer renderer = dragObject.GetComponent<Renderer>();
		renderer.material.shader = Shader.Find(shadow ? shaderWithShadow : shaderNoShadow);
	}
	
	void CatchInputs(bool enlarge)
	{
		if(enlarge)
		{
			transform.localScale = new Vector3(30f, 30f, 30f);
		}
		else
		{
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
	
	/// <summary>
	/// Finishes a return. After the tween time it drops the layer order, snaps the piece to button
	/// scale, removes the shadow and reopens it to drags.
	/// </summary>
	IEnumerator DraggedToBack(float time)
	{
		BaseState state = Game.Instance.GetState();
		yield return StartCoroutine(state.StateWaitForSeconds(time));
		RendererLayer layer = dragObject.GetComponent<RendererLayer>();
		layer.UpdateLayerOrder(0);
		tween.clear();
		dragObject.transform.localScale = buttonScale;
		ActiveShadow(false);
		dragState = ItemState.Stay;
	}

	/// <summary>
	/// Finishes a placement and hands the item to PuzzleState.OnItemInPlace. dragState stays
	/// ToTarget, so this piece is not offered for dragging again.
	/// </summary>
	IEnumerator DraggedToTarget(float time)
	{
		PuzzleState state = Game.Instance.GetState() as PuzzleState;
		yield return StartCoroutine(state.StateWaitForSeconds(time));
		RendererLayer layer = dragObject.GetComponent<RendererLayer>();
		layer.UpdateLayerOrder(0);
		tween.clear();
		dragObject.transform.localScale = origScale;
		ActiveShadow(false);
		state.OnItemInPlace(this);
	}
	
	/// <summary>
	/// If the wait passes without a re-grab, tweens the piece from wherever it is back to the
	/// button position and scale. It then shrinks the input area and starts DraggedToBack.
	/// </summary>
	IEnumerator SmartWait(float waitTime)
	{
		PuzzleState state = Game.Instance.GetState() as PuzzleState;
		yield return StartCoroutine(state.StateWaitForSeconds(waitTime));

		Vector3 pos = GetButtonPosition();
		float time = 0.5f;

		Vector3 curScale = dragObject.transform.lossyScale;
		List<TweenParam> parms = new List<TweenParam>
		{
			new TweenParam{type=TweenType.X, initTime=0, endTime=time, endValue=pos.x, offsetType=OffsetType.GLOBAL, easing=Easing.Sine.easeOut},
			new TweenParam{type=TweenType.Y, initTime=0, endTime=time, endValue=pos.y, offsetType=OffsetType.GLOBAL, easing=Easing.Sine.easeOut},

			new TweenParam{type=TweenType.XSCALE, initTime=0, endTime=time, initValue=curScale.x, endValue=buttonScale.x, offsetType=OffsetType.GLOBAL},
			new TweenParam{type=TweenType.YSCALE, initTime=0, endTime=time, initValue=curScale.y, endValue=buttonScale.y, offsetType=OffsetType.GLOBAL},
		};
		tween.clear();
		tween.addObjectTween(dragObject.gameObject, parms, false);
		
		CatchInputs(false);
		dragState = ItemState.Back;
		StartCoroutine("DraggedToBack", time);
	}
}
