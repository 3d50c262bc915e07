/// <summary>
/// The kinds of daily mission, from buying the VIP pack to completing every mission.
/// </summary>
public enum DailyMission
{
    BuyVipPack,
    Earngold,
    PlayMode2PlayerNTime,
    PlayModeCampainNTime,
    ReachLevel,
    ShareGameNTime,
    UnlockBow,
    UnlockNBow,
    UnlockNOutfit,
    UnlockOutfit,
    UseNHeal,
    UseNShield,
    WinAbsoluteNTime,
    CompleteAllMission
}
