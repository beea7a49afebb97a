namespace GalneLor.StatesSystem {
/// <summary>
/// What a state may ask of the machine that runs it.
/// </summary>
public interface IStateMachine<TContext> {
	void ChangeState();
}
} // namespace
