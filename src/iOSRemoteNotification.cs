/// <summary>
/// Tells the notification layer whether the player is in a race.
/// </summary>
public static class iOSRemoteNotification
{
    public static bool isInRace;

    public static void InRace()
    {
        isInRace = true;
    }

    public static void OutRace()
    {
        isInRace = false;
    }
}
