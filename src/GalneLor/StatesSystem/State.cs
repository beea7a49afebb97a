/*
 * Base for StateMachine states, which are registered by runtime type. AddState calls SetMachine;
 * the machine then calls Start and End on entry and exit, and Update then Reason each tick.
 */
using UnityEngine;

namespace GalneLor.StatesSystem {
public abstract class State<TContext> {
	#region Protected Attributes
	protected TContext _context;
	protected StateMachine<TContext> _machine;
	#endregion

	#region IState implementation
	public abstract void Start();
	public abstract void End();
	public abstract void Update(float deltaTime);
	public abstract void Reason();
	#endregion

	#region Constructor / Destructor
	protected State() { }
	#endregion

	#region Friend Methods
	internal void SetMachine(StateMachine<TContext> machine, TContext context) {
		this._context = context;
		this._machine = machine;
	}
	#endregion
}
} // namespace
