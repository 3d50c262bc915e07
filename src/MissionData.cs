/// <summary>
/// Serializable mission record: text lines, gold, score, count and a DailyMission.
/// </summary>
[System.Serializable]
public class MissionData
{
    public string[] mission;
    public int gold;
    public int score;
    public int countMission;
    public DailyMission dailyMission;
}
