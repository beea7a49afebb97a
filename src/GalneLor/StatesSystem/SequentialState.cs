/*
 * Base for SequentialStateMachine steps. The machine calls SetMachine when the state is added or
 * inserted, Start and End when it enters and leaves the state, and Update then Reason each tick.
 */
using UnityEngine;

namespace GalneLor.StatesSystem {
public abstract class SequentialState<TContext> : IState<TContext> {
	#region Protected Attributes
	protected TContext _context;
	protected SequentialStateMachine<TContext> _machine;
	#endregion
	
	#region IState implementation
	public abstract void Start();
	public abstract void End();
	public abstract void Update(float deltaTime);
	public abstract void Reason();
	#endregion
	
	#region Constructor / Destructor
	protected SequentialState() { }
	#endregion
	
	#region Friend Methods
	internal void SetMachine(SequentialStateMachine<TContext> machine, TContext context) {
		this._context = context;
		this._machine = machine;
	}
	#endregion
}
} // namespace
