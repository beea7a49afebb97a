/*
 * A sequential state that does nothing in any of its four lifecycle calls.
 */
using UnityEngine;

using GalneLor.StatesSystem;

public class EmptySequentialState<TContext> : SequentialState<TContext> {

	public override void Start() {}
	public override void End() {}
	public override void Update(float deltaTime) {}
	public override void Reason() {}

}
