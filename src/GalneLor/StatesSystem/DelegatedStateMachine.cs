/*
 * Runs states made of optional start, end and update callbacks, keyed by integer IDs. ChangeState
 * only records a pending ID; the next Update ends the old state, starts the new one and then ticks
 * it. Missing callbacks are skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalneLor.StatesSystem {
public class DelegatedStateMachine {
	#region Inner Classes
	public class DelegatedState {
		public Action OnStart;
		public Action OnEnd;
		public Action<float> OnUpdate;
	}
	#endregion

	#region Private Attributes
	private DelegatedState _currentState;
	private readonly Dictionary<int, DelegatedState> _statesMap = new Dictionary<int, DelegatedState>();
	
	/// <summary>
	/// Both IDs start at -1, and they differ only while a change is pending.
	/// </summary>
	private int _newStateID = -1;
	private int _currentStateID = -1;
	#endregion

	#region Constructor / Destructor
	public DelegatedStateMachine() { }
	
	/// <summary>
	/// The initial state is registered as ID 0 and entered on the first Update.
	/// </summary>
	public DelegatedStateMachine(DelegatedState initialState) {
		this.AddState(0, initialState);
		this.ChangeState(0);
	}
	#endregion
	
	#region Public Methods
	public void AddState(int stateID, DelegatedState state) {
		this._statesMap.Add(stateID, state);
	}
	
	public void ChangeState(int stateID) {
		// A request made while another is pending is dropped, so the first request before Update
		// wins.
		if (this._currentStateID != this._newStateID) {
			Debug.LogWarning("State change ignored. State machine is already performing an state change");
		} else {
			this._newStateID = stateID;
		}
	}
	
	public void Update(float deltaTime) {
		if (this._newStateID != this._currentStateID) {
			DelegatedState newState;
			if (this._statesMap.TryGetValue(this._newStateID, out newState)) {
				if (this._currentState != null && this._currentState.OnEnd != null) { 
					this._currentState.OnEnd();
				}
				if (newState != null && newState.OnStart != null) { 
					newState.OnStart();
				}

				this._currentStateID = this._newStateID;
				this._currentState = newState;
			} else {
				// An ID that was never added cancels the change, and the current state keeps
				// running.
				this._newStateID = this._currentStateID;
			}
		}
		if (this._currentState != null && this._currentState.OnUpdate != null) { 
			this._currentState.OnUpdate(deltaTime);
		}
	}
	#endregion
}
} // namespace
