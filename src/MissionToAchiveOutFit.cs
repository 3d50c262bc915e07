// Each member but None names the saved counter its mission checks: "Level", "MaxGold",
// "HeadshotCount", "PlayModeCampainNTime", "PlayMode2PlayerNTime", "WinAbsoluteNTime", "ShareGameNTime".
public enum MissionToAchiveOutFit
{
    None,
    ReachLevel,
    Earngold,
    HeadShot,
    PlayModeCampainNTime,
    PlayMode2PlayerNTime,
    WinAbsoluteNTime,
    ShareGameNTime
}
