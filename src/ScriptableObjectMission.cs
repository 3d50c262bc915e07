/*
 * ScriptableObject asset holding a list of DayMission entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptableObjectMission : ScriptableObject
{
    public List<DayMission> dataMissions;
}
