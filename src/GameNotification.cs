/// <summary>
/// A friend's challenge as the push message carries it: who invites, the distance, the difficulty
/// and the game to join.
/// </summary>
public class GameNotification
{
    public string name;
    public string distance;
    public string difficulty;
    public string gameId;
}
