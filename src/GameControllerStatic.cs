/// <summary>
/// Keeps the chosen level across scene loads: the map and mine scenes load this level.
/// </summary>
public static class GameControllerStatic
{
    public static byte CurLevel;
}
