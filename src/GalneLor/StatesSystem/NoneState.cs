/*
 * Sealed no-op State; StateMachine registers one as the initial state when given none.
 */
using UnityEngine;

namespace GalneLor.StatesSystem {
public sealed class NoneState<TContext> : State<TContext> {
	public override void Start() {}
	public override void End() {}
	public override void Update(float deltaTime) {}
	public override void Reason() {}
}
} // namespace
