/*
 * Base for DynamicStateMachine states. The machine calls SetMachine when the state is added, Start
 * and End on entry and exit, and Update then Reason each tick.
 */
using UnityEngine;

namespace GalneLor.StatesSystem {
public abstract class DynamicState<TContext> {
	#region Protected Attributes
	protected TContext _context;
	protected DynamicStateMachine<TContext> _machine;
	#endregion

	#region IState implementation
	public abstract void Start();
	public abstract void End();
	public abstract void Update(float deltaTime);
	public abstract void Reason();
	#endregion

	#region Constructor / Destructor
	protected DynamicState() { }
	#endregion

	#region Friend Methods
	internal void SetMachine(DynamicStateMachine<TContext> machine, TContext context) {
		this._context = context;
		this._machine = machine;
	}
	#endregion
}
} // namespace
