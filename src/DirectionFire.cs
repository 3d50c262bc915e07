/// <summary>
/// The side an archer fires towards; BowScript's Facing gives 1 for Right, -1 for Left.
/// </summary>
public enum DirectionFire
{
    Left,
    Right
}
