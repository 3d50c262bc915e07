/// <summary>
/// A serializable pair of levels, startLv and endLv, for one black list.
/// </summary>
[System.Serializable]
public class BlackList
{
    public int startLv;
    public int endLv;
}
