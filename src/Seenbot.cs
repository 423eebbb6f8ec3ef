/// <summary>
/// Seen flags shared by all bots of one type: set while a bot of that type is frozen.
/// </summary>
public class Seenbot
{
    public static bool knight;
    public static bool ghost;
    public static bool bear;
    public static bool corpse;
}
