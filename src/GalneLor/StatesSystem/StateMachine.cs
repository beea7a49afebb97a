/*
 * Runs states keyed by their runtime type, with optional transitions that fire when their
 * Condition holds. ChangeState and CheckTransitions only set a pending type. The next Update ends
 * the current state, runs the chosen transition's Start and End, starts the state registered for
 * the pending type, and then calls Update followed by Reason on the current state. Without an
 * initial state, a NoneState is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalneLor.StatesSystem {
public class StateMachine<TContext> {
	#region Inner Classes
	class Transition {
		public Type sourceStateType;
		public Type targetStateType;
		public StateTransition<TContext> transitionState;
	}
	#endregion

	#region Private Properties
	private readonly TContext _context;

	/// <summary>
	/// Differs from _currentStateType only while a change is pending; both are null until the
	/// constructor's request.
	/// </summary>
	private Type _newStateType;
	private Type _currentStateType;
	private State<TContext> _currentState;

	private readonly Dictionary<Type, State<TContext>> _statesMap = new Dictionary<Type, State<TContext>>();
	private readonly List<Transition> _transitionsList = new List<Transition>();
	/// <summary>
	/// Index of the transition that set the pending type, or -1 when none did.
	/// </summary>
	private int _currentTransitionIdx = -1;
	#endregion

	#region Constructor / Destructor
	public StateMachine(TContext context)
		: this(context, new NoneState<TContext>()) {
	}

	public StateMachine(TContext context, State<TContext> initialState) {
		this._context = context;

		AddState(initialState);
		ChangeState(initialState);
	}
	#endregion
	
	#region Public Methods
	public void AddState(State<TContext> state) {
		// A second state of the same runtime type throws, because Dictionary.Add rejects duplicate
		// keys.
		this._statesMap.Add(state.GetType(), state);
		state.SetMachine(this, this._context);
	}

	public void AddTransition(StateTransition<TContext> transition, Type sourceType, Type targetType) {
		Transition newTransition = new Transition();
		newTransition.sourceStateType = sourceType;
		newTransition.targetStateType = targetType;
		newTransition.transitionState = transition;
		this._transitionsList.Add(newTransition);
		transition.SetMachine(this, this._context);
	}

	public void AddGlobalTransition(StateTransition<TContext> transition, Type targetType) {
		AddTransition(transition, null, targetType);
	}

	public bool AllowStateChange<TState>() where TState : State<TContext> {
		// Compares only with the pending type. When nothing is pending, that is the current type,
		// so re-entering the running state is refused.
		return this._newStateType != typeof(TState); // Avoid reentrance
	}

	public bool AllowStateChange(State<TContext> state) {
		return this._newStateType != state.GetType(); // Avoid reentrance
	}

	public void ChangeState<TState>() where TState : State<TContext> {
		if (!this.AllowStateChange<TState>()) {
			Debug.LogWarning("State change ignored. Cannot change to same state or change is in process");
		} else {
			// No pending-change guard applies here, unlike CheckTransitions. A request for another
			// type replaces the pending one, so the last request before Update wins.
			this._newStateType = typeof(TState);
		}
	}

	/// <summary>
	/// Only the argument's type is used. Update starts the instance registered for that type, which
	/// need not be this one.
	/// </summary>
	public void ChangeState(State<TContext> state) {
		if (!AllowStateChange(state)) {
			Debug.LogWarning("State change ignored. Cannot change to same state or change is in process");
		} else {
			this._newStateType = state.GetType();
		}
	}

	public void CheckTransitions() {
		// Transitions are not polled while a change from either path is pending.
		if (this._currentTransitionIdx >= 0 || (this._currentStateType != null && this._currentStateType != this._newStateType)) {
			Debug.LogWarning("State change ignored. State machine is already performing an state change");
		} else {
			
			bool sourceStateMatches = false;
			// The first matching transition in registration order wins, so AddTransition order
			// sets priority. A transition to the current state is skipped, as Update would never
			// take it.
			for (int i=0; i<_transitionsList.Count; ++i) {
				Transition transition = _transitionsList[i];

				// A null source type, as set by AddGlobalTransition, matches any current state.
				sourceStateMatches = transition.sourceStateType == null || _currentStateType == transition.sourceStateType;
				if (sourceStateMatches && transition.targetStateType != _currentStateType && transition.transitionState.Condition()) {
					_newStateType = transition.targetStateType;
					_currentTransitionIdx = i;
					break;
				}
			}
		}
	}

	public void Update(float deltaTime) {
		if (_newStateType != _currentStateType) {
			State<TContext> newState;
			if (_statesMap.TryGetValue(_newStateType, out newState)) {
				if (_currentState != null) { 
					_currentState.End();
				}

				// The chosen transition's Start and End run back to back, after the old state's
				// End and before the new state's Start.
				if (_currentTransitionIdx >= 0) {
					this._transitionsList[_currentTransitionIdx].transitionState.Start();
					this._transitionsList[_currentTransitionIdx].transitionState.End();
				}

				if (newState != null) { 
					newState.Start();
				}

				// Setting current equal to pending closes the change, which lets CheckTransitions
				// run again on later ticks.
				_currentStateType = _newStateType;
				_currentState = newState;
				_currentTransitionIdx = -1;
			} else {
				// An unregistered type cancels the change and its transition, and the current state
				// keeps running.
				_newStateType = _currentStateType;
				_currentTransitionIdx = -1;
			}
		}
		// Reason runs after Update each tick, so a change it requests takes effect at the start of
		// the next Update.
		if (_currentState != null) { 
			_currentState.Update(deltaTime);
		}
		if (_currentState != null) { 
			_currentState.Reason();
		}
	}
	#endregion
}	
} // namespace
