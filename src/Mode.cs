// The campaign is started as Endless; Mode1 and Normal name the same state where it is tested.
public enum Mode
{
    Endless,
    PvP,
    Mode1 = Endless,
    Normal = Endless
}
