using UnityEngine;

namespace GalneLor.StatesSystem {
/// <summary>
/// Optional base for IState states that need the machine and context. SequentialStateMachine calls
/// SetMachine only for states deriving from this class or from SequentialState.
/// </summary>
public class AnyState<TContext> : IState<TContext> {
	#region Protected Attributes
	protected TContext _context;
	protected IStateMachine<TContext> _machine;
	#endregion

	#region Public Methods
	/// <summary>
	/// Called by the machine when the state is added, so both fields are unset in the constructor.
	/// </summary>
	internal void SetMachine(IStateMachine<TContext> machine, TContext context) {
		this._context = context;
		this._machine = machine;
	}
	#endregion

	#region IState implementation
	public virtual void Start() {}
	public virtual void End() {}
	public virtual void Update(float deltaTime) {}
	public virtual void Reason() {}
	#endregion
}
} // namespace
