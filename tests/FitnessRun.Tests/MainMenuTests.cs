/*
 * Each test drives the main menu against the shared test server and checks what it shows, what it
 * stores and the requests the server recorded. The constructor resets the engine, points the game
 * at that server through TestServer.Use and registers the MainMenu scene. Open signs a user in
 * through TestServer.SignIn, can overwrite the token or set the firstLogin flag, loads the menu
 * and runs its first frames. Tests then call controller methods directly, move time with RunFrames
 * or RunSeconds, and read visibility, texts, the back stack and requests. Call and Mine send API
 * calls straight to the server to set up or read its state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Entities;
using Facebook.Unity;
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
    /// <summary>Jobs A3-A7 and C1-C9: the main menu as the player builds it, against the game-server stand-in.</summary>
    public class MainMenuTests
    {
        private readonly Server server;

        public MainMenuTests()
        {
            Engine.Reset();
            server = TestServer.Use();
            Engine.RegisterScene("MainMenu", MainMenu.Build);
        }

        /// <summary>
        /// Unlike LeaderBoardTests' Call, this returns the whole reply, so callers index
        /// responseMsg themselves.
        /// </summary>
        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query).Result); }

        /// <summary>Registers a user (as sign-up does) and opens the menu signed in as that user (or with the token given).</summary>
        private MainMenuController Open(int gender = 1, bool firstLogin = false, string token = null, Action<string, bool> onEvent = null)
        {
            TestServer.SignIn("Runner123", gender);
            // The token is replaced after sign-in, so the startup requests go out with it and the
            // server can reject them.
            if (token != null) ServerAPIManager.Instance.accessToken = token;
            // The flag is set before the scene loads, because the menu reads it during startup.
            if (firstLogin) PlayerPrefs.SetInt("firstLogin", 1);
            SceneManager.LoadScene("MainMenu");
            // The listener is added after LoadScene but before any frame runs, and removed after
            // the three startup frames, so it only hears startup API calls; a null onEvent adds
            // and removes nothing.
            EventManager.GetInstance().OnAPICallEvent += onEvent;
            Engine.RunFrames(3);
            EventManager.GetInstance().OnAPICallEvent -= onEvent;
            return UIManager.Instance.mainMenuController;
        }

        /// <summary>
        /// Appends the signed-in user's id and token, so a direct call acts as the menu's user.
        /// </summary>
        private string Mine(string query) { return query + "&userId=" + ServerAPIManager.Instance.userID + "&accessToken=" + ServerAPIManager.Instance.accessToken; }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }
        private static string Text(string name) { return Engine.Find(name).GetComponent<Text>().text; }
        /// <summary>
        /// Only requests carrying the signed-in user's id match. With no match, LastOrDefault gives
        /// a default tuple whose Method is null, which is what the NotNull and SpinWait checks
        /// test.
        /// </summary>
        private (string Method, Dictionary<string, string> Params) Last(string method) { return server.Requests.LastOrDefault(r => r.Method == method && r.Params["userId"] == ServerAPIManager.Instance.userID.ToString()); }

        [Fact]
        public void StartUpShowsCroppedNameAndCoinsAndAFirstLoginOpensCustomization()
        {
            Open(firstLogin: true);
            // Seven characters are kept and ".." is added: "Runner123" becomes "Runner1..".
            Assert.Equal("Runner1..", Text("UserName"));
            Assert.Equal("1000", Text("CoinValue"));
            // All three startup calls must have reached the server by the third frame.
            Assert.All(new[] { "user.getDetail", "inventory.getMasterList", "inventory.userList" }, m => Assert.NotNull(Last(m).Method));
            Assert.False(Shown("LoadingIcon"));
            Engine.RunSeconds(0.2f);
            // The customization screen opens only after a short delay, so it is checked after 0.2
            // s.
            Assert.True(Shown("CharacterCustomization"));
            Assert.False(Shown("HomePanel"));
            Assert.Equal(0, PlayerPrefs.GetInt("firstLogin"));
        }

        [Fact]
        public void ExpiredTokenKeepsTheIconUntilAllThreeReportThenOkSignsOutToSignUp()
        {
            FB.LoginSucceeds = true;
            // One Facebook login succeeds first, then later logins are made to fail; the test
            // later checks that a LogOut was recorded.
            FB.LogInWithReadPermissions(new List<string>(), null);
            FB.LoginSucceeds = false;
            Engine.RegisterScene("SignUp", OpeningScreen.Build);
            var iconAtEvent = new List<bool>();
            Open(token: "expired", onEvent: (name, done) => iconAtEvent.Add(Shown("LoadingIcon")));
            // There are three startup calls (user.getDetail and the two inventory calls). The
            // loading icon stays while the first two report and hides only at the third.
            Assert.Equal(new[] { true, true, false }, iconAtEvent);
            Assert.Equal("Login Expired! Please login again", Text("AlertText"));
            Engine.Find("AlertPopup").GetComponent<AlertController>().OnOkButtonClicked();
            Assert.Contains("LogOut", FB.Recorded);
            // The defaults -1 and null would show a missing key, so these checks prove the id was
            // written as 0 and the token as "".
            Assert.Equal(0, PlayerPrefs.GetInt("userID", -1));
            Assert.Equal("", PlayerPrefs.GetString("accessToken", null));
            Assert.Equal("SignUp", Engine.ActiveScene);
        }

        private static GameModeController Modes() { return Engine.Find("GameModeSelection").GetComponent<GameModeController>(); }
        private static AlertController Alert() { return Engine.Find("AlertPopup").GetComponent<AlertController>(); }
        private static void Escape() { Engine.PressKey(KeyCode.Escape); Engine.RunFrames(2); }
        /// <summary>
        /// The top of the back stack is its last entry.
        /// </summary>
        private static string Top() { return BackBtnController.Instance.screenHolder.Last().name; }

        [Fact]
        public void ProfileRefreshShowsTheServersCoinsAndOwnGenderIsTheServers()
        {
            MainMenuController menu = Open(gender: 2);
            // The gender is read back from the server, as the string "2" and the number 2.
            Assert.Equal("2", ServerAPIManager.Instance.gender);
            Assert.Equal(2, SingletonManager.Instance.gender);
            // Coins are changed on the server behind the menu's back; only the refresh below puts
            // 1234 on screen.
            Call(Mine("user.update&coin_count=1234"));
            menu.GetComponent<UserGetDetailController>().CallUserGetDetailApi();
            Engine.RunFrames(2);
            Assert.Equal("1234", Text("CoinValue"));
        }

        [Fact]
        public void EveryModeButtonOpensItsPanelWithItsTitle()
        {
            MainMenuController menu = Open();
            // Each entry is a mode, the panel it must open and that panel's title.
            // SingleRunVsUsers opens a panel of its own, with no title checked.
            foreach (var (mode, panel, title) in new[] { ("SingleRun", "SelectionPanel", "Single Run"), ("TournamentVsCPU", "SelectionPanel", "Tournament Vs CPU"),
                ("SingleRunVsCPU", "SelectionPanel", "SingleRun Vs CPU"), ("TournamentVsUser", "SelectionPanel", "Tournament Vs User"), ("SingleRunVsUsers", "GameUsrVsUsrMode", null),
                ("SingleRunVsFriends", "SelectionPanel", "SingleRun Vs Friends"), ("SingleRunVsOther", "SelectionPanel", "SingleRun Vs Other Users"), ("Customize", "CharacterCustomization", "Customize") })
            {
                // The menu is reset to mode selection before each mode, so each button starts from
                // the same screen.
                menu.OnMainMenuButtonClicked();
                Modes().OnModeSelectionButtonClicked(mode);
                Engine.RunSeconds(0.2f);
                Assert.True(Shown(panel), mode);
                Assert.False(Shown("GameModeSelection"), mode);
                if (title != null) Assert.Equal(title, Text("PanelTitle"));
            }
        }

        [Fact]
        public void TrackAndLevelPicksSetTheRaceAndInUserTournamentsOfferTheMatchingOne()
        {
            MainMenuController menu = Open();
            menu.OnSelectTrackButtonClicked(1500);
            menu.OnUserLevelSelection(3);
            // A 1500 m track sets the graph's x-axis step to 100, and level 3 maps to
            // GameDifficulty.Hard.
            Assert.Equal((1500f, 100, 1500.0), (SingletonManager.Instance.trackSelected, SingletonManager.Instance.Graph_XAxixFrequency, Global.SelectedTrackDistance));
            Assert.Equal((GameDifficulty.Hard, 3), (SingletonManager.Instance.gameDifficultySelected, SingletonManager.Instance.difficultyLevel));
            Modes().OnModeSelectionButtonClicked("TournamentVsUser");
            Engine.RunFrames(2);
            menu.OnSelectTrackButtonClicked(400);
            Engine.RunFrames(2);
            // In a user tournament, the register button stays hidden for 400 m at level 3 and
            // appears once level 1 is picked.
            Assert.False(Shown("RegisterButton"));
            menu.OnUserLevelSelection(1);
            Engine.RunFrames(2);
            Assert.True(Shown("RegisterButton"));
        }

        [Fact]
        public void GoNeedsGpsThenCreatesTheModesGameWithThePaceTableAndLoadsTheRace()
        {
            MainMenuController menu = Open();
            // Each mode must create a game of its type number at 800 m, and set the CPU paces 11
            // to 16.
            foreach (var (mode, type, min, max) in new[] { ("SingleRun", "1", 11f, 16f), ("SingleRunVsCPU", "2", 11f, 16f), ("TournamentVsCPU", "4", 11f, 16f) })
            {
                // The menu is reloaded for each mode, so the last mode's GO leaves nothing behind
                // for the next.
                SceneManager.LoadScene("MainMenu");
                Engine.RunFrames(3);
                menu = UIManager.Instance.mainMenuController;
                Modes().OnModeSelectionButtonClicked(mode);
                menu.OnSelectTrackButtonClicked(800);
                // With location stopped, GO must stop at the "GPS not found" alert.
                Input.location.Stop();
                menu.OnGoButtonClicked();
                Assert.Equal("GPS not found", Text("AlertText"));
                Input.location.Start(5f, 0f);
                int before = server.Requests.Count;
                // Anything thrown by GO is swallowed; the checks that follow rest on the requests
                // and the state it left.
                Record.Exception(() => menu.OnGoButtonClicked());
                Engine.RunFrames(2);
                var create = Last("game.create");
                // The game.create must come from this GO, not from a request sent before it.
                Assert.True(server.Requests.IndexOf(create) >= before, mode);
                Assert.Equal((type, "800", "1", "1"), (create.Params["type"], create.Params["distance"], create.Params["difficulty_level"], create.Params["gender"]));
                Assert.Equal((min, max), (Global.MinCpuSpeed, Global.MaxCpuSpeed));
                // TournamentVsCPU (type 4) is not expected to load GamePlay here.
                if (type != "4") Assert.Equal("GamePlay", Engine.ActiveScene);
                // The server's stored game, read back by its id, must carry the same type.
                Assert.Equal(type, (string)Call(Mine("game.getDetail&game_id=" + SingletonManager.Instance.gameID))["responseMsg"]["type"]);
            }
        }

        [Fact]
        public void TheScreenButtonsShowOneScreenAfterATenthOfASecondAndBackReturnsHome()
        {
            MainMenuController menu = Open();
            Modes().OnModeSelectionButtonClicked("SingleRun");
            Escape();
            Assert.True(Shown("GameModeSelection"));
            Assert.False(Shown("SelectionPanel"));
            // Escape from the mode's panel leaves only HomePanel on the back stack.
            Assert.Equal(new[] { "HomePanel" }, BackBtnController.Instance.screenHolder.Select(s => s.name));
            string[] screens = { "Settings", "LeaderBoardPanel", "StorePanel", "RecordPanel", "CharacterCustomization", "HomePanel" };
            foreach (var (click, panel) in new (Action, string)[] { (menu.OnSettingsClick, "Settings"), (menu.OnLeaderBoardClick, "LeaderBoardPanel"),
                (menu.OnStoreClick, "StorePanel"), (menu.OnRecordClick, "RecordPanel"), (menu.OnCharacterCustomizationClick, "CharacterCustomization"), (menu.OnHomeClick, "HomePanel") })
            {
                click();
                // Right after the click the panel is not shown yet; after 0.2 s exactly that one
                // screen is.
                Assert.DoesNotContain(panel, screens.Where(Shown));
                Engine.RunSeconds(0.2f);
                Assert.Equal(new[] { panel }, screens.Where(Shown));
            }
            menu.OnSettingsClick();
            menu.OnMainMenuButtonClicked();
            // The main menu button clears the stack back to HomePanel alone, even with Settings
            // open.
            Assert.Equal((true, "HomePanel"), (Shown("GameModeSelection"), BackBtnController.Instance.screenHolder.Single().name));
        }

        [Fact]
        public void GameHistoryAlertsWhenThereIsNoneOrItIsPendingAndShowsTheLastFinishedRace()
        {
            MainMenuController menu = Open();
            menu.OnClickGameHistory();
            Engine.RunFrames(2);
            Assert.Equal("No previous result available", Text("AlertText"));
            Assert.True(Shown("HistoryPending"));
            // A second user is registered under a random email and then signed in with that same
            // email, taken from the last request, to get a token.
            string mine = Mine(""), other = "&userId=" + Call("user.register&password=pw&email_id=" + Guid.NewGuid().ToString("N"))["responseMsg"]["user_info"]["user_id"];
            other += "&accessToken=" + Call("user.login&password=pw&email_id=" + server.Requests.Last().Params["email_id"])["responseMsg"]["access_token"];
            // Both users ask for a random opponent with the same settings; this user's next call
            // returns a game id.
            foreach (string who in new[] { mine, other }) Call("user.getRandom&distance=3000&difficulty_level=3&gender=1" + who);
            int game = (int)Call("user.getRandom&distance=3000&difficulty_level=3&gender=1" + mine)["responseMsg"]["game_id"];
            // The game is ended only by this user, and the history then shows the result as
            // pending.
            Call("game.over&game_id=" + game + mine);
            menu.OnClickGameHistory();
            Engine.RunFrames(2);
            Assert.StartsWith("Result pending", Text("AlertText"));
            game = (int)Call(Mine("game.create&type=1&distance=400&difficulty_level=1&gender=1"))["responseMsg"]["game_id"];
            // A single run saved with 83450 ms, shown as "00:01:23.450", for 400 m at difficulty 1
            // ("Amateur").
            Call(Mine("game.save&round_id=0&laps_time=83450&speed=17&best_speed=20&point=0&medal=0&game_id=" + game));
            Call(Mine("game.over&game_id=" + game));
            menu.OnClickGameHistory();
            Engine.RunFrames(2);
            Assert.True(Shown("GameResult") && !Shown("LoadingIcon"));
            Assert.True(Shown("HistoryCompleted"));
            Assert.Equal(("400m", "Amateur", "00:01:23.450"), (Text("ResultDistance"), Text("ResultDifficulty"), Text("ResultTime")));
            Transform row = Engine.Find("ResultRows").transform.GetChild(0);
            // The first result row holds rank 1 and the user's name.
            Assert.Equal(("1", "Runner123"), (row.GetChild(0).GetComponent<Text>().text, row.GetChild(1).GetComponent<Text>().text));
        }

        [Fact]
        public void CreditsOpenTheSiteAndTermsAndCloseBackToSettings()
        {
            Open();
            var credits = Engine.Find("Credit").GetComponent<CreditsController>();
            // The credits panel is switched on directly before its buttons are called.
            credits.gameObject.SetActive(true);
            credits.OpenLRSWebsite();
            credits.OpenTermsAndCondition();
            // The URLs must be opened in the order the buttons were called.
            Assert.Equal(new[] { "https://www.runningapp.example/", "http://www.runningapp.example/terms-of-use.html" }, Application.OpenedUrls);
            credits.CloseCreditsScreen();
            Assert.False(Shown("Credit"));
            Assert.True(Shown("SettingsText"));
        }

        [Fact]
        public void AlertShowsOnTheBackStackAndOkRunsOnlyItsOwnCallback()
        {
            Open();
            int runs = 0;
            Alert().Initialize(() => runs++);
            // Initialize shows the alert and pushes it onto the back stack.
            Assert.Equal("AlertPopup", Top());
            Escape();
            // Escape closes the alert, runs its callback once and leaves HomePanel on top.
            Assert.Equal((false, 1, "HomePanel"), (Shown("AlertPopup"), runs, Top()));
            // The private reply handler is called through reflection with an empty responseInfo,
            // which must give the "no tournament" alert.
            typeof(GameModeController).GetMethod("ServerResponseForTOURNAMENT_GETDETAIL", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Modes(), new object[] { new Hashtable { ["responseInfo"] = "" }, "", null, 247, null });
            Assert.Equal("Currently no tournament is available", Text("AlertText"));
            Alert().OnOkButtonClicked();
            // OK on this new alert must not run the callback given earlier, so runs stays 1.
            Assert.Equal(1, runs);
        }

        [Fact]
        public void EscapeOnHomeAsksToQuitThroughTheFeedbackCountAndClosesEachPrompt()
        {
            Open();
            // From the home screen, Escape goes through the feedback prompt first, then the quit
            // panel, and each further Escape closes the prompt that is open.
            Escape();
            Assert.True(Shown("FeedBackSystem"));
            Escape();
            Assert.False(Shown("FeedbackPanel"));
            Escape();
            Assert.True(Shown("QuitPanel"));
            Escape();
            Assert.False(Shown("QuitPanel"));
            Escape();
            BackBtnController.Instance.QuitGame();
            // QuitGame is called directly, and must leave HomePanel on top of the back stack.
            Assert.True(Application.QuitCalled);
            Assert.Equal("HomePanel", Top());
        }

        [Fact]
        public void FeedbackPromptSendsTheReplyAndShowsOnTheThirdLossInARow()
        {
            Open();
            var back = BackBtnController.Instance;
            back.OpenQuitPanel();
            var feedback = back.feedbackPanel.GetComponent<FeedbackSystem>();
            // A dislike opens the reply panel, where the user types a message.
            feedback.OnDislikeButtonClicked();
            Assert.True(Shown("FeedbackReplyPanel"));
            feedback.replyText.text = "More tracks please";
            feedback.OnSendButtonClicked();
            // The reply is sent in the background, so the test waits up to 5 s for feedback.send
            // to reach the server.
            System.Threading.SpinWait.SpinUntil(() => Last("feedback.send").Method != null, 5000);
            Assert.Equal("More tracks please", Last("feedback.send").Params["message"]);
            Assert.False(Shown("FeedbackPanel"));
            SingletonManager.Instance.feedbackStateSelected = SingletonManager.FeedbackState.AtLose;
            // After a loss, the prompt shows once the loss count is 3.
            PlayerPrefs.SetInt("firstlose", 3);
            back.OpenFeedbackPanel();
            Assert.True(Shown("FeedBackSystem"));
        }

        [Fact]
        public void OnlinePlayChecksTheInternetBeforeMatchmaking()
        {
            MainMenuController menu = Open();
            Input.location.Start(5f, 0f);
            Modes().OnModeSelectionButtonClicked("SingleRunVsOther");
            menu.OnGoButtonClicked();
            Engine.RunFrames(2);
            Assert.Equal((true, "MatchMaking"), (Shown("MatchMaking"), Top()));
            // Nothing listens on port 1 on the loopback address, so GO's internet check fails.
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=http://127.0.0.1:1");
            menu.OnGoButtonClicked();
            Engine.RunFrames(2);
            // The host mapping is restored before the assert, so a failing check does not leave
            // the unreachable host for later tests.
            TestServer.Use();
            Assert.True(Shown("NoInternetPopup"));
        }

        [Fact]
        public void TapsAndCrowdPlayWhileTheSoundSettingsAreOnByDefault()
        {
            MainMenuController menu = Open();
            GenericAudioManager audio = GenericAudioManager.Instance();
            menu.OnHomeClick();
            // With the sound settings unset, sound is on, so a tap plays.
            Assert.True(audio.buttonTap.isPlaying);
            audio.PlayStadiumClip(audio.stadium);
            Assert.Equal((true, true), (audio.stadium.isPlaying, audio.stadium.loop));
            audio.buttonTap.Stop();
            // Once sfxsoundState is 0, taps no longer play.
            PlayerPrefs.SetInt("sfxsoundState", 0);
            menu.OnSettingsClick();
            Assert.False(audio.buttonTap.isPlaying);
        }
    }
}
