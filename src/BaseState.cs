/*
 * Menu state base. BeginState clones the rootMenu template into a live instance and finds its UI
 * camera, Popped/ContinuedState hide and show that instance, and EndState destroys it and stops
 * this state's coroutines. Subclasses call these base methods from their overrides. It also has a
 * countdown that runs only while this state is current, saving and restoring 2D physics
 * velocities, and conversion of a touch into a world point on the UI camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseState : MonoBehaviour {

	/// <summary>
	/// Template for the menu; when unset, every menu step here is skipped and rootMenuInstance
	/// stays null.
	/// </summary>
	public GameObject rootMenu;

	protected GameObject rootMenuInstance;

	protected Camera uiCamera;

	private List<Vector2> savedVelocities = new List<Vector2>();

	public void  startGame () {
		
	}

	void Update()
	{
	}	

	public virtual void EndState () {
		if (rootMenu) {
			Destroy (rootMenuInstance);
		}
		StopAllCoroutines();
	}

	public virtual void BeginState () {
		if (rootMenu) {
			rootMenuInstance = Instantiate(rootMenu, rootMenu.transform.position, Quaternion.identity) as GameObject;
			// Scale is captured before reparenting and written back after it, because assigning
			// transform.parent keeps the world transform and would otherwise change localScale.
			Vector3 scale = rootMenuInstance.transform.localScale;
			rootMenuInstance.transform.parent = rootMenu.transform.parent;
			rootMenuInstance.transform.localScale = scale;
			rootMenuInstance.SetActive(true);
			ActivateUI(true);

			GameObject cameraUI = Utils.getChildGameObject(rootMenuInstance, "Camera");
			// uiCamera stays unset when the menu has no child named "Camera", and
			// GetMenuWorldPoint needs it.
			if (cameraUI != null) {
				uiCamera = cameraUI.GetComponent<Camera>();
			}
		}
	}

	public virtual void PoppedState() {
		if (rootMenu) {
			rootMenuInstance.SetActive(false);
		}
	}

	public virtual void ContinuedState() {
		if (rootMenu) {
			rootMenuInstance.SetActive(true);
		}
	}

	public virtual void onUpdate() {
	}

	public virtual void onKeyBack() {
	}

	protected bool IsStateActive() {
		return Game.Instance.GetState() == this;
	}

	public IEnumerator StateWaitForSeconds(float timeToWait)
	{
		// Example: with 2 seconds left and another state current for 5 seconds, the value stays at
		// 2, and it drops only on frames where this state is current.
		while (timeToWait > 0)
		{
			if (IsStateActive()) {
				timeToWait -= Time.deltaTime;

			}
			yield return null;
		}
	}

	public void ActivateUI(bool activate)
	{
		if (rootMenu) {

			Collider[] colliders = rootMenuInstance.GetComponentsInChildren<Collider>();
			foreach (Collider collider in colliders) {
				collider.enabled = activate;
			}
		}
	}

	public void SaveVelocities()
	{
		savedVelocities.Clear();
		// Velocities are stored by index only, so RetroreVelocities assumes the same bodies come
		// back in the same order.
		Rigidbody2D[] objects = FindObjectsOfType(typeof(Rigidbody2D)) as Rigidbody2D[];
		for (int i = 0; i < objects.Length; i++) {			
			savedVelocities.Add(objects[i].velocity);
			objects[i].Sleep();
		}
	}

	public void RetroreVelocities()
	{
		Rigidbody2D[] objects = FindObjectsOfType(typeof(Rigidbody2D)) as Rigidbody2D[];
		for (int i = 0; i < objects.Length; i++) {
			objects[i].WakeUp();
			objects[i].velocity = savedVelocities[i];
		}
	}

	public Vector2 GetTouchPosition(int touchID)
	{
		// A touchID with no matching touch gives (0, 0) instead of an error.
		if (Input.touches.Length > touchID) {
			return Input.touches[touchID].position;
		} else {
			return new Vector2();
		}
	}

	public Vector3 GetMenuWorldPoint(int touchID)
	{
		Vector2 touchPosition = GetTouchPosition(touchID);
		// A z of 10 places the point 10 units in front of the UI camera.
		Vector3 worldPoint = uiCamera.ScreenToWorldPoint(new Vector3(touchPosition.x, touchPosition.y, 10));

		return worldPoint;
	}
}
