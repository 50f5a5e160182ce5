/// <summary>
/// Shared static integer values for bullet, player, Enemy and LuckBox, changeable at runtime.
/// </summary>
public class Layer
{
    public static int bullet = 8;
    public static int player = 9;
    public static int Enemy = 10;
    public static int LuckBox = 17;
}
