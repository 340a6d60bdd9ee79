// The player's level side: the derby scenes and the cars and fighters they spawn.
static class Levels
{
    public static void Register()
    {
    }
}
