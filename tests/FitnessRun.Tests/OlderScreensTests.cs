/*
 * Drives the player's older scenes (login, mode menu, track selection, statistics, results,
 * messages and a finished track race) through the engine, and checks which scene becomes active
 * and what the globals, saved prefs and statistics hold afterwards. The module initializer points
 * CONTROL_SERVER at the test server's TCP port before any test runs, so every control link the
 * player opens reaches that server. xUnit builds a new instance for each test, so the constructor
 * sets up fresh engine and global state each time and Dispose undoes the GPS settings. The helpers
 * load a scene and run frames, find objects by name, read the nth Text of a given name, and poll
 * conditions in real time for work done by background threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Entities;
using Assets.Scripts.Entities.Stats;
using Assets.Scripts.Libraries;
using Assets.Scripts.Network;
using Assets.Scripts.Services;
using FitnessRunPlayer;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    /// <summary>Jobs J1-J9, D4, D5: the older screens as the player builds them, and the control link to the stand-in's control server.</summary>
    public class OlderScreensTests : IDisposable
    {
        /// <summary>The control link's address is read once: it points at the test server before any test runs.</summary>
        [ModuleInitializer]
        internal static void ControlServer() { System.Environment.SetEnvironmentVariable("CONTROL_SERVER", "127.0.0.1:" + TestServer.Use().TcpPort); }

        /// <summary>
        /// Runs before each test. Several tests depend on what it sets: J1 expects "ann" in the
        /// name field, J3 expects the SingleRunVsCpu caption, J5 expects "400 m", and J7 and D5
        /// expect the user ann.
        /// </summary>
        public OlderScreensTests()
        {
            Engine.Reset();
            Program.RegisterOlderScenes();
            LoginService.Login.Username = "ann";
            Global.SelectedGameMode = GameMode.SingleRunVsCpu;
            Global.SelectedTrackDistance = 400;
            // Any location service still running from an earlier test is stopped before simulation
            // is switched on.
            LocationService.Stop();
            Global.UseGpsSimulation = true;
        }

        /// <summary>
        /// xUnit calls this after each test, so the GPS simulation flag and a running location
        /// service don't carry into the next test.
        /// </summary>
        public void Dispose()
        {
            LocationService.Stop();
            Global.UseGpsSimulation = false;
        }

        /// <summary>
        /// Runs two frames after the load, so the scene has been loaded and updated before the test
        /// looks up its objects.
        /// </summary>
        private static void Load(string scene) { SceneManager.LoadScene(scene); Engine.RunFrames(2); }
        private static T Get<T>(string name) { return Engine.Find(name).GetComponent<T>(); }
        /// <summary>
        /// Picks the nth object with that name in AllObjects order. ElementAt throws when there are
        /// fewer matches, so Text("PrefabText(Clone)", 3) needs at least four such objects.
        /// </summary>
        private static string Text(string name, int nth = 0) { return Engine.AllObjects().Where(g => g.name == name).ElementAt(nth).GetComponent<Text>().text; }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }
        /// <summary>
        /// Each check sleeps 10 ms of wall-clock time so background threads can make progress
        /// between frames. It returns RunUntil's result, which the callers assert is true.
        /// </summary>
        private static bool RealTime(Func<bool> done) { return Engine.RunUntil(() => { Thread.Sleep(10); return done(); }, 60); }

        /// <summary>
        /// Every time added here has the country code "DE" and, unless given, a distance of 400,
        /// the distance the constructor selects.
        /// </summary>
        private static void Time(string name, int seconds, double distance = 400)
        {
            StatisticsService.AddNewTimeStat(new TimeStats(name, "DE", TimeSpan.FromSeconds(seconds), distance));
        }

        [Fact]
        public void J1_LoginIgnoresAnEmptyNameKeepsTheNameAndOpensTheMenu()
        {
            Load("Login");
            Assert.Equal("ann", Get<InputField>("UsernameInputField").text);
            // An empty name must leave the Login scene active after DoLogin and a frame.
            Get<InputField>("UsernameInputField").text = "";
            Get<Login>("Login").DoLogin();
            Engine.RunFrames(1);
            Assert.Equal("Login", Engine.ActiveScene);
            Get<InputField>("UsernameInputField").text = "bob";
            Get<Login>("Login").DoLogin();
            Engine.RunFrames(1);
            Assert.Equal("Menu", Engine.ActiveScene);
            // The saved "Login" pref holds the new name in quotes.
            Assert.Contains("\"bob\"", PlayerPrefs.GetString("Login"));
        }

        [Fact]
        public void J2_ModeMenuKeepsOnlyAllowedChoicesAndOpensTrackSelection()
        {
            // These values differ from the ones choosing the mode gives, so the asserts show that
            // the choice replaced them: 123 becomes 400 and Normal becomes Easy.
            Global.SelectedTrackDistance = 123;
            Global.SelectedGameDifficulty = GameDifficulty.Normal;
            Load("Menu");
            Get<Assets.Scripts.Behaviours.MainMenu>("MainMenu").SelectSingleRunVsUsers();
            Engine.RunFrames(1);
            Assert.Equal(GameMode.SingleRunVsUsers, Global.SelectedGameMode);
            Assert.Equal(400, Global.SelectedTrackDistance);
            Assert.Equal(GameDifficulty.Easy, Global.SelectedGameDifficulty);
            Assert.Equal("TrackSelection", Engine.ActiveScene);
        }

        [Fact]
        public void J3_TrackSelectionOffersTheModesOptionsAndStartsTheRace()
        {
            SingletonManager.Instance.gender = 1;
            Load("TrackSelection");
            // The back button shows the mode set in the constructor.
            Assert.Equal("SINGLE RUN VS CPU", Text("BackButtonText"));
            Assert.Equal("800 m", Get<Button>("Select800Distance").GetComponentInChildren<Text>().text);
            Assert.Equal("Pro", Get<Button>("SelectHardDifficulty").GetComponentInChildren<Text>().text);
            // The buttons are fired through onClick, the same path a tap takes.
            Get<Button>("Select800Distance").onClick.Invoke();
            Get<Button>("SelectHardDifficulty").onClick.Invoke();
            Assert.Equal(800, Global.SelectedTrackDistance);
            Assert.Equal(GameDifficulty.Hard, Global.SelectedGameDifficulty);
            Get<TrackSelectionMenu>("TrackSelectionMenu").PlayClick();
            Engine.RunFrames(1);
            Assert.Equal("Track", Engine.ActiveScene);
            // Starting the race switches to Track and keeps the screen from sleeping.
            Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        }

        [Fact]
        public void J4_HeaderOpensStatisticsAndTheMenu()
        {
            Load("Menu");
            Get<Header>("Header").SelectStats();
            Engine.RunFrames(1);
            Assert.Equal("Statistics", Engine.ActiveScene);
            Get<Header>("Header").SelectMainMenu();
            Engine.RunFrames(1);
            Assert.Equal("Menu", Engine.ActiveScene);
        }

        [Fact]
        public void J5_ResultsShowTheTableAndGoBackToTheMenu()
        {
            // Only the player's own entry takes part, so the table has a single row.
            foreach (Player p in Global.Players) p.IsParticipating = p.IsMe;
            Global.Me.TotalRunMs = 65000;
            Load("Results");
            Assert.Equal("400 m", Text("DistanceText"));
            // 65000 ms is shown as "00:01:05". The row's four cells are the rank, the name, "LAT"
            // and the time, read from the first four cloned texts in order.
            Assert.Equal(new[] { "1", Global.Me.Name, "LAT", "00:01:05" }, Enumerable.Range(1, 4).Select(i => Text("PrefabText(Clone)", i - 1)));
            Get<Results>("Results").ProceedClick();
            Engine.RunFrames(1);
            Assert.Equal("Menu", Engine.ActiveScene);
            // Leaving the results also resets the game state.
            Assert.Equal(GameState.NotInitialized, Global.Game.State);
        }

        [Fact]
        public void J6_MessagesShowTheirModeAndReturnToTheLastLevel()
        {
            Load("Menu");
            // Opening TrackSelection here makes it the level the message screen returns to.
            Get<Assets.Scripts.Behaviours.MainMenu>("MainMenu").SelectIndividualRun();
            Engine.RunFrames(1);
            LevelService.LoadMessageLevel(MessageMode.Disclaimer);
            Engine.RunFrames(1);
            Assert.True(Shown("DisclaimerText") && !Shown("ExitText") && !Shown("MessageText"));
            Get<MessageHandler>("MessageHandler").IAgreeClick();
            Engine.RunFrames(1);
            Assert.True(LoginService.Login.DisclaimerAgree);
            Assert.Equal("TrackSelection", Engine.ActiveScene);

            // No frame is run after this call, yet the message objects are already found. With GPS
            // simulation on, the message leaves by itself once the location is ready, so the
            // return is polled in real time.
            LevelService.LoadMessageLevel(MessageMode.EnableGps);
            Assert.True(Shown("MessageText") && Shown("Exclamation") && !Shown("IAgreeButton"));
            Assert.True(RealTime(() => Engine.ActiveScene == "TrackSelection"));
            Assert.True(LocationService.LocationReady);

            // No frames run between these calls, and ExitNo returns to Menu, the last level opened
            // before the message.
            Get<Header>("Header").SelectMainMenu();
            LevelService.LoadMessageLevel(MessageMode.Exit);
            Assert.True(Shown("ExitText") && Shown("ExitYesButton") && !Shown("DisclaimerText"));
            Get<MessageHandler>("MessageHandler").ExitNoClick();
            Assert.Equal("Menu", Engine.ActiveScene);
            // The same message screen, opened from Login, returns to Login. ExitYes leads to
            // Application.Quit, which the engine records in QuitCalled.
            Load("Login");
            Get<Login>("Login").CloseApp();
            Assert.Equal("Message", Engine.ActiveScene);
            Get<MessageHandler>("MessageHandler").ExitNoClick();
            Assert.Equal("Login", Engine.ActiveScene);
            Get<Login>("Login").CloseApp();
            Get<MessageHandler>("MessageHandler").ExitYesClick();
            Assert.True(Application.QuitCalled);
        }

        [Fact]
        public void J7_J8_TheMessageLevelPollsTheControlLinkConfigResetAndLogLines()
        {
            var server = TestServer.Use();
            // The game's link, gateway and config flag are cleared, so the message level has to
            // connect again and load config.
            Global.ServerConnection.Close();
            Global.ConGw = null;
            ConfigService.IsConfigLoaded = false;
            // 99 shows up in the log of the first config load. The server's config then replaces
            // it with 10 once the gateway name arrives.
            Global.MaxGpsHorizontalAccurracyMeters = 99;
            LevelService.LoadMessageLevel(MessageMode.Exit);
            Engine.RunFrames(1);
            Assert.True(ConfigService.IsConfigLoaded);
            Assert.Contains("MaxGPSHorizontalAccurracyMeters = [99]", Global.Log);
            Assert.True(RealTime(() => Global.ConGw == "GW-LOCAL"));
            Assert.Equal(10, Global.MaxGpsHorizontalAccurracyMeters);
            Global.TotalDistance = 42;
            // A RESET from the server sets the total distance back to 0, and the game logs a debug
            // line about it back to the server.
            server.SendReset();
            Assert.True(RealTime(() => Global.TotalDistance == 0));
            Assert.True(RealTime(() => { lock (server.LogLines) return server.LogLines.Contains("L_CMD=LOG|L_LEVEL=DEBUG|L_MSG=Got comand: RESET"); }));
            // The logon line carries the user name set in the constructor.
            Assert.Contains("L_CMD=LOGON|L_USER=ann", server.LogLines);
        }

        [Fact]
        public void J9_TouchOverlayLabelsEachFinger()
        {
            Load("Menu");
            Engine.Touch(1, 10, 20);
            Engine.Frame();
            // The overlay writes one label per finger, with one line per field. Newlines are
            // turned into "|" so the label can be compared as a single string.
            Assert.Equal("ID: 1|Phase: Began|TapCount: 1|X: 10|Y: 20|", Assert.Single(Engine.Labels).Replace(System.Environment.NewLine, "|"));
        }

        [Fact]
        public void D4_StatisticsPagesThreeRowsWithThePlayersRowAndSwitchModeAndDistance()
        {
            // ann has two times. Only her best, 115 s, is ranked, so the order is bob 110, ann
            // 115, cat 140, dan 150.
            Time("ann", 130); Time("bob", 110); Time("cat", 140); Time("dan", 150); Time("ann", 115);
            Load("Statistics");
            string[] Names() { return Enumerable.Range(0, 3).Select(i => Text($"m:Time,i:{i},c:1")).ToArray(); }
            Assert.Equal(new[] { "bob", "ann", "cat" }, Names());
            // The second set of cells with these names is the player's own row: rank 2, ann, DE
            // and 115 s shown as "00:01:55".
            Assert.Equal(new[] { "2", "ann", "DE", "00:01:55" }, Enumerable.Range(0, 4).Select(c => Text($"m:Time,i:0,c:{c}", 1)));
            Assert.False(Get<Button>("UpButton").interactable);
            // Down moves the page by one row, from bob–ann–cat to ann–cat–dan, and then enables
            // Up.
            Get<StatisticsHandler>("StatisticsHandler").DownClick();
            Assert.Equal(new[] { "ann", "cat", "dan" }, Names());
            Assert.True(Get<Button>("UpButton").interactable);
            Get<StatisticsHandler>("StatisticsHandler").UpClick();
            Assert.Equal("bob", Names()[0]);
            Get<StatisticsHandler>("StatisticsHandler").MedalsClick();
            // In medals mode, bob's first place gives one gold and "3 p". The player's own row at
            // index 1 shows ann's "2 p" for second place.
            Assert.Equal(new[] { "1", "bob", "DE", "1", "0", "0", "3 p" }, Enumerable.Range(0, 7).Select(c => Text($"m:Medals,i:0,c:{c}")));
            Assert.Equal("2 p", Text("m:Medals,i:0,c:6", 1));
            Assert.True(Shown("GoldText") && !Shown("m:Time,i:0,c:1"));
            // 800 m has no stats, so the first name cell is empty, Down stays disabled, and the
            // selected 800 button is not clickable.
            Get<StatisticsHandler>("StatisticsHandler").Distance800Click();
            Assert.Equal("", Text("m:Medals,i:0,c:1"));
            Assert.False(Get<Button>("DownButton").interactable || Get<Button>("Distance800Button").interactable);
            Get<StatisticsHandler>("StatisticsHandler").TimeClick();
        }

        [Fact]
        public void D5_AFinishedRaceOnTheTrackLevelKeepsTheTimeAndShowsTheResults()
        {
            // The mode and distance are set both in Global and in SingletonManager. A distance of
            // 3 lets the simulated run finish quickly.
            Global.SelectedGameMode = SingletonManager.Instance.gameModeSelected = GameMode.IndividualRun;
            Global.SelectedTrackDistance = SingletonManager.Instance.trackSelected = 3;
            SingletonManager.Instance.gender = 1;
            SingletonManager.Instance.Graph_XAxixFrequency = 20;
            SceneManager.LoadScene("Track");
            LocationService.Stop();
            // The race runs in real time until the track level switches to Results.
            Assert.True(RealTime(() => Engine.ActiveScene == "Results"));
            // Exactly one time is kept for distance 3. It belongs to ann, is longer than zero and
            // ranks first.
            TimeStats kept = Assert.Single(StatisticsService.GetStatistics<TimeStats>(3, 0, 3));
            Assert.Equal("ann", kept.Name);
            Assert.True(kept.Time > TimeSpan.Zero && kept.Position == 1);
            Engine.RunFrames(1);
            Assert.Equal("3 m", Text("DistanceText"));
        }

        [Fact]
        public void StatsAreKeptInOrderWithPositionsBestTimeOnlyAndRoundTripTheirFields()
        {
            // Nothing has been stored yet in this test, so there are no times and no player medal
            // stats.
            Assert.Empty(StatisticsService.GetStatistics<TimeStats>(400, 0, 3));
            Assert.Null(StatisticsService.GetPlayerStats<MedalStats>(400));
            // cat's 70 replaces her 90, and bob's time is at 800, so the 400 list is cat:1 (70 s)
            // and ann:2 (80 s).
            Time("cat", 90); Time("ann", 80); Time("cat", 70); Time("bob", 60, 800);
            Assert.Equal(new[] { "cat:1", "ann:2" }, StatisticsService.GetStatistics<TimeStats>(400, 0, 3).Select(s => s.Name + ":" + s.Position));
            Assert.Equal(2, StatisticsService.GetPlayerStats<TimeStats>(400).Position);
            // Second place is worth 2 points, the same "2 p" the statistics screen shows.
            Assert.Equal(2, StatisticsService.GetPlayerStats<MedalStats>(400).Points);
            var j = new JSONClass();
            // The stats are written into a JSONClass at index 0, turned into text, parsed and read
            // back, and all seven fields must survive.
            new MedalStats("eve", "FR", 1500, 1, 2, 3, 10).Serialize(j, 0);
            var medal = new MedalStats();
            medal.Deserialize(JSON.Parse(j.ToString()), 0);
            Assert.Equal("eve FR 1500 1 2 3 10", $"{medal.Name} {medal.CountryCode} {medal.Distance} {medal.Gold} {medal.Silver} {medal.Bronze} {medal.Points}");
        }

        [Fact]
        public void ConfigLoadOverwritesOnlyTheGivenValuesAndNeedsLConfig()
        {
            // AvgSpeedQlen is not in the JSON below, so it must stay 5.
            Global.AvgSpeedQlen = 5;
            ConfigService.IsConfigLoaded = false;
            // Without an L_CONFIG entry the load does nothing and the flag stays false.
            ConfigService.Load(new Dictionary<string, List<string>>());
            Assert.False(ConfigService.IsConfigLoaded);
            ConfigService.Load(new Dictionary<string, List<string>> { { "L_CONFIG", new List<string> { "{\"MaxGPSHorizontalAccurracyMeters\":25.5,\"UseKalman2D\":false,\"MinGoodCordinates\":4}" } } });
            Assert.True(ConfigService.IsConfigLoaded);
            Assert.Equal((25.5, false, 4, 5), (Global.MaxGpsHorizontalAccurracyMeters, Global.UseKalman2D, Global.MinGoodCordinates, Global.AvgSpeedQlen));
            // Puts the three globals back, so later tests don't see 25.5, false and 4.
            Global.UseKalman2D = true;
            Global.MinGoodCordinates = 2;
            Global.MaxGpsHorizontalAccurracyMeters = 10;
        }

        [Fact]
        public void LinkDumpsDefaultsAfterTenSecondsWithoutConfigReturnsEachBufferedLineReconnectsWhenTheServerDropsItAndSpacesReconnects()
        {
            var server = TestServer.Use();
            // The game's own link is closed, so the lines sent here reach only this link.
            Global.ServerConnection.Close();
            // A separate link whose private timers are read by reflection through Clock.
            var link = new TcpConnection();
            Assets.Scripts.Entities.Timer Clock(string name) { return (Assets.Scripts.Entities.Timer)typeof(TcpConnection).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(link); }
            ConfigService.IsConfigLoaded = false;
            // Setting the config wait back by 11 lets MaintainConnection find the wait already
            // over and fall back to the default config.
            Clock("_configWait").Reset(-11);
            // No link made yet: nothing to read, and keeping the link up makes the first one.
            Assert.Equal("", link.ReadSocket());
            link.MaintainConnection();
            Assert.True(ConfigService.IsConfigLoaded && link.SocketReady);
            Assert.Contains("No config from network - use default", Global.Log);
            string config = "";
            // Polls for up to 5000 ms until the server's first line arrives, which is a CONFIG
            // command.
            Assert.True(SpinWait.SpinUntil(() => (config = link.ReadSocket()) != "", 5000));
            Assert.StartsWith("L_CMD=CONFIG", config);
            // Two lines that arrive together come one a call, the second with nothing more to come.
            server.SendReset();
            server.SendReset();
            // The 300 ms pause lets both RESET lines reach the link before it is read.
            Thread.Sleep(300);
            Assert.Equal(new[] { "L_CMD=RESET", "L_CMD=RESET" }, new[] { link.ReadSocket(), link.ReadSocket() });
            // The server drops the link: reading finds it down, and once a reconnect is due it is kept up again.
            server.DropLinks();
            Assert.True(SpinWait.SpinUntil(() => link.ReadSocket() == "" && !link.SocketReady, 5000));
            // Setting the reconnect timer back by 8 makes a reconnect due right away.
            Clock("_contimer").Reset(-8);
            link.MaintainConnection();
            Assert.True(link.SocketReady);
            // Setting up again straight after a close leaves the link down, which keeps reconnects
            // spaced apart.
            link.CloseSocket();
            link.SetupSocket();
            Assert.False(link.SocketReady);
        }
    }
}
