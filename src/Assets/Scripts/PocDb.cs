public static class PocDb
{
    // Fills Battle.PocLib as BotDb fills Battle.BotLib; no entries are known, and nothing reads them.
    public static void Load()
    {
    }
}
