/// <summary>
/// Serializable pair of two strings, named slot and region.
/// </summary>
[System.Serializable]
public class SlotRegionPair
{
    public string slot;
    public string region;
}
