using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Entities;
using Assets.Scripts.Services;
using FitnessRun.Characters;
using FitnessRun.GamePlay;
using SportsSimulation.Common;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

namespace FitnessRun.Tests
{
    /// <summary>Jobs F1-F7 and the replay: the race scene ("GamePlay") as the scripts join it.</summary>
    public class RaceTypesTests : IDisposable
    {
        private static readonly Lazy<GameServer.Server> server = new Lazy<GameServer.Server>(() => { var s = new GameServer.Server(); s.Start(); return s; });
        private GameUIController ui;
        private ReplayPopUpController replay;

        public RaceTypesTests()
        {
            Engine.Reset();
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=" + server.Value.BaseUrl);
            Global.UseGpsSimulation = true;
        }

        public void Dispose()
        {
            LocationService.Stop();
            Global.UseGpsSimulation = false;
        }

        /// <summary>Fills the unset UnityEngine fields of a component with fresh objects (GameObjects inactive).</summary>
        private static T Wire<T>(T c) where T : Component
        {
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
                if (f.FieldType == typeof(GameObject)) { var g = new GameObject(f.Name); g.SetActive(false); f.SetValue(c, g); }
                else if ((f.FieldType.Namespace ?? "").StartsWith("UnityEngine") && typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, new GameObject(f.Name).AddComponent(f.FieldType));
            return c;
        }

        private static GameObject Prefab<T>(GameObject holder, string name) where T : Component
        {
            var p = new GameObject(name);
            p.transform.SetParent(holder.transform, false);
            p.AddComponent<Animator>();
            p.AddComponent<T>();
            new GameObject("Pivot").transform.SetParent(p.transform, false);
            return p;
        }

        private void Race(GameMode mode, float track)
        {
            Global.SelectedGameMode = mode;
            Global.SelectedTrackDistance = track;
            SingletonManager.Instance.gameModeSelected = mode;
            SingletonManager.Instance.trackSelected = track;
            SingletonManager.Instance.gender = 1;
            SingletonManager.Instance.Graph_XAxixFrequency = 20;
            Engine.RegisterScene("GamePlay", () =>
            {
                var root = new GameObject("Race");
                root.SetActive(false);
                new GameObject("RecordManager").AddComponent<RecordManager>().transform.SetParent(root.transform, false);
                Wire(new GameObject("Audio").AddComponent<GenericAudioManager>());
                new GameObject("Analytics").AddComponent<AnalyticsController>();
                new GameObject("Camera").AddComponent<StaywithPlayer>();
                new GameObject("BackBtn").AddComponent<BackBtnController>().screenHolder = new List<GameObject>();
                new GameObject("TimerText").AddComponent<Text>();
                new GameObject("SpeedText").AddComponent<Text>();
                ui = Wire(new GameObject("HUD").AddComponent<GameUIController>());
                ui.transform.SetParent(root.transform, false);
                ui.runnerTrackerObject = Enumerable.Range(0, 8).Select(i => new GameObject("Marker" + i).AddComponent<Image>().gameObject).ToArray();
                var popup = new GameObject("ReplayCanvas");
                popup.SetActive(false);
                popup.transform.SetParent(root.transform, false);
                replay = ui.replayPopUpControllerRef = Wire(popup.AddComponent<ReplayPopUpController>());
                var saves = new GameObject("GameSave").AddComponent<GameSaveController>();
                saves.loadingPanel = new GameObject("Loading");
                saves.individualRunGameOverController = Wire(new GameObject("GameOver").AddComponent<IndividualRunGameOverController>());
                saves.individualRunGameOverController.gameObject.SetActive(false);
                var prefabs = new GameObject("Prefabs");
                prefabs.SetActive(false);
                var runnersObject = new GameObject("Runners");
                runnersObject.transform.SetParent(root.transform, false);
                var runners = runnersObject.AddComponent<DisplayRunners>();
                runners.GpsSpeedTxt = new GameObject("GpsSpeed").AddComponent<Text>();
                runners.malePlayerPrefab = Prefab<PlayerController>(prefabs, "Runner");
                runners._maleRunnerAIPrefab = Prefab<AIPlayerController>(prefabs, "CpuRunner");
                Wire(new GameObject("GPS").AddComponent<CustomGPS>()).transform.SetParent(root.transform, false);
                root.SetActive(true);
            });
            SceneManager.LoadScene("GamePlay");
            LocationService.Stop();
            Engine.Frame();
            Assert.True(Engine.RunUntil(() => GameStateManager.gameState == GameStateManager.GameState.Running, 20));
        }

