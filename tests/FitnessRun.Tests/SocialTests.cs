using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Facebook.Unity;
using Firebase.Messaging;
using FitnessRun.GameServer;
using FitnessRun.UI;
using FitnessRunPlayer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    /// <summary>Jobs I1, I2, I4-I7: lobby, friend challenges and sharing, from the main menu as the player builds it.</summary>
    public class SocialTests
    {
        /// <summary>
        /// Its Requests list is what the assertions read to see which API calls the menu made and
        /// with which parameters.
        /// </summary>
        private readonly Server server;

        public SocialTests()
        {
            Engine.Reset();
            PhotonNetwork.Reset();
            server = TestServer.Use();
            Engine.RegisterScene("MainMenu", MainMenu.Build);
        }

        /// <summary>
        /// Blocking GET on rest.php with the method name and extra parameters appended as given,
        /// returning only the responseMsg part of the reply.
        /// </summary>
        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query).Result)["responseMsg"]; }

        /// <summary>Registers a user on the server stand-in: its id and token.</summary>
        private (int, string) Register(string name)
        {
            // A random GUID in the e-mail keeps two registrations of the same name from sharing an
            // address.
            JToken msg = Call("user.register&password=pw&gender=1&name=" + name + "&email_id=" + Guid.NewGuid().ToString("N") + "@run.example");
            return ((int)msg["user_info"]["user_id"], (string)msg["access_token"]);
        }

        /// <summary>Opens the main menu signed in as a new user named ann.</summary>
        private MainMenuController Open()
        {
            return TestServer.OpenMenu("ann");
        }

        /// <summary>Picks the mode, 800 m and Semi-Pro, and taps GO with the GPS on.</summary>
        private static void Go(MainMenuController menu, string mode)
        {
            // The 800 and 2 chosen here come back as distance and difficulty_level in the requests
            // later tests check. Three frames let the GO tap's work run.
            Engine.Find("GameModeSelection").GetComponent<GameModeController>().OnModeSelectionButtonClicked(mode);
            menu.OnSelectTrackButtonClicked(800);
            menu.OnUserLevelSelection(2);
            Input.location.Start(5f, 0f);
            menu.OnGoButtonClicked();
            Engine.RunFrames(3);
        }

        /// <summary>
        /// Params of the newest request of this method sent under the signed-in user's id; requests
        /// made as another user, such as bob, are skipped.
        /// </summary>
        private Dictionary<string, string> Last(string method) { return server.Requests.LastOrDefault(r => r.Method == method && r.Params["userId"] == ServerAPIManager.Instance.userID.ToString()).Params; }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }
        private static string Text(string name) { return Engine.Find(name).GetComponent<Text>().text; }
        private static string Alert() { return Shown("AlertPopup") ? Text("AlertText") : null; }

        /// <summary>
        /// Random match: after GO the menu joins a room, asks for a random game with the chosen
        /// distance, level and gender, and the lobby counts players as they arrive.
        /// </summary>
        [Fact]
        public void RandomLobbyJoinsTheGamesRoomUnderTheUsersNameAndStartsTheRaceWithASecondPlayer()
        {
            MainMenuController menu = Open();
            Go(menu, "SingleRunVsOther");
            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 5));
            // Go sets no gender; the "1" expected here comes from the signed-in user.
            Assert.Equal(("800", "2", "1"), (Last("user.getRandom")["distance"], Last("user.getRandom")["difficulty_level"], Last("user.getRandom")["gender"]));
            Assert.Equal(("USER VS USER", "Room Id : " + SingletonManager.Instance.gameID, "ann"), (Text("LobbyMode"), Text("LobbyRoom"), PhotonNetwork.player.NickName));
            // After ten simulated seconds alone the lobby is expected to read one of eight players
            // and 20 seconds left.
            Engine.RunSeconds(10);
            Assert.Equal(("Player(1 / 8)", "20 Seconds"), (Text("LobbyPlayers"), Text("LobbyTime")));

            // A second player updates the count within one frame, and the race scene is expected
            // within 25 seconds.
            PhotonNetwork.AddRemotePlayer("bob");
            Engine.RunFrames(1);
            Assert.Equal("Player(2 / 8)", Text("LobbyPlayers"));
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "GamePlay", 25));

        }

        /// <summary>
        /// Alone, the lobby gives up within 35 seconds, closes its game on the server and leaves
        /// the room; retry then starts a game with a new id.
        /// </summary>
        [Fact]
        public void AloneTheLobbyClosesTheGameOffersRetryAndLeavingAsksThenRemovesTheUser()
        {
            MainMenuController menu = Open();
            Go(menu, "SingleRunVsOther");
            Assert.True(Engine.RunUntil(() => Text("LobbyTitle") == "Oops No Player Found...", 35));
            int first = SingletonManager.Instance.gameID;
            Assert.Equal(first.ToString(), Last("game.close")["game_id"]);
            Assert.True(Shown("RetryButtonGroup") && Shown("LobbyBack") && PhotonNetwork.room == null);

            menu.matchMakingPanel.GetComponent<RandomUserCall>().RetryButton();
            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 5));
            Assert.NotEqual(first, SingletonManager.Instance.gameID);
            Assert.False(Shown("RetryButtonGroup"));

            // The first Escape opens the exit prompt and the second closes it without leaving the
            // room; only GoBack followed by Yes leaves.
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(2);
            Assert.True(Shown("ExitLobby-PopUp"));
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(2);
            Assert.False(Shown("ExitLobby-PopUp"));
            Assert.True(PhotonNetwork.room != null);

            var lobby = menu.matchMakingPanel.GetComponent<RandomUserCall>();
            lobby.GoBack();
            lobby.OnClickYesButton();
            Assert.True(Engine.RunUntil(() => !menu.matchMakingPanel.activeSelf && Last("game.removeUser") != null, 5));
            Assert.Equal(SingletonManager.Instance.gameID.ToString(), Last("game.removeUser")["game_id"]);
            Assert.Null(PhotonNetwork.room);
            Assert.DoesNotContain(BackBtnController.Instance.screenHolder, s => s.name == "MatchMaking" || s.name == "ExitLobby-PopUp");
        }

        /// <summary>
        /// The test expects the minute to count from the last false call: no alert 59 seconds after
        /// it, "Try Again" by 61, though 84 seconds had already passed since the first call.
        /// </summary>
        [Fact]
        public void AConnectionErrorWithoutAMatchLeavesAfterAMinuteWithTryAgain()
        {
            MainMenuController menu = Open();
            Go(menu, "SingleRunVsOther");
            var lobby = menu.matchMakingPanel.GetComponent<RandomUserCall>();
            lobby.NoMatchFoundCall(false);
            lobby.NoMatchFoundCall(true);
            Engine.RunSeconds(25);
            lobby.NoMatchFoundCall(false);
            Engine.RunSeconds(59);
            Assert.Null(Alert());
            Engine.RunSeconds(2);
            Assert.Equal("Try Again", Alert());
        }

        /// <summary>
        /// A token delivered four seconds after opening is sent as android_push_token. The invite
        /// looks the game up with join_room 2; accepting looks it up again with join_room 1 and
        /// joins that game's room on its 1500 m track.
        /// </summary>
        [Fact]
        public void APushedChallengeRegistersTheTokenShowsTheInviteAndAcceptingOpensTheFriendsLobby()
        {
            MainMenuController menu = Open();
            Engine.RunSeconds(4);
            FirebaseMessaging.DeliverToken("device-token-1");
            Assert.True(Engine.RunUntil(() => Last("user.update")?.GetValueOrDefault("android_push_token") == "device-token-1", 5));

            (int bob, string token) = Register("bob");
            var game = (string)Call("game.create&type=3&distance=1500&difficulty_level=3&gender=1&userId=" + bob + "&accessToken=" + token)["game_id"];
            FirebaseMessaging.DeliverMessage(new Dictionary<string, string> { { "name", "bob" }, { "distance", "1500" }, { "difficulty", "3" }, { "gameid", game } });
            Assert.True(Engine.RunUntil(() => Shown("NotificationAlert"), 5));
            Assert.Equal("bob has invited you for a challenge in 1500 m race!", Text("NotificationAlertTitle"));
            Assert.Equal("2", Last("game.getDetail")["join_room"]);

            menu.InviteAccept();
            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 5));
            Assert.Equal(("1", game), (Last("game.getDetail")["join_room"], Last("game.getDetail")["game_id"]));
            Assert.Equal(("USER VS FRIENDS", "Room Id : " + game, 1500f), (Text("LobbyMode"), Text("LobbyRoom"), SingletonManager.Instance.trackSelected));
            Assert.False(Shown("NotificationAlert"));
        }

        /// <summary>
        /// A game closed after the invite alerts only on accepting, a game that is over alerts as
        /// soon as the push arrives, and an unknown id alerts on accepting. Declining leaves no
        /// stored friend-game info.
        /// </summary>
        [Fact]
        public void ChallengesThatEndedClosedOrNeverExistedAlertAndDecliningForgetsThem()
        {
            MainMenuController menu = Open();
            Engine.RunSeconds(4);
            (int bob, string token) = Register("bob");
            string mine = "&userId=" + bob + "&accessToken=" + token, game = (string)Call("game.create&type=3&distance=400&difficulty_level=1&gender=1" + mine)["game_id"];
            Action<string> push = id => FirebaseMessaging.DeliverMessage(new Dictionary<string, string> { { "name", "bob" }, { "distance", "400" }, { "difficulty", "1" }, { "gameid", id } });

            push(game);
            Assert.True(Engine.RunUntil(() => Shown("NotificationAlert"), 5));
            Call("game.close&game_id=" + game + mine);
            menu.InviteAccept();
            Assert.True(Engine.RunUntil(() => Alert() != null, 5));
            Assert.Equal("The Challenge invitation has Closed!", Alert());
            menu.AlertPop.GetComponent<AlertController>().OnOkButtonClicked();

            Call("game.over&game_id=" + game + mine);
            push(game);
            Assert.True(Engine.RunUntil(() => Alert() != null, 5));
            Assert.Equal("The Challenge invitation has expired!", Alert());
            menu.AlertPop.GetComponent<AlertController>().OnOkButtonClicked();

            push("999");
            menu.InviteAccept();
            Assert.True(Engine.RunUntil(() => Alert() != null, 5));
            Assert.Equal("Invalid game id", Alert());

            menu.InviteCancel();
            Assert.Empty(SingletonManager.Instance.SingleRunVsFriendsGameInfo);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>
        /// With login failing, GO shows no invite panel; after a successful login it opens and
        /// stays open even once the session is logged out.
        /// </summary>
        [Fact]
        public void FriendsGoSignsInToFacebookThenThePickerCreatesTheGamePushesTheInvitesAndOpensTheLobby()
        {
            MainMenuController menu = Open();
            Go(menu, "SingleRunVsFriends");
            Assert.False(Shown("FacebookFriendInvitePanel"));

            FB.LoginSucceeds = true;
            menu.OnGoButtonClicked();
            FB.LoginSucceeds = false;
            FB.LogOut();
            Assert.True(Shown("FacebookFriendInvitePanel"));
            // Comma-separated ids, spaces allowed, yield one notification.fbPush each in the order
            // typed, carrying the invite text and JSON data whose gameid is the created type 3
            // game.
            Engine.Find("FriendIds").GetComponent<InputField>().text = "1001, 1002";
            menu.facebookInviteScreen.GetComponent<FrientInviteManager>().OnClickInvite();
            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 5));

            Assert.Equal(("3", "800", "2"), (Last("game.create")["type"], Last("game.create")["distance"], Last("game.create")["difficulty_level"]));
            var pushes = server.Requests.Where(r => r.Method == "notification.fbPush" && r.Params["userId"] == ServerAPIManager.Instance.userID.ToString()).ToList();
            Assert.Equal(new[] { "1001", "1002" }, pushes.Select(p => p.Params["facebook_id"]));
            Assert.Equal("ann has invited you for a challenge in 800 m race!", pushes[0].Params["message"]);
            Assert.Equal(SingletonManager.Instance.gameID.ToString(), (string)JObject.Parse(pushes[0].Params["data"])["gameid"]);
            Assert.Equal(("USER VS FRIENDS", "MatchMaking"), (Text("LobbyMode"), BackBtnController.Instance.screenHolder.Last().name));
            Assert.False(Shown("FacebookFriendInvitePanel"));
        }

        /// <summary>
        /// Sharing uploads first, then opens Facebook's sharer page with the escaped share address
        /// on the test server as its u parameter.
        /// </summary>
        [Fact]
        public void ShareFromTheLeaderboardUploadsThenOpensFacebooksSharePage()
        {
            MainMenuController menu = Open();
            menu.OnLeaderBoardClick();
            Engine.Find("InteractionPanel").GetComponent<FbShare_UploadController>().CallFbShareApi();
            Assert.True(Engine.RunUntil(() => Application.OpenedUrls.Count > 0, 5));
            Assert.StartsWith("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(server.BaseUrl + "/share/"), Application.OpenedUrls[0]);
        }
    }
}
