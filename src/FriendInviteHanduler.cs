/// <summary>
/// A cached Facebook friend entry; only the type of SingletonManager.CachedFriendsList.
/// </summary>
public class FriendInviteHanduler
{
}
