/// <summary>
/// Advance flags shared by all bots of one type: while set, that type only moves forward, toward
/// the office.
/// </summary>
public class Activebot
{
    public static bool knight;
    public static bool ghost;
    public static bool bear;
    public static bool corpse;
}
