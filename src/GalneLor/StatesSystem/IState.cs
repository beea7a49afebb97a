namespace GalneLor.StatesSystem {
/// <summary>
/// A state that a machine starts, updates, asks to reason and ends.
/// </summary>
public interface IState<TContext> {
	void Start();
	void End();
	void Update(float deltaTime);
	void Reason();
}
} // namespace
