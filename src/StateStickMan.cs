/// <summary>
/// Stick man state; StickManAnimation.OnStart resets it to Idle each start.
/// </summary>
public enum StateStickMan
{
    Idle,
    Shooting
}
