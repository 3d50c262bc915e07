/// <summary>
/// Gift state; Idle, the first member, is any unset field's default.
/// </summary>
public enum StateGift
{
    Idle,
    Open
}
