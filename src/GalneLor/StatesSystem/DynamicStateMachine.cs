/*
 * Runs states registered under string names, with optional transitions gated by their Condition.
 * ChangeState and CheckTransitions only record a pending name. The next Update ends the current
 * state, runs the chosen transition's Start and End, starts the new state, and then calls Update
 * followed by Reason on the current state. The initial state is entered on the first Update.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalneLor.StatesSystem {
public class DynamicStateMachine<TContext> {
	#region Inner Classes
	class Transition {
		public string sourceStateType;
		public string targetStateType;
		public DynamicStateTransition<TContext> transitionState;
	}
	#endregion

	#region Private Properties
	private readonly TContext _context;

	/// <summary>
	/// Differs from _currentStateType only while a change is pending. _currentStateType stays null
	/// until the first Update enters the initial state.
	/// </summary>
	private string _newStateType;
	private string _currentStateType;
	private DynamicState<TContext> _currentState;

	private readonly Dictionary<string, DynamicState<TContext>> _statesMap = new Dictionary<string, DynamicState<TContext>>();
	private readonly List<Transition> _transitionsList = new List<Transition>();
	/// <summary>
	/// Index of the transition that set the pending name, or -1 when none did.
	/// </summary>
	private int _currentTransitionIdx = -1;
	#endregion

	#region Constructor / Destructor
	public DynamicStateMachine(TContext context, DynamicState<TContext> initialState) {
		this._context = context;

		// The initial state is registered under its type's full name, so later ChangeState calls
		// must use that exact string to return to it.
		AddState(initialState.GetType().ToString(), initialState);
		ChangeState(initialState.GetType().ToString());
	}
	#endregion
	
	#region Public Methods
	public void AddState(string stateName, DynamicState<TContext> state) {
		// A duplicate name throws, because Dictionary.Add rejects existing keys.
		this._statesMap.Add(stateName, state);
		state.SetMachine(this, this._context);
	}

	public void AddTransition(DynamicStateTransition<TContext> transition, string sourceType, string targetType) {
		Transition newTransition = new Transition();
		newTransition.sourceStateType = sourceType;
		newTransition.targetStateType = targetType;
		newTransition.transitionState = transition;
		this._transitionsList.Add(newTransition);
		transition.SetMachine(this, this._context);
	}

	public void AddGlobalTransition(DynamicStateTransition<TContext> transition, string targetType) {
		// A null source makes the transition apply from any state.
		AddTransition(transition, null, targetType);
	}

	public void ChangeState(string stateName) {
		// Before any state has been entered, the guard is skipped and a request replaces the
		// initial one. After that, a request made while one is pending is dropped.
		if (this._currentStateType != null && this._currentStateType != this._newStateType) {
			Debug.LogWarning("State change ignored. State machine is already performing an state change");
		} else {
			this._newStateType = stateName;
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

				// A null source type matches whatever state is current.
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
			DynamicState<TContext> newState;
			if (_statesMap.TryGetValue(_newStateType, out newState)) {
				if (_currentState != null) { 
					_currentState.End();
				}

				// The transition's Start and End run back to back, after the old state's End and
				// before the new state's Start.
				if (_currentTransitionIdx >= 0) {
					this._transitionsList[_currentTransitionIdx].transitionState.Start();
					this._transitionsList[_currentTransitionIdx].transitionState.End();
				}

				if (newState != null) { 
					newState.Start();
				}

				// Making current equal to pending closes the change, so new requests and
				// CheckTransitions are accepted again.
				_currentStateType = _newStateType;
				_currentState = newState;
				_currentTransitionIdx = -1;
			} else {
				// An unregistered name cancels the change and its transition, and the current state
				// keeps running.
				_newStateType = _currentStateType;
				_currentTransitionIdx = -1;
			}
		}
		if (_currentState != null) { 
			_currentState.Update(deltaTime);
		}
		// Reason runs after Update, so a change it requests is applied at the start of the next
		// Update.
		if (_currentState != null) { 
			_currentState.Reason();
		}
	}
	#endregion
}
} // namespace
