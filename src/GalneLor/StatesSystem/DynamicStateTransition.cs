/*
 * Base for DynamicStateMachine transitions. CheckTransitions polls Condition, and once one is
 * chosen, Update calls its Start then End between the old state's End and the new state's Start.
 */
using UnityEngine;

namespace GalneLor.StatesSystem {
public abstract class DynamicStateTransition<TContext> {
	#region Protected Attributes
	protected TContext _context;
	protected DynamicStateMachine<TContext> _machine;
	#endregion
	
	#region IState implementation
	public abstract void Start();
	public abstract void End();
	public abstract bool Condition();
	#endregion
	
	#region Constructor / Destructor
	protected DynamicStateTransition() { }
	#endregion
	
	#region Friend Methods
	internal void SetMachine(DynamicStateMachine<TContext> machine, TContext context) {
		this._context = context;
		this._machine = machine;
	}
	#endregion
}
} // namespace
