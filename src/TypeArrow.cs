/// <summary>
/// Arrow kinds; Normal, the first member, is any unset field's default.
/// </summary>
public enum TypeArrow
{
    Normal,
    Bomb,
    Ice,
    Fire
}
