// Stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform): no sign-in service here; see README.
using System;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public void SignOut() => Console.WriteLine("[PlayGames] SignOut");
    }
}
