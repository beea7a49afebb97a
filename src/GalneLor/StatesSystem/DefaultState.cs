/*
 * A State whose Start, End, Update and Reason all do nothing.
 */
using UnityEngine;

namespace GalneLor.StatesSystem {
public class DefaultState<TContext> : State<TContext> {
	public override void Start() {}
	public override void End() {}
	public override void Update(float deltaTime) {}
	public override void Reason() {}
}
} // namespace