        /// <summary>Runs frames at the pace of the wall clock (the GPS and CPU timers are wall-clock ones).</summary>
        private static bool RunRealTime(Func<bool> done, float seconds)
        {
            return Engine.RunUntil(() => { Thread.Sleep(10); return done(); }, seconds * 5);
        }

        [Fact]
        public void SoloRunOnSimulatedGpsReachesTheFinishAndShowsTheResults()
        {
            Race(GameMode.IndividualRun, 3);
            PlayerController runner = Global.Me.Character;
            Assert.Equal(0, runner.transform.position.z);
            Assert.True(RunRealTime(() => GameStateManager.gameState == GameStateManager.GameState.GameOver && Global.TotalDistance > 0, 8));

            Assert.True(LocationService.LocationReady);
            Assert.True(Global.TotalDistance > 0 && Global.LastSpeedReadKph > 0);
            Assert.True(runner.isReached && runner.transform.position.z >= 3);
            GameObject results = Engine.Find("GameOver");
            Assert.True(results.activeSelf);
            Assert.Contains(results, BackBtnController.Instance.screenHolder);
            Assert.True(Engine.RunUntil(() => server.Value.Requests.Any(r => r.Method == "game.over"), 5));
            Assert.Contains(server.Value.Requests, r => r.Method == "user.getGameStatus");
        }

        [Fact]
        public void CpuRunnersTakePacesFromTheAmateurTableAndStandWhilePaused()
        {
            string table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "amateurSpeedList.json"));
            AISpeedData pace = JsonUtility.FromJson<AISpeedDataList>(table).speedData.Single(d => d.track == 400 && d.gender == "male");
            Global.MinCpuSpeed = pace.minSpeed;
            Global.MaxCpuSpeed = pace.maxSpeed;
            Race(GameMode.SingleRunVsCpu, 400);
            AIPlayerController[] cpus = Global.Players.Where(p => !p.IsMe).Select(p => p.aiCharacter).ToArray();
            Assert.Equal(7, cpus.Length);
            Assert.All(cpus, c => Assert.Contains(c.gameObject, RaceParticipants.GetInstance().participants));
            Assert.True(RunRealTime(() => cpus.All(c => c.transform.position.z > 0), 6));

            ui.OnPauseButtonClicked();
            Assert.True(ui.pausePanel.activeSelf);
            float[] held = cpus.Select(c => c.transform.position.z).ToArray();
            Engine.RunSeconds(1);
            Assert.Equal(held, cpus.Select(c => c.transform.position.z));
            Assert.All(cpus, c => Assert.InRange(c.speed, pace.minSpeed, pace.maxSpeed));
            ui.OnResumeButtonClicked();
            Engine.RunSeconds(1);
            Assert.All(cpus, c => Assert.True(c.transform.position.z > held[Array.IndexOf(cpus, c)]));
            Assert.All(cpus, c => Assert.True(Global.Players[c.PlayerIndex].DistanceInGameWorld > 0));
        }

        [Fact]
        public void LastHundredMetresReplayMovesTheRunnerBackAndEnds()
        {
            SingletonManager.Instance.isUseManualTest = true;
            SingletonManager.Instance.runningInfo = new List<SingletonManager.PlayerRun>
            {
                new SingletonManager.PlayerRun { name = "Me", speed = new List<double> { 72 }, time = new List<double> { 1e6 } }
            };
            Race(GameMode.IndividualRun, 150);
            PlayerController runner = Global.Me.Character;
            Assert.True(Engine.RunUntil(() => GameStateManager.gameState == GameStateManager.GameState.GameOver, 15));
            Assert.True(Engine.RunUntil(() => runner.canStop, 10));
            Assert.True(runner.transform.position.z >= 170);

            bool ended = false;
            RecordManager.Instance.OnReplayEnded += () => ended = true;
            replay.gameObject.SetActive(true);
            replay.ShowLast100MetresReplay();
            Engine.Frame();
            Engine.Frame();
            Assert.False(replay.loadingScreen.activeSelf);
            Assert.InRange(runner.transform.position.z, 45, 60);
            Assert.True(Engine.RunUntil(() => ended, 10));
            Assert.True(replay.popUpPanel.activeSelf);
            Assert.Equal(150, runner.transform.position.z, 0);
        }
    }
}
