/*
 * Lets the player drag a sprite onto a target. A press reports to the LogicState, lifts the sprite
 * to a foreground sorting layer and follows the first touch each frame. A release within
 * maxDistanceToItem tweens it onto the target; otherwise it tweens back to its start. After the
 * tween, a coroutine restores the layer. It then either runs the child actions, which Update polls
 * before reporting completion, or reports at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class ActionDragController : ActionControllerBase 
{
	const string emptyLayerName = "emptyLayer";
	const string notifyAnimName = "HandDragNotify";
	const string foregroundLayerName = "Foreground2";

	/// <summary>
	/// Any state other than Stay makes IsActive true, which blocks new presses through the base
	/// class.
	/// </summary>
	private enum ItemState
	{
		Stay,
		Drag,
		Back,
		ToTarget,
		WaitForFinish
	}

	public Transform dragged, target;
	/// <summary>
	/// World distance below which a release snaps to the target; easy mode snaps during the drag at
	/// half of it, 0.15 for the default 0.3.
	/// </summary>
	public float maxDistanceToItem = 0.3f;
	public AudioClip audioTakeItem;

	private Tween tween = new Tween();
	
	/// <summary>
	/// Holds the sprite's layer from the press so it can be restored; while it is still the
	/// emptyLayer marker, ChangeLayer does nothing.
	/// </summary>
	private string currentLayerName = emptyLayerName;
	
	private ItemState dragState = ItemState.Stay;
	private Vector3 startPosition;
	
	public override bool IsActive()
	{
		return dragState != ItemState.Stay;
	}
	
	protected override void OnInputDownInternal()
    {
		LogicState state = Game.Instance.GetState() as LogicState;
		if(state == null)
			return;
		
		state.OnAction(this);
		
		dragState = ItemState.Drag;
		// Saved so a missed drop can tween the item back here.
		startPosition = dragged.transform.position;

		SpriteRenderer renderer = dragged.GetComponent<SpriteRenderer>();
		if(renderer != null)
		{
			currentLayerName = renderer.sortingLayerName;
			ChangeLayer(foregroundLayerName);
		}		
		
		if(audioTakeItem)
		{
			state.Play2dSound(audioTakeItem, 1.0f);
		}
		
		UpdateDraggedPosition();
    }

	protected override void OnInputUpInternal()
	{				
		// Guards against a second release, such as the real release after easy mode has already
		// released the item.
		if(dragState != ItemState.Drag)
			return;
		
		tween.clear();
		

		float distance = (dragged.position - target.position).magnitude;
		if(distance < maxDistanceToItem)
		{
			float endTime = 0.3f;

			// Only x and y are tweened, so z stays where the drag left it.
			List<TweenParam> list = new List<TweenParam>();
			list.Add(new TweenParam(){type = TweenType.X, 
				initTime = 0.0f, 
				endTime = endTime, 
				endValue = target.position.x, 
					offsetType = OffsetType.GLOBAL,
					easing = Easing.Sine.easeIn});
			list.Add(new TweenParam(){type = TweenType.Y, 
				initTime = 0.0f, 
				endTime = endTime, 
				endValue = target.position.y, 
					offsetType = OffsetType.GLOBAL,
					easing = Easing.Sine.easeIn});
			tween.addObjectTween(dragged.gameObject, list);

			dragState = ItemState.ToTarget;
			// The coroutine waits as long as the 0.3 s tween before running the actions.
			StartCoroutine("DraggedToTarget", endTime);
		}
		else
		{
			float endTime = 0.4f;

			Debug.Log("startPosition - " + startPosition);
			
			List<TweenParam> list = new List<TweenParam>();
			list.Add(new TweenParam(){type = TweenType.X, 
				initTime = 0.0f, 
				endTime = endTime, 
				endValue = startPosition.x, 
					offsetType = OffsetType.GLOBAL,
					easing = Easing.Sine.easeIn});
			list.Add(new TweenParam(){type = TweenType.Y, 
				initTime = 0.0f, 
				endTime = endTime, 
				endValue = startPosition.y, 
					offsetType = OffsetType.GLOBAL,
					easing = Easing.Sine.easeIn});
	
			tween.addObjectTween(dragged.gameObject, list);
			
			// The return path also uses ToTarget, keeping IsActive true until DraggedToBack sets
			// Stay.
			dragState = ItemState.ToTarget;
			StartCoroutine("DraggedToBack", endTime);
		}
	}
	
	protected override void Update() 
	{
		if(dragState == ItemState.Drag)
		{
			UpdateDraggedPosition();
		}
		else if(dragState == ItemState.WaitForFinish)
		{
			if(CheckForFinishActions())
			{
				LogicState state = Game.Instance.GetState() as LogicState;
				state.OnActionFinished(this, stageOrder != PermanentOrder);
				dragState = ItemState.Stay;
			}
		}
			
		// The tween is stepped every frame, so the snap and return animations keep moving after
		// release.
		tween.update(Time.deltaTime);
	}

	void UpdateDraggedPosition()
	{
		LogicState state = Game.Instance.GetState() as LogicState;
		
		Vector3 touch;
		// Only touch index 0 is followed; without a touch, the item keeps its last position.
		if(InputManager.GetTouchPosition(0, out touch))
		{			
			Vector3 mousePosition = state.mainCamera.ScreenToWorldPoint(touch);
			// z is forced to zero so the item stays on the sprite plane whatever depth the
			// conversion gives.
			mousePosition.z = 0.0f;
			
			dragged.transform.position = mousePosition;

            if (Singleton<UserPref>.Instance.easyMode)
            {
                var distance = (dragged.position - target.position).magnitude;
                // Releasing here always takes the snap branch, because half the distance is below
                // the full threshold.
                if (distance < maxDistanceToItem / 2f)
                {
                    OnInputUpInternal();
                }
            }
		}
	}
	
	IEnumerator DraggedToBack(float time)
	{
		LogicState state = Game.Instance.GetState() as LogicState;
		
		yield return StartCoroutine(state.StateWaitForSeconds(time));
		
		dragState = ItemState.Stay;
		
		// Restores the sorting layer saved at press time.
		ChangeLayer(currentLayerName);

		// Reports false on a miss, and this path never runs the child actions.
		state.OnActionFinished(this, false);
	}
	
	IEnumerator DraggedToTarget(float time)
	{
		BaseState state = Game.Instance.GetState();
		yield return StartCoroutine(state.StateWaitForSeconds(time));
		
		ChangeLayer(currentLayerName);
		
		// Arms the child actions; Update polls them from WaitForFinish.
		StartActions();
		
		dragState = ItemState.WaitForFinish;
	}

	public override void ShowNotify(GameObject notifyObject)
	{
		// The hint starts on this controller, then eases to the target between tween times 1 and
		// 2, previewing the drag.
		notifyObject.transform.position = this.transform.position;
		Vector3 nextPos = target.transform.position;
		
		List<TweenParam> list = new List<TweenParam>();
		list.Add(new TweenParam(){type = TweenType.X, 
			initTime = 1.0f, 
			endTime = 2.0f, 
			endValue = nextPos.x,
				offsetType = OffsetType.GLOBAL,
				easing = Easing.Sine.easeIn});
		list.Add(new TweenParam(){type = TweenType.Y, 
			initTime = 1.0f, 
			endTime = 2.0f, 
			endValue = nextPos.y,
				offsetType = OffsetType.GLOBAL,
				easing = Easing.Sine.easeIn});
		
		TweenObject tweenObject = notifyObject.GetComponent<TweenObject>();
		tweenObject.AddTween(list, false, 0.0f);
		
		Animator animator = notifyObject.GetComponent<Animator>();		
		animator.Play(notifyAnimName, -1, 0.0f);
	}
	
	void ChangeLayer(string layer)
	{
		if(emptyLayerName == layer)
			return;
		
		// Includes inactive children so every sprite of the item changes layer together.
		SpriteRenderer[] rendererList = dragged.gameObject.GetComponentsInChildren< SpriteRenderer >(true);		
		for(int i = 0; i < rendererList.Length; ++i)
		{
			rendererList[i].sortingLayerName = layer;
		}
	}
}
