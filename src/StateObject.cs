/*
 * Runs a small per-object state machine: integer keys map to callbacks, SetState picks one and
 * restarts its timer, and Unity's per-frame Update advances the active state's time and calls its
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class StateObject : MonoBehaviour {
	Dictionary<int, State> states = new Dictionary<int, State>();
	public State curState;
	
	public void AddState(int state, State.StateCallback callback) {
		states[state] = new State { stateCallback = callback };
	}
	
	public void SetState(int cur) {
		// An unregistered key throws KeyNotFoundException before assignment, so the previous state
		// stays active.
		curState = states[cur];
		curState.stateTime = 0;
	}
	
	void Start() {
		
	}

	void Update() {
		if(curState != null) {
			curState.Update();
		}
	}
	
	public class State{
		public delegate void StateCallback(float stateTime);
		public StateCallback stateCallback;
		public float stateTime;
		
		public void Update() {
			stateTime += Time.deltaTime;
			// Receives the seconds accumulated since this state was last entered.
			stateCallback(stateTime);
		}
	}
}
