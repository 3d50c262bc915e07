/// <summary>
/// An empty serializable class; it holds no fields or behaviour.
/// </summary>
[System.Serializable]
public class Boss
{
}
