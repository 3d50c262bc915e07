/*
 * A serializable day of missions: a list of MissionData entries.
 */
using System.Collections.Generic;

[System.Serializable]
public class DayMission
{
    public List<MissionData> mission;
}
