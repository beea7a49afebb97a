using GalneLor.StatesSystem;

/// <summary>
/// The rebels' part of a turn: their actions are generated, the turn is resolved and saved, and the
/// machine goes back to the player.
/// </summary>
public class ProcessActionPlayState : AnyState<PlayMainState>
{
    public override void Start()
    {
        GameManager.Instance.OnTurnProcessed += OnTurnProcessed;
        GameManager.Instance.GenerateIATurnActions();
        GameManager.Instance.ProcessTurn();
    }

    public override void End()
    {
        GameManager.Instance.OnTurnProcessed -= OnTurnProcessed;
    }

    private void OnTurnProcessed()
    {
        GameManager.Instance.AutosaveGame();
        _machine.ChangeState();
    }
}
