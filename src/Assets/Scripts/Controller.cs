/// <summary>
/// Holds one shared player, item library and battle, all created by the static constructor; each
/// Load overload replaces only the player and leaves items and battle untouched.
/// </summary>
public static class Controller
{
    public static MainPlayer User;
    public static Items Items;
    public static Battle Battle;
    static Controller()
    {
        Items = new Items();
        Battle = new Battle();
        User = new MainPlayer();
    }

    public static void Load()
    {
        User = new MainPlayer();
    }

    public static void Load(string name, bool sex, string dieMessage)
    {
        User = new MainPlayer(name, sex, dieMessage);
    }
}
