/// <summary>
/// Event info passed to OnGameEvent handlers.
/// </summary>
public class GameEvent : System.EventArgs
{
}
