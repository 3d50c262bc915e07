/// <summary>
/// Match phases; GameController starts in StartGame, and StickMan moves only in RunningGame.
/// </summary>
public enum StateGame
{
    StartGame,
    RunningGame,
    EndGame
}
