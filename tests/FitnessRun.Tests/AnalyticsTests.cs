using System.Linq;
using System.Net.Http;
using Assets.Scripts;
using Assets.Scripts.Gps;
using Assets.Scripts.Services;
using FitnessRun.GamePlay;
using FitnessRun.GameServer;
using FitnessRun.UI;
using FitnessRunPlayer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    /// <summary>Jobs K1, K2, K4-K6: analytics sent by the menu and the race, and the small screens, in the scenes the player builds.</summary>
    public class AnalyticsTests : System.IDisposable
    {
        private readonly Server server;
        // Only what this test's jobs send counts (the recorders keep the whole run's events).
        private readonly int events = Analytics.Recorded.Count, flyers = AppsFlyer.Recorded.Count;
        private static readonly string[] Names = Global.Players.Select(p => p.Name).ToArray();
        private static readonly (float, float) CpuSpeeds = (Global.MinCpuSpeed, Global.MaxCpuSpeed);
        // The phone's place: a later race starts where the last one ended.
        private double longitude;

        public AnalyticsTests()
        {
            Engine.Reset();
            PhotonNetwork.Reset();
            server = TestServer.Use();
            Engine.RegisterScene("MainMenu", MainMenu.Build);
            Engine.RegisterScene("GamePlay", FitnessRunPlayer.GamePlay.Build);
        }

        /// <summary>The next test's race starts from the defaults: the runners' names and CPU paces, no location, no Photon room.</summary>
        public void Dispose()
        {
            LocationService.Stop();
            PhotonNetwork.Reset();
            for (int i = 0; i < Names.Length; i++) Global.Players[i].Name = Names[i];
            (Global.MinCpuSpeed, Global.MaxCpuSpeed) = CpuSpeeds;
        }

        /// <summary>Registers a user and opens the main menu signed in as that user.</summary>
        private MainMenuController Open()
        {
            return TestServer.OpenMenu("Stats");
        }

        private object Event(string name, string key) { return Analytics.Recorded.Skip(events).Single(e => e.Name == name).Data[key]; }
        private string Flyer(string name, string key) { return AppsFlyer.Recorded.Skip(flyers).Single(e => e.Arg == name).Values[key]; }

        [Fact]
        public void K1_RaceStartFromGoReportsModeDistanceAndDifficulty()
        {
            MainMenuController menu = Open();
            Engine.Find("GameModeSelection").GetComponent<GameModeController>().OnModeSelectionButtonClicked("SingleRunVsCPU");
            menu.OnSelectTrackButtonClicked(800);
            menu.OnUserLevelSelection(2);
            Input.location.Start(5f, 0f);
            menu.OnGoButtonClicked();
            Assert.True(Engine.RunUntil(() => Engine.Find("DisplayRunners") != null, 5));
            Engine.RunFrames(2);
            Assert.Equal(("SingleRunVsCpu", "800m", "Semi-Pro"), (Event("GameMode", "Type"), Event("Distance", "Meters"), Event("DifficultyLevel", "Difficulty")));
            Assert.Equal(("Single_Run_Vs_CPU", "800", "800"), (Flyer("Single Run Vs CPU", "Type"), Flyer("Single Run Vs CPU", "Distance"), Flyer("800 Mts", "Distance")));
        }

        [Fact]
        public void K2_LeaderboardTapIsReported()
        {
            Open().OnLeaderBoardClick();
            Assert.Equal("Leaderboard", Flyer("Leader_Board", "type"));
        }

        /// <summary>From the menu's GO (a CPU tournament's through its bracket's GO) a race on a 12 m track (it ends soon), with CPUs at that
        /// pace and the user's fixes that many metres apart (0.6 s), until the results screen reports the win or loss; returns its type.</summary>
        private string CpuRace(string mode, float cpuSpeed, double metres)
        {
            TestPhone.New();
            MainMenuController menu = Open();
            int from = Analytics.Recorded.Count;
            Engine.Find("GameModeSelection").GetComponent<GameModeController>().OnModeSelectionButtonClicked(mode);
            menu.OnSelectTrackButtonClicked(12);
            menu.OnUserLevelSelection(1);
            // No pace table has this track: the CPUs keep the pace set here.
            Global.MinCpuSpeed = Global.MaxCpuSpeed = cpuSpeed;
            Input.location.Start(5f, 0f);
            menu.OnGoButtonClicked();
            Engine.RunFrames(2);
            if (mode == "TournamentVsCPU") TournamentVsCpu.TournamentVsCpuController.mInstance.OnclickGoFromMainMenu();
            Assert.True(Engine.RunUntil(() => GameStateManager.gameState == GameStateManager.GameState.Running, 20));
            Assert.True(Engine.RunUntil(() =>
            {
                if (Engine.FrameCount % 12 == 0) Engine.FeedGps(0, longitude += metres / 111195);
                System.Threading.Thread.Sleep(50);
                return Analytics.Recorded.Skip(from).Any(e => e.Name == "Win/Loose_Statistics");
            }, 60));
            return (string)Analytics.Recorded.Skip(from).Single(e => e.Name == "Win/Loose_Statistics").Data["Type"];
        }

        [Fact]
        public void K2_CpuRacesReportTheWinOrLossTheirResultsShow()
        {
            Assert.Equal("SingleRunVsCpu_UserWin", CpuRace("SingleRunVsCPU", 0.1f, 6));
            Assert.Equal("YOU CAME FIRST", Engine.Find("SingleRunVsCPUGameOver").transform.FindChild("playerRankDisplayTest").GetComponent<Text>().text);
            // Last of the eight in round one of the tournament: out, which is the loss reported.
            Assert.Equal("TournamentVsCpu_CPUWin", CpuRace("TournamentVsCPU", 200, 1));
            Assert.Equal("YOU CAME EIGHTH", Engine.Find("SingleVsCPUResult").transform.FindChild("playerRankDisplayTest").GetComponent<Text>().text);
        }

        [Fact]
        public void K2_RejoiningAnOnlineRaceAloneDisqualifiesAndIsReported()
        {
            MainMenuController menu = Open();
            Engine.Find("GameModeSelection").GetComponent<GameModeController>().OnModeSelectionButtonClicked("SingleRunVsOther");
            menu.OnSelectTrackButtonClicked(400);
            Input.location.Start(5f, 0f);
            menu.OnGoButtonClicked();
            Assert.True(Engine.RunUntil(() => PhotonNetwork.room != null, 5));
            PhotonNetwork.AddRemotePlayer("bob");
            Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "GamePlay", 35));
            Assert.True(Engine.RunUntil(() => GameStateManager.gameState == GameStateManager.GameState.Running, 20));
            Assert.Equal(("SingleRunVsUsers", "Single_Run_VS_otherUser"), (Event("GameMode", "Type"), Flyer("Single Run Vs Users", "Type")));
            // bob leaves, then the user's own connection drops: the game rejoins a room with nobody else in it.
            PhotonNetwork.RemoveRemotePlayer(PhotonNetwork.playerList.Single(p => p.NickName == "bob"));
            PhotonNetwork.Disconnect();
            Assert.True(Engine.RunUntil(() => Engine.Find("AlertDisqualified").activeSelf, 5));
            Assert.Equal("Failed to show in tournament", Event("Disqualification", "Scenario"));
        }

        [Fact]
        public void K4_K5_TheRaceCyclesItsCamerasShowingTheNameAndLevelResetLoadsItAgain()
        {
            SceneManager.LoadScene("GamePlay");
            Engine.Frame();
            Text name = Engine.Find("CameraName").GetComponent<Text>();
            Assert.Equal("Main Camera", name.text);
            var cameras = Engine.Find("CameraSwitch").GetComponent<CameraSwitch>();
            cameras.NextCamera();
            Assert.Equal(("FixedCamera", true, false), (name.text, Engine.Find("FixedCamera").activeSelf, Engine.Find("Main Camera").activeSelf));
            cameras.NextCamera();
            Assert.Equal(("Main Camera", false, true), (name.text, Engine.Find("FixedCamera").activeSelf, Engine.Find("Main Camera").activeSelf));

            GameObject runners = Engine.Find("DisplayRunners");
            Engine.Find("LevelReset").GetComponent<LevelReset>().OnPointerClick(new PointerEventData());
            Engine.Frame();
            Assert.True(runners == null && Engine.Find("DisplayRunners") != null);
            Assert.Equal("GamePlay", Engine.ActiveScene);
        }

        [Fact]
        public void K6_TheCategoryListHidesTheArrowOfTheEndItReached()
        {
            Open().OnCharacterCustomizationClick();
            Engine.RunSeconds(0.2f);
            GameObject up = Engine.Find("PartsUp"), down = Engine.Find("PartsDown");
            Assert.Equal((false, true), (up.activeSelf, down.activeSelf));
            down.GetComponent<CCScrolling>().OnPointerDown(new PointerEventData());
            Assert.True(Engine.RunUntil(() => !down.activeSelf, 5));
            Assert.True(up.activeSelf);
            Assert.True(Engine.Find("MaleCategories").GetComponent<ScrollRect>().verticalNormalizedPosition < .01);
        }
    }
}
