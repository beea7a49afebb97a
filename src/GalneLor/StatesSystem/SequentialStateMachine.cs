/*
 * Steps through states in the order they were added or inserted. ChangeState asks for one step
 * forward, which the next Update performs by ending the current state and starting the next; past
 * the last state, the sequence wraps to the first. Nothing runs until the first request, and after
 * that Update and Reason run on the current state each tick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalneLor.StatesSystem {
public class SequentialStateMachine<TContext> : IStateMachine<TContext> {
	#region Private Properties
	private readonly TContext _context;

	private IState<TContext> _currentState; // Current machine state
	/// <summary>
	/// Set by ChangeState and cleared by Update, so one Update advances at most one state.
	/// </summary>
	private bool _stateChangeRequest; // Request for state change received

	private readonly List<IState<TContext>> _statesList = new List<IState<TContext>>();
	/// <summary>
	/// -1 means no state has been entered yet, so the next advance goes to index 0.
	/// </summary>
	private int _currentStateIdx = -1;
	#endregion

	#region Constructor / Destructor
	public SequentialStateMachine(TContext context) {
		this._context = context;
	}
	#endregion
	
	#region Public Methods
	public void AddState(IState<TContext> state){
		this._statesList.Add(state);
		// Only AnyState and SequentialState subclasses receive this machine and the context; other
		// IState types get neither.
		AnyState<TContext> anyState = state as AnyState<TContext>;
		if (anyState != null) {
			anyState.SetMachine(this, this._context);
		}
		SequentialState<TContext> sequentialState = state as SequentialState<TContext>;
		if (sequentialState != null) {
			sequentialState.SetMachine(this, this._context);
		}
	}

	public void InsertStateAt(int index, IState<TContext> state) {
		// An out-of-range index, including a negative one, appends instead of throwing. Inserting
		// at or before the current index shifts the running state up one slot.
		if (index >= 0 && index <= this._statesList.Count) {
			this._statesList.Insert(index, state);
		} else {
			this._statesList.Add(state);
		}
		AnyState<TContext> anyState = state as AnyState<TContext>;
		if (anyState != null) {
			anyState.SetMachine(this, this._context);
		}
		SequentialState<TContext> sequentialState = state as SequentialState<TContext>;
		if (sequentialState != null) {
			sequentialState.SetMachine(this, this._context);
		}
	}

	public void ChangeState() {
		if (this._stateChangeRequest) {
			Debug.LogWarning("State change ignored. State machine is already performing an state change");
		} else {
			this._stateChangeRequest = true;
		}
	}
	
	public void Update(float deltaTime) {
		if (this._stateChangeRequest) {
			this._stateChangeRequest = false;
		
			// With states A and B, the first request starts A at index 0, the second ends A and
			// starts B, and the third finds no index 2 and calls Reset.
			if (this._statesList.Count > this._currentStateIdx + 1) {
				if (this._currentState != null) {
					this._currentState.End();
				}
				this._currentStateIdx++;
				this._currentState = this._statesList[this._currentStateIdx];
				if (this._currentState != null) { 
					this._currentState.Start();
				}
			} else {
				// Reset queues a new request, so the next Update ends the last state and starts
				// the first again. This tick still updates the last state.
				Reset();
			}
		}
		if (this._currentState != null) { 
			this._currentState.Update(deltaTime);
		}
		if (this._currentState != null) { 
			this._currentState.Reason();
		}
	}

	public void Reset() {
		this._currentStateIdx = -1;
		ChangeState();
	}
	#endregion
}
} // namespace
