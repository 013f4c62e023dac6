/*
 * Drives the login scene built by OpeningScreen.Build through its controllers and checks the
 * panels, alerts, saved preferences and recorded events that each flow leaves. TestServer keeps
 * one shared game server, started on first use, and points UNITY_HOST_MAP at whichever server was
 * picked last, so the next call to Use undoes any test that redirected the host. TestPhone clears
 * the GPS state that an earlier race left in static fields. xUnit makes a new instance per test,
 * so the constructor resets the engine and reloads the scene before every test, and the assembly
 * switch runs tests one at a time over this shared static state.
 */
using System;
using System.Linq;
using FitnessRun.GameServer;
using FitnessRunPlayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FitnessRun.Tests
{
    /// <summary>The game-server stand-in, started once on a free loopback port (or one of a test's own, which no other test's users are in), and the host map pointing at it.</summary>
    public static class TestServer
    {
        /// <summary>
        /// Built on the first read of Value and then reused by every call of Use without fresh, so
        /// users and logged requests pile up across tests; the helpers therefore register each user
        /// under a new GUID e-mail.
        /// </summary>
        private static readonly Lazy<Server> shared = new Lazy<Server>(() =>
        {
            var s = new Server();
            s.Start();
            return s;
        });
        /// <summary>
        /// The server chosen by the last Use call; SignIn reads it and calls Use itself when no
        /// test has chosen one yet.
        /// </summary>
        private static Server server;

        public static Server Use(bool fresh = false)
        {
            // With fresh, a private server is created and started here, while the shared one is
            // started only once, inside the Lazy factory.
            server = fresh ? new Server() : shared.Value;
            if (fresh) server.Start();
            // Maps the app's API host to this server's base URL; tests that point the same
            // variable at an unreachable port rely on this line to undo it.
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=" + server.BaseUrl);
            return server;
        }

        /// <summary>Registers a new user (a fresh e-mail) and signs in as that user, as the login leaves ServerAPIManager; returns the reply.</summary>
        public static Newtonsoft.Json.Linq.JToken SignIn(string name, int gender = 1)
        {
            // Registers through a blocking GET on the server's REST endpoint; the 32-hex-digit
            // GUID keeps the e-mail unique on a server shared by all tests, and only responseMsg
            // of the reply is kept.
            var msg = Newtonsoft.Json.Linq.JObject.Parse(new System.Net.Http.HttpClient().GetStringAsync((server ?? Use()).BaseUrl + "/rest.php?methodName=user.register&password=pw&name="
                + name + "&gender=" + gender + "&email_id=" + Guid.NewGuid().ToString("N") + "@run.example").Result)["responseMsg"];
            // Copies the new id and token into ServerAPIManager as a real login would, so that
            // later calls from game code carry this user.
            ServerAPIManager.Instance.userID = (int)msg["user_info"]["user_id"];
            ServerAPIManager.Instance.accessToken = (string)msg["access_token"];
            ServerAPIManager.Instance.userName = name;
            return msg;
        }

        /// <summary>Signs in as a new user and opens the main menu as the player builds it.</summary>
        public static FitnessRun.UI.MainMenuController OpenMenu(string name, int gender = 1)
        {
            SignIn(name, gender);
            // Three frames let the menu scene build before the controller is read from UIManager.
            SceneManager.LoadScene("MainMenu");
            Engine.RunFrames(3);
            return FitnessRun.UI.UIManager.Instance.mainMenuController;
        }
    }

    /// <summary>A new phone, as it were: no fix, distance or speed is left from an earlier test's race, and the GPS starts anew in the mode then set.</summary>
    public static class TestPhone
    {
        public static void New()
        {
            // Replacing LastData drops the previous race's last accepted fix, so its timestamp and
            // position cannot carry into the next race.
            Assets.Scripts.Gps.GpsFilter.LastData = new Assets.Scripts.Gps.GpsData();
            Assets.Scripts.Services.LocationService.Stop();
            Assets.Scripts.Services.LocationService.Reset();
            // With the refresh interval at 0, the loop can call SpeedUpdate once per slot of the
            // average-speed queue without waiting, which pushes out earlier speeds; the interval
            // is then set back to 1.
            Assets.Scripts.Global.AvgSpeedQRefreshSec = 0;
            for (int i = 0; i < Assets.Scripts.Global.AvgSpeedQlen; i++) Assets.Scripts.Gps.GpsSpeed.SpeedUpdate();
            Assets.Scripts.Global.AvgSpeedQRefreshSec = 1;
        }
    }

    /// <summary>Jobs B1-B7: the login scene as the player builds it, against the game-server stand-in.</summary>
    public class OpeningScreenTests
    {
        /// <summary>
        /// Each test starts from a reset engine, the shared server in the host map, and a freshly
        /// loaded SignUp scene after two frames.
        /// </summary>
        public OpeningScreenTests()
        {
            Engine.Reset();
            TestServer.Use();
            Engine.RegisterScene("SignUp", OpeningScreen.Build);
            SceneManager.LoadScene("SignUp");
            Engine.RunFrames(2);
        }

        /// <summary>
        /// Returns null while the alert panel is hidden, so asserting a message also asserts that
        /// the panel is up.
        /// </summary>
        private static string Alert() { return Engine.Find("AlertPanel").activeSelf ? Engine.Find("AlertText").GetComponent<Text>().text : null; }
        /// <summary>
        /// Sets the input field's text directly, with no key events.
        /// </summary>
        private static void Type(string field, string text) { Engine.Find(field).GetComponent<InputField>().text = text; }
        private static T Get<T>(string name) { return Engine.Find(name).GetComponent<T>(); }

        /// <summary>
        /// Shows the sign-up panel, fills both fields, clicks, and runs three frames so the
        /// request's outcome reaches the scene before the caller checks it.
        /// </summary>
        private static void SignUp(string email, string password)
        {
            Get<PanelSwitchController>("LoginCanvas").ShowPanel("SignUp");
            Type("SignUpEmail", email);
            Type("SignUpPassword", password);
            Get<UserSignUp>("SignUp").OnSignUpButtonClicked();
            Engine.RunFrames(3);
        }

        private static void SignIn(string email, string password)
        {
            Get<PanelSwitchController>("LoginCanvas").ShowPanel("SignIn");
            Type("SignInEmail", email);
            Type("SignInPassword", password);
            Get<UserLogin>("SignIn").OnSignInButtonClicked();
            Engine.RunFrames(3);
        }

        [Fact]
        public void DisclaimerStartsAttributionOpensLinksAgreeShowsLoginAndDisagreeQuits()
        {
            // Loading the scene alone must already have initialised the attribution recorder.
            Assert.Contains(AppsFlyer.Recorded, r => r.Call == "init");
            var screen = Get<DisclaimerScreen>("DisclaimerScreen");
            screen.OnClickTermsAndUse();
            screen.OnClickPrivacyPolicy();
            // The terms link and the privacy link each open one URL under the same site prefix,
            // two URLs in all.
            Assert.Equal(2, Application.OpenedUrls.Count(u => u.StartsWith("https://www.runningapp.example/")));
            screen.OnClickAgreeButton();
            Assert.False(Engine.Find("DisclaimerScreen").activeSelf);
            Assert.True(Engine.Find("Login").activeSelf);
            // Disagree is tried on the same screen object after Agree and must still quit the
            // application.
            screen.OnClickDisagreeButton();
            Assert.True(Application.QuitCalled);
        }

        [Fact]
        public void SignUpThenSignInReachesTheMainMenuWithTheUserKept()
        {
            // Eight hex digits of a GUID make the address new on the shared server, so it is not
            // already registered.
            string email = "runner" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
            SignUp(email, "password1");
            Assert.Equal("MainMenu", Engine.ActiveScene);
            // Sign-up goes straight to the main menu and marks the first login in PlayerPrefs.
            Assert.Equal(1, PlayerPrefs.GetInt("firstLogin"));
            Assert.Contains(AppsFlyer.Recorded, r => r.Arg == "registration_Email");

            // Repeats the constructor's steps to return to a fresh login scene; the shared server
            // still holds the user just registered.
            Engine.Reset();
            TestServer.Use();
            Engine.RegisterScene("SignUp", OpeningScreen.Build);
            SceneManager.LoadScene("SignUp");
            Engine.RunFrames(2);
            SignIn(email, "password1");
            Assert.Equal("MainMenu", Engine.ActiveScene);
            Assert.NotEqual(0, Singleton<ServerAPIManager>.Instance.userID);
            // The signed-in id and token must be both in ServerAPIManager and persisted in
            // PlayerPrefs, and the token must not be empty.
            Assert.Equal(Singleton<ServerAPIManager>.Instance.userID, PlayerPrefs.GetInt("userID"));
            Assert.Equal(Singleton<ServerAPIManager>.Instance.accessToken, PlayerPrefs.GetString("accessToken"));
            Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("accessToken")));
            Assert.Contains(AppsFlyer.Recorded, r => r.Arg == "login_email");
        }

        [Fact]
        public void WrongFieldsAndRefusedLoginShowTheirMessagesAndStay()
        {
            // The cases run in order against one scene: the first three fail field checks, and the
            // last is a well-formed address for which the server has no user.
            foreach (var (email, password, message) in new[]
            {
                ("not-an-email", "password1", "Please enter a valid Email ID."),
                ("ann@example.org", "", "Password can't be empty."),
                ("ann@example.org", "short", "Password should be at least 8 characters."),
                ("nobody@example.org", "password1", "Invalid Email ID or Password"),
            })
            {
                SignIn(email, password);
                Assert.Equal(message, Alert());
                // Dismissing the alert hides the panel, so each case starts with no alert showing.
                Get<FitnessRun.UI.AlertController>("AlertPanel").OnOkButtonClicked();
            }
            // No case may leave the login scene.
            Assert.Equal("SignUp", Engine.ActiveScene);
        }

        [Fact]
        public void ForgotPasswordConfirmsAKnownAddressAndShowsTheServersMessageOtherwise()
        {
            string email = "forgot" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.org";
            // Sign-up moves to the main menu, so the login scene is loaded again before the reset
            // panel is opened.
            SignUp(email, "password1");
            SceneManager.LoadScene("SignUp");
            Engine.RunFrames(2);
            Get<PanelSwitchController>("LoginCanvas").ShowPanel("SignIn");
            Get<UserLogin>("SignIn").OpenForgotPopUpPanel();
            // ResetPasswordController sits on the SignIn object, and ResetPassword is given the
            // address directly rather than through an input field.
            Get<ResetPasswordController>("SignIn").ResetPassword(email);
            Engine.RunFrames(3);
            // A known address closes the forgot-password panel and shows the success alert.
            Assert.False(Engine.Find("ForgotPasswordPanel").activeSelf);
            Assert.Equal("Password Reset link sent to the mentioned email ID.\nPlease check your email", Alert());

            Get<ResetPasswordController>("SignIn").ResetPassword("unknown@example.org");
            Engine.RunFrames(3);
            // For an unknown address, the server's refusal message becomes the alert text.
            Assert.Equal("Email ID is not registered", Alert());

            // Points the API host at a port that is expected to refuse connections, so the failure
            // path shows its own message; the next test's constructor puts the host map back.
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=http://127.0.0.1:9");
            Get<ResetPasswordController>("SignIn").ResetPassword(email);
            Engine.RunFrames(3);
            Assert.Equal("Incorrect Mail Id", Alert());
        }

        [Fact]
        public void EscapeWalksBackThroughTheLoginPanels()
        {
            // The disclaimer is accepted first, so the walk starts from the login panels.
            Get<DisclaimerScreen>("DisclaimerScreen").OnClickAgreeButton();
            Get<PanelSwitchController>("LoginCanvas").ShowPanel("SignIn");
            Get<UserLogin>("SignIn").OpenForgotPopUpPanel();
            // Escape closes only the top panel: the forgot popup goes and the sign-in panel stays.
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(1);
            Assert.False(Engine.Find("ForgotPasswordPanel").activeSelf);
            Assert.True(Engine.Find("SignIn").activeSelf);
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(1);
            Assert.False(Engine.Find("SignIn").activeSelf);
            Assert.True(Engine.Find("Login").activeSelf);
            // From sign-up, Escape also returns to the Login panel.
            Get<PanelSwitchController>("LoginCanvas").ShowPanel("SignUp");
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(1);
            Assert.True(Engine.Find("Login").activeSelf);
            // At the Login root, Escape opens either the feedback panel or the quit panel, and the
            // test accepts either one.
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(1);
            Assert.True(Engine.Find("FeedbackPanel").activeSelf || Engine.Find("QuitPanel").activeSelf);
        }
    }
}
