/*
 * Each test registers users and saves games on its own Server over HTTP, then signs the main menu
 * in as one of them and checks the leaderboard's rows, the user's own bar, which panels and tabs
 * show, and the leaderboard requests sent. The constructor starts that server and points the
 * game's API host at it, and Dispose stops it. Call and User set up the server's data directly.
 * Open and Tap drive the menu. Tap keeps only the requests sent during one action whose method
 * starts with "leaderboard.", so asserting Single on them fails if an action sends two requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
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
    /// <summary>Jobs D1-D3: the main menu's leaderboards as the player builds them, on a game-server stand-in of their own (saved games only from here).</summary>
    public class LeaderBoardTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts and stops a server of its
        /// own.
        /// </summary>
        private readonly Server server = new Server();

        public LeaderBoardTests()
        {
            Engine.Reset();
            server.Start();
            // The host mapping has to be set before the MainMenu scene loads and sends its first
            // requests, so it is set here rather than in Open.
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=" + server.BaseUrl);
            Engine.RegisterScene("MainMenu", MainMenu.Build);
        }

        public void Dispose() { server.Stop(); }

        /// <summary>
        /// Returns only the responseMsg part of the reply, and blocks on .Result until the server
        /// answers.
        /// </summary>
        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query).Result)["responseMsg"]; }

        /// <summary>Registers a user; each (distance, difficulty, gender, laps_time, medal, point) is a game created and saved by that user.</summary>
        private JToken User(string name, int gender, params (int, int, int, int, int, int)[] games)
        {
            // The email is built from the name, so two users with the same name in one test would
            // share an email.
            JToken msg = Call("user.register&password=pw&gender=" + gender + "&name=" + name + "&email_id=" + name + "@run.example");
            // The user's id and token are appended to each game call, so the games are created and
            // saved as this user.
            string me = "&userId=" + msg["user_info"]["user_id"] + "&accessToken=" + msg["access_token"];
            foreach (var (distance, difficulty, g, laps, medal, point) in games)
            {
                // The game is created with the tuple's distance, difficulty and gender, and the
                // board filters on all three: a 400 m game with gender 2 never appears on the male
                // 400 m board.
                JToken game = Call("game.create&type=1&distance=" + distance + "&difficulty_level=" + difficulty + "&gender=" + g + me)["game_id"];
                // laps_time is in milliseconds, as the time board shows it: 83500 is
                // "00:01:23.500" and 90000 is "00:01:30".
                Call("game.save&round_id=1&speed=15&best_speed=18&laps_time=" + laps + "&medal=" + medal + "&point=" + point + "&game_id=" + game + me);
            }
            return msg;
        }

        /// <summary>Signs in as the user, opens the menu and taps the leaderboard button.</summary>
        private MainMenuController Open(JToken user)
        {
            // The singleton is given the id, token and name directly, so no sign-in request runs
            // before the menu loads.
            ServerAPIManager.Instance.userID = (int)user["user_info"]["user_id"];
            ServerAPIManager.Instance.accessToken = (string)user["access_token"];
            ServerAPIManager.Instance.userName = (string)user["user_info"]["name"];
            SceneManager.LoadScene("MainMenu");
            // Three frames let the menu's startup run before the leaderboard button is tapped.
            Engine.RunFrames(3);
            return Tap(() => UIManager.Instance.mainMenuController.OnLeaderBoardClick()).menu;
        }

        /// <summary>Does a tap, waits for the board to load; the leaderboard requests it sent.</summary>
        private (MainMenuController menu, List<Dictionary<string, string>> sent) Tap(Action tap)
        {
            // The request count before the tap marks where this action's requests begin.
            int before = server.Requests.Count;
            tap();
            // The 0.2 s wait comes before polling, giving the board time to show its loading
            // object before the check that it has gone.
            Engine.RunSeconds(0.2f);
            Assert.True(Engine.RunUntil(() => !Engine.Find("LeaderBoardLoading").activeSelf));
            Engine.RunFrames(1);
            // Any exception the engine caught during the load fails the test here, even if the
            // rows look right.
            Assert.Empty(Engine.Exceptions);
            // Only the parameters of leaderboard.* requests are kept; requests of other kinds sent
            // during the tap are ignored.
            return (UIManager.Instance.mainMenuController, server.Requests.Skip(before).Where(r => r.Method.StartsWith("leaderboard.")).Select(r => r.Params).ToList());
        }

        private static LeaderBoardController Board() { return Engine.Find("LeaderBoardPanel").GetComponent<LeaderBoardController>(); }
        private static Toggle Toggle(string name) { return Engine.Find(name).GetComponent<Toggle>(); }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }

        /// <summary>The texts of an object's cells, or of each row of a grid.</summary>
        private static string Cells(Transform row) { return string.Join(" ", row.Cast<Transform>().Select(c => c.GetComponent<Text>()?.text).Where(t => t != null)); }
        /// <summary>
        /// Each child of the grid becomes one string of its Text cells joined by spaces; cells
        /// without a Text are skipped.
        /// </summary>
        private static string[] Rows(string grid) { return Engine.Find(grid).transform.Cast<Transform>().Select(Cells).ToArray(); }

        [Fact]
        public void MedalBoardRanksByPointsWithOwnBarAndAnEmptyDistanceShowsNoData()
        {
            // The columns read rank, name, counts of medals 1, 2 and 3, then points. For example,
            // Bob's two 400 m games give medal 1 once, medal 2 once and 10 + 6 = 16 points, which
            // ranks him above Ann (10) and Me (3).
            User("Ann", 1, (400, 1, 1, 90000, 1, 10), (800, 2, 1, 90000, 1, 10));
            User("Bob", 1, (400, 1, 1, 80000, 1, 10), (400, 1, 1, 85000, 2, 6));
            // Me's second game has gender 2, so it is left off this male board: Me shows only one
            // medal 3 and 3 points.
            JToken me = User("Me", 1, (400, 1, 1, 95000, 3, 3), (400, 1, 2, 95000, 1, 10));
            Open(me);
            Assert.True(Shown("MedalsPanel"));
            Assert.Equal(new[] { "1 Bob 1 1 0 16", "2 Ann 1 0 0 10", "3 Me 0 0 1 3" }, Rows("Rows400"));
            // The user's own bar repeats the user's own row from the board.
            Assert.Equal("3 Me 0 0 1 3", Cells(Engine.Find("UserStatus").transform));
            Assert.False(Shown("NoDataAvailable"));
            Assert.True(Shown("Tab400On"));

            var (_, sent) = Tap(() => Board().OnClickDistance(1500));
            // The tap must send exactly one medal request for 1500 m, with the toggles still at
            // their defaults, difficulty 1 and gender 1.
            Assert.Equal(new[] { "leaderboard.getMedalBased", "1500", "1", "1" }, new[] { "methodName", "distance", "difficulty_level", "gender" }.Select(k => sent.Single()[k]));
            Assert.True(Shown("NoDataAvailable"));
            Assert.True(Shown("Distance1500MPanel") && !Shown("Distance400MPanel") && Shown("Tab1500On") && !Shown("Tab400On"));
            Assert.Empty(Rows("Rows1500"));
            // With no rows, the own bar shows one dash for each of its six columns.
            Assert.Equal("- - - - - -", Cells(Engine.Find("UserStatus").transform));
        }

        [Fact]
        public void TimeBoardRanksEachUsersBestTimeAndTheOwnBarStaysBlankWithoutOwnRun()
        {
            User("Ann", 1, (400, 1, 1, 90000, 1, 10));
            User("Bob", 1, (400, 1, 1, 85000, 2, 6), (400, 1, 1, 83500, 0, 0));
            User("Dee", 2, (400, 1, 2, 70000, 0, 0));
            JToken me = User("Me", 1, (800, 1, 1, 95000, 3, 3));
            Open(me);
            var (_, sent) = Tap(() => Board().OnClickTimeBasedLeaderBoard());
            Assert.Equal("leaderboard.getTimeBased", sent.Single()["methodName"]);
            Assert.True(Shown("TimesPanel") && !Shown("MedalsPanel") && Shown("TimeTabOn") && Shown("TimeUserStatus") && !Shown("UserStatus"));
            // Only each user's best time is listed: Bob's 83500 beats his 85000. Dee's run is left
            // out because her game has gender 2, and Me's run is on the 800 m board.
            Assert.Equal(new[] { "1 Bob 00:01:23.500", "2 Ann 00:01:30" }, Rows("TimeRows400"));
            // Me has no 400 m run, so the three-column time bar stays as dashes.
            Assert.Equal("- - -", Cells(Engine.Find("TimeUserStatus").transform));

            Tap(() => Board().OnClickTimeOfDistance(800));
            Assert.Equal(new[] { "1 Me 00:01:35" }, Rows("TimeRows800"));
            Assert.Equal("1 Me 00:01:35", Cells(Engine.Find("TimeUserStatus").transform));

            // Female on the medal view, then Times before its reply: the women's empty medal board does not answer into the time view.
            Tap(() => Board().OnClickMedalsBasedLeaderBoard());
            // The gender toggle and the Times tab happen in one tap, so the female time board, not
            // the empty medal reply, must be what fills TimeRows400 (Dee at 70000 ms, "00:01:10").
            Tap(() => { Toggle("FemaleToggle").isOn = true; Board().OnClickTimeBasedLeaderBoard(); });
            Assert.Equal(new[] { "1 Dee 00:01:10" }, Rows("TimeRows400"));
            Assert.False(Shown("NoDataAvailable"));
        }

        [Fact]
        public void DifficultyAndGenderTogglesReloadTheShownBoardWithOneRequestEvenAfterReopening()
        {
            User("Ann", 1, (400, 2, 1, 90000, 1, 10));
            User("Cat", 2, (400, 1, 2, 99000, 2, 6));
            MainMenuController menu = Open(User("Me", 1));
            // Me saved no games, and no other male amateur user has a 400 m game, so the default
            // board is empty.
            Assert.True(Shown("NoDataAvailable"));
            Assert.True(Toggle("MaleToggle").isOn && Toggle("AmateurToggle").isOn);
            menu.OnHomeClick();
            // Reopening after Home must send one request, not one per earlier opening.
            Assert.Single(Tap(() => menu.OnLeaderBoardClick()).sent);

            // Each step is a toggle, the difficulty and gender it must request, and the expected
            // 400 m rows. Semi-pro male shows Ann (medal 1, 10 points), semi-pro female shows
            // nobody, and amateur female shows Cat (medal 2, 6 points).
            foreach (var (toggle, difficulty, gender, rows) in new[] { ("SemiProToggle", "2", "1", new[] { "1 Ann 1 0 0 10" }), ("FemaleToggle", "2", "2", new string[0]),
                ("AmateurToggle", "1", "2", new[] { "1 Cat 0 1 0 6" }) })
            {
                // Single fails if switching a toggle (and, through its group, switching another
                // off) sends more than one request.
                var sent = Tap(() => Toggle(toggle).isOn = true).sent.Single();
                Assert.Equal((difficulty, gender), (sent["difficulty_level"], sent["gender"]));
                Assert.Equal(rows, Rows("Rows400"));
                Assert.Equal(rows.Length == 0, Shown("NoDataAvailable"));
            }
            // Switching a toggle of a group on switches the others off, so SemiPro and Male are
            // off by now.
            Assert.False(Toggle("SemiProToggle").isOn || Toggle("MaleToggle").isOn);

            Tap(() => Board().OnClickTimeBasedLeaderBoard());
            // On the time view, Pro must request difficulty 3 while the female gender chosen
            // earlier stays.
            var time = Tap(() => Toggle("ProToggle").isOn = true).sent.Single();
            Assert.Equal(("leaderboard.getTimeBased", "3", "2"), (time["methodName"], time["difficulty_level"], time["gender"]));

            // Reopened, the board is the amateur one again, and so is its toggle: Pro reloads it.
            menu.OnHomeClick();
            Assert.Equal("1", Tap(() => menu.OnLeaderBoardClick()).sent.Last()["difficulty_level"]);
            Assert.True(Toggle("AmateurToggle").isOn && !Toggle("ProToggle").isOn);
            // In this stub, setting isOn to the value it already has does nothing, so this request
            // is only sent if reopening really switched Pro off.
            Assert.Equal("3", Tap(() => Toggle("ProToggle").isOn = true).sent.Single()["difficulty_level"]);
        }
    }
}
