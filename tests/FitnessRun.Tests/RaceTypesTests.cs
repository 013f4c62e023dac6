/*
 * Plays races in the GamePlay scene built by FitnessRunPlayer.GamePlay.Build and checks the
 * runner, camera, audio, CPU runners, results screens, charts and GPS pipeline. Race copies the
 * menu selections into Global and SingletonManager, loads the scene and, when asked, runs frames
 * until the state reaches Running. Run then feeds GPS fixes at wall-clock pace until a condition
 * holds. Each test starts from a reset engine and TestPhone.New, and Dispose restores the host map
 * and the global GPS timing values that some tests change, since these statics outlive the test
 * instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Entities;
using Assets.Scripts.Gps;
using Assets.Scripts.Services;
using ChartAndGraph;
using FitnessRun.Characters;
using FitnessRun.GamePlay;
using FitnessRun.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using State = FitnessRun.GamePlay.GameStateManager.GameState;

namespace FitnessRun.Tests
{
    /// <summary>Jobs F1-F12: the race scene "GamePlay" as the player builds it; the GPS filter rules below it.</summary>
    public class RaceTypesTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the shared server is in the
        /// host map before the engine is reset.
        /// </summary>
        private readonly GameServer.Server server = TestServer.Use();

        public RaceTypesTests()
        {
            Engine.Reset();
            Engine.RegisterScene("GamePlay", FitnessRunPlayer.GamePlay.Build);
            TestPhone.New();
        }

        /// <summary>
        /// xUnit calls this after each test, failed ones too: it restores the host map after
        /// offline tests, stops the location service, turns simulation off and sets back the timing
        /// values that the GPS filter test lowers.
        /// </summary>
        public void Dispose()
        {
            TestServer.Use();
            LocationService.Stop();
            Global.UseGpsSimulation = false;
            Global.MinGpsEngineUpdateTimeSec = 0.5;
            Global.MaxCoordinateAgeSec = Global.LocationLostTimeSec = 5;
            Global.AvgSpeedQRefreshSec = 1;
        }

        /// <summary>The selections the menu makes before GO, then the race scene; with start, up to the shot.</summary>
        private static GameUIController Race(GameMode mode, float track, bool start = true)
        {
            // Each selection is written to both Global and SingletonManager, as the menu leaves
            // them.
            Global.SelectedGameMode = SingletonManager.Instance.gameModeSelected = mode;
            Global.SelectedTrackDistance = SingletonManager.Instance.trackSelected = track;
            SingletonManager.Instance.gender = 1;
            SingletonManager.Instance.Graph_XAxixFrequency = 5;
            SceneManager.LoadScene("GamePlay");
            if (start)
            {
                // One frame starts the scene, then RunUntil, with a limit of 20, waits through the
                // start sequence until the state is Running.
                Engine.Frame();
                Assert.True(Engine.RunUntil(() => GameStateManager.gameState == State.Running, 20));
            }
            return GameUIController.Instance;
        }

        /// <summary>Feeds the location device a fix every 0.6 s of the clock, each the metres east of the last, running frames at the clock's pace.</summary>
        private static bool Run(double metres, Func<bool> done)
        {
            // Each fix adds metres / 111195 to the longitude at latitude 0, the eastward step
            // described above; metres = 6 adds about 0.000054.
            double longitude = 0;
            for (int fix = 0; fix < 40; fix++)
            {
                Engine.FeedGps(0, longitude += metres / 111195);
                // Twelve frames with 50 ms sleeps make 0.6 s of wall time per fix, so 6 m per fix
                // is 10 m/s and 40 fixes allow up to 24 s; done is checked after every frame, so
                // the loop stops at once.
                for (int f = 0; f < 12; f++, Thread.Sleep(50)) { Engine.Frame(); if (done()) return true; }
            }
            // False means done never held within the 40 fixes.
            return false;
        }

        private static bool Over() { return GameStateManager.gameState == State.GameOver; }

        [Fact]
        public void SoloRaceOnFedFixesRunsTheStartSequenceMovesTheRunnerAndShowsTheResults()
        {
            GameUIController ui = Race(GameMode.IndividualRun, 12);
            PlayerController runner = Global.Me.Character;
            // The user's runner is named Runner6Me; HUD tracker 6 is on and tracker 0 is off.
            Assert.Equal("Runner6Me", runner.name);
            Assert.True(ui.runnerTrackerObject[6].activeSelf && !ui.runnerTrackerObject[0].activeSelf);
            // The camera follower targets the runner's Pivot child.
            Assert.Same(runner.transform.FindChild("Pivot").gameObject, UnityEngine.Object.FindObjectOfType<StaywithPlayer>().target);
            GenericAudioManager audio = GenericAudioManager.Instance();
            // Reaching Running means the whole start sequence has played: stadium, on your marks,
            // ready, set and the shot are all playing.
            Assert.True(audio.stadium.isPlaying && audio.runners_on_the_marks.isPlaying && audio.ready.isPlaying && audio.setAudio.isPlaying && audio.shot.isPlaying);
            Assert.Equal(1, ui.playerAnim.Integers["animgo"]);
            Assert.Equal(0, runner.transform.position.z);

            // With 6 m fixes on a 12 m track the race ends after a few fixes; the distance must
            // pass 12 m at an average above 1 km/h.
            Assert.True(Run(6, Over));
            Assert.True(LocationService.LocationReady && Global.TotalDistance > 12 && GpsSpeed.AverageSpeedKph > 1);
            // The HUD shows the fed coordinates: latitude exactly 0, and a positive longitude
            // after moving east.
            Assert.Equal("0", Engine.Find("Latitude").GetComponent<Text>().text);
            Assert.True(double.Parse(Engine.Find("Longitude").GetComponent<Text>().text) > 0);
            Assert.True(runner.isReached && runner.transform.position.z >= 12);
            Assert.True(Engine.Find("GameOver").activeSelf && !ui.startText.activeSelf);
            // Game over asks the server for the game status.
            Assert.Contains(server.Requests, r => r.Method == "user.getGameStatus");
        }

        [Fact]
        public void RunnerWithoutInternetHoldsItsRecentPaceThenSlowsToAStop()
        {
            // A 1000 m track keeps the race from finishing while the connection is cut.
            Race(GameMode.IndividualRun, 1000);
            PlayerController runner = Global.Me.Character;
            Assert.True(Run(6, () => runner.characterPresentSpeed > 20));
            // The HUD cuts the average speed to its first five characters, so 21.34567 shows as
            // "21.34 Km/h".
            Assert.Equal(GpsSpeed.AverageSpeedKph.ToString().Substring(0, 5) + " Km/h", Engine.Find("SpeedText").GetComponent<Text>().text);
            bool online = true;
            // The status event lets the test tell when the game has noticed the lost connection.
            EventManager.GetInstance().OnInternetStatusChange += on => online = on;
            // Breaks the API host; RunUntil then waits, with a limit of 6, for the offline report,
            // and one more frame lets the runner react before its speed is read.
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=http://127.0.0.1:1");
            Assert.True(Engine.RunUntil(() => !online, 6));
            Engine.Frame();
            float held = runner.characterPresentSpeed;
            // For 4 s offline, the speed is held exactly at its last value.
            Engine.RunSeconds(4);
            Assert.True(held > 0 && held == runner.characterPresentSpeed);
            // After 20 more seconds the runner must be at rest: over a further second its speed is
            // 0 and its position is unchanged.
            Engine.RunSeconds(20);
            float stopped = runner.transform.position.z;
            Engine.RunSeconds(1);
            Assert.Equal(0, runner.characterPresentSpeed);
            Assert.Equal(stopped, runner.transform.position.z);
        }

        [Fact]
        public void CpuRaceTakesTablePacesAndFlagsStandsWhilePausedFinishesInOrderAndChartsPositions()
        {
            // Reads the pace table shipped with the tests and sets the CPU speed range from its
            // 400 m male entry; Single throws unless exactly one such entry exists.
            string table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "amateurSpeedList.json"));
            AISpeedData pace = JsonUtility.FromJson<AISpeedDataList>(table).speedData.Single(d => d.track == 400 && d.gender == "male");
            Global.MinCpuSpeed = pace.minSpeed;
            Global.MaxCpuSpeed = pace.maxSpeed;
            GameUIController ui = Race(GameMode.SingleRunVsCpu, 12);
            AIPlayerController[] cpus = Global.Players.Where(p => !p.IsMe).Select(p => p.aiCharacter).ToArray();
            // Seven CPUs run beside the user, each one a race participant with a flag from the
            // three countries.
            Assert.Equal(7, cpus.Length);
            Assert.All(cpus, c => Assert.Contains(c.gameObject, RaceParticipants.GetInstance().participants));
            Assert.All(cpus, c => Assert.Contains(ui.playerFlags[c.gameObject], new[] { "IN", "KE", "US" }));
            // Each look shows one shape of each five-shape group: nose 0-4, lips 5-9 and eyes 10-14 of the body, eyebrows 0-4.
            Assert.All(cpus.Select(c => c.GetComponent<AICharacterCustomization>()), look => Assert.All(new[] { (look.bodyGeoBlends, 0), (look.bodyGeoBlends, 5), (look.bodyGeoBlends, 10), (look.eyebroBlend, 0) },
                g => Assert.Single(Enumerable.Range(g.Item2, 5), i => g.Item1.GetComponent<SkinnedMeshRenderer>().BlendShapeWeights[i] == 100)));
            // Fixes of 0 m keep the user still, so only the CPUs' own pace moves them until each
            // one is past z = 0.
            Assert.True(Run(0, () => cpus.All(c => c.transform.position.z > 0)));
            // HUD tracker 0 shows the first CPU's country.
            Assert.Equal(ui.playerFlags[cpus[0].gameObject], ui.runnerTrackerObject[0].GetComponentInChildren<Text>().text);

            // While paused, a second of play leaves every CPU where it was, and each CPU's speed
            // stays inside the table's range.
            ui.OnPauseButtonClicked();
            float[] held = cpus.Select(c => c.transform.position.z).ToArray();
            Engine.RunSeconds(1);
            Assert.Equal(held, cpus.Select(c => c.transform.position.z));
            Assert.All(cpus, c => Assert.InRange(c.speed, pace.minSpeed, pace.maxSpeed));
            ui.OnResumeButtonClicked();
            Assert.True(Run(6, Over));
            Assert.True(Engine.Find("SingleRunVsCPUGameOver").activeSelf);
            var ranked = Global.SortedPlayers.Where(p => p.IsParticipating).ToList();
            // Expected order: finishers by total run time, fastest first, then non-finishers by
            // distance, furthest first; Global.SortedPlayers must already be in this order.
            Assert.Equal(ranked.OrderBy(p => p.IsFinished ? p.TotalRunMs : double.MaxValue).ThenByDescending(p => p.Distance), ranked);

            ui.graphScreen.SetActive(true);
            GraphData chart = Engine.Find("RaceChart").GetComponent<GraphChart>().DataSource;
            // GraphManager has eight entries, and Player 1's series has a point at x = 10 whose y
            // is a place from 1 to 8.
            Assert.Equal(8, SingletonManager.Instance.GraphManager.Count);
            Assert.Contains(chart.Points["Player 1"], p => p.x == 10 && p.y >= 1 && p.y <= 8);
        }

        [Fact]
        public void RecordedRunPlaysTheFinalCueMovesCameraTrackAndStadiumAndReplaysTheLastHundredMetres()
        {
            // In manual-test mode the user's runner takes its speeds from runningInfo, so no fixes
            // are fed here: one stage at 72, lasting 1e6, covers the whole 150 m.
            SingletonManager.Instance.isUseManualTest = true;
            SingletonManager.Instance.runningInfo = new System.Collections.Generic.List<SingletonManager.PlayerRun>
            {
                new SingletonManager.PlayerRun { name = Global.Me.Name, speed = new System.Collections.Generic.List<double> { 72 }, time = new System.Collections.Generic.List<double> { 1e6 } }
            };
            GameUIController ui = Race(GameMode.IndividualRun, 150);
            PlayerController runner = Global.Me.Character;
            // The finish line is placed at the selected distance.
            Assert.Equal(150, Engine.Find("FinishLine").transform.position.z);
            // Once the runner can stop, the final-100-metres cue must be playing.
            Assert.True(Engine.RunUntil(() => runner.canStop, 20));
            Assert.True(GenericAudioManager.Instance().final_100_metres.isPlaying);
            // After one more frame the camera is level with the runner, the track has moved
            // forward and the stadium texture has scrolled.
            Engine.Frame();
            Assert.Equal(runner.transform.position.z, Engine.Find("Main Camera").transform.position.z);
            Assert.True(Engine.Find("Track").transform.position.z > 0);
            Assert.True(Engine.Find("Stadium").GetComponent<Renderer>().material.mainTextureOffset.x > 0);

            bool ended = false;
            // The replay's end event is hooked before the replay starts, so the end cannot be
            // missed.
            SportsSimulation.Common.RecordManager.Instance.OnReplayEnded += () => ended = true;
            ReplayPopUpController replay = ui.replayPopUpControllerRef;
            replay.gameObject.SetActive(true);
            // On a 150 m track the last 100 m begin at 150 − 100 = 50, so after two frames the
            // loader must be gone and the replayed runner between 45 and 60.
            replay.ShowLast100MetresReplay();
            Engine.RunFrames(2);
            Assert.False(replay.loadingScreen.activeSelf);
            Assert.InRange(runner.transform.position.z, 45, 60);
            // When the replay ends, the popup comes back.
            Assert.True(Engine.RunUntil(() => ended, 10));
            Assert.True(replay.popUpPanel.activeSelf);
        }

        [Fact]
        public void GpsSimulationSwitchedOnMidRaceFeedsItsFixesEastAndOffHandsBackToTheDevice()
        {
            // Runs on 6 m device fixes past 12 m first, so the switch happens mid-race.
            Race(GameMode.IndividualRun, 1000);
            Assert.True(Run(6, () => Global.TotalDistance > 12));
            GameObject toggle = Engine.Find("GPSSimulation");
            Text longitude = Engine.Find("Longitude").GetComponent<Text>();
            double before = Global.TotalDistance, east = double.Parse(longitude.text);
            toggle.SetActive(true);
            // With the toggle on and 0 m device fixes, any new distance comes from the simulation:
            // it must add over 5 m, move the shown longitude east and stay under 10 m.
            Assert.True(Run(0, () => Global.TotalDistance > before + 5));
            Assert.True(double.Parse(longitude.text) > east && Global.TotalDistance < before + 10);
            // Switching back to the device turns the toggle red.
            toggle.GetComponent<GPSSimulationUI>().UseManualGps();
            Assert.Equal(Color.red.r, toggle.GetComponent<Image>().color.r);
            before = Global.TotalDistance;
            // 6 m device fixes must add more than 11 m but less than 20, and the shown longitude
            // must equal the device's last fix, so the simulation no longer feeds.
            Assert.True(Run(6, () => Global.TotalDistance > before + 11));
            Assert.Equal(Input.location.lastData.longitude, double.Parse(longitude.text));
            Assert.True(Global.TotalDistance < before + 20);
        }

        [Fact]
        public void GraphScreenSampleChartsGetValues()
        {
            // The race is not started; the sample charts fill once the graph screen is shown and a
            // frame runs.
            GameUIController ui = Race(GameMode.IndividualRun, 400, false);
            ui.graphScreen.SetActive(true);
            Engine.Frame();
            Assert.Equal(30, Engine.Find("GraphSample").GetComponent<GraphChart>().DataSource.Points["Player 2"].Count);
            Assert.Equal(10, Engine.Find("BubbleSample").GetComponent<GraphChart>().DataSource.Points["Player 1"].Count);
            Assert.Equal(10, Engine.Find("DaysSample").GetComponent<GraphChart>().DataSource.Points["Achivments Per Day"].Count);
            Assert.Equal(2, Engine.Find("BarSample").GetComponent<BarChart>().DataSource.TotalCategories);
            Assert.Equal(50, Engine.Find("PieSample").GetComponent<PieChart>().DataSource.Values["Player 1"]);
            Assert.Equal(10, Engine.Find("RadarSample").GetComponent<RadarChart>().DataSource.Values[("Player 1", "A")]);
        }

        [Fact]
        public void DisqualifiedAlertLeavesTheRaceForTheMainMenu()
        {
            // A users race is left before its start, and the network is connected so the test can
            // see the disqualification disconnect it.
            Race(GameMode.SingleRunVsUsers, 400, false);
            Engine.Frame();
            PhotonNetwork.ConnectUsingSettings("1");
            // Disqualification stops the stadium sound, drops the network connection and loads the
            // main menu.
            Engine.Find("AlertDisqualified").GetComponent<AlertController>().OnDisqualifiedCalled();
            Assert.False(GenericAudioManager.Instance().stadium.isPlaying);
            Assert.False(PhotonNetwork.connected);
            Assert.Equal("MainMenu", Engine.ActiveScene);
        }

        [Fact]
        public void GpsFilterRejectsInaccurateStaleAndWarmUpFixesStartsOverWhenLostAndAveragesSpeed()
        {
            // The control link's CONFIG (sent on each new link) would put back the settings set here: a new link first, and its CONFIG read.
            Global.ServerConnection.Close();
            // Clearing ConGw lets the wait below tell when the new link is up.
            Global.ConGw = null;
            // LinkUpdate is pumped every 10 ms for up to 10 s until the link sets ConGw again; the
            // settings below are applied only after that, so its CONFIG cannot overwrite them.
            Assert.True(SpinWait.SpinUntil(() => { Global.ServerConnection.LinkUpdate(); Thread.Sleep(10); return Global.ConGw != null; }, 10000));
            // No minimum gap between engine updates, fixes older than 0.9 s count as stale, 0.9 s
            // with no fix counts as a lost location, and the speed queue refreshes every 0.05 s.
            Global.MinGpsEngineUpdateTimeSec = 0;
            Global.MaxCoordinateAgeSec = Global.LocationLostTimeSec = 0.9;
            Global.AvgSpeedQRefreshSec = 0.05;
            double longitude = 0;
            // Waits the given milliseconds, feeds one fix at latitude 1 that is 1e-4 degrees east
            // of the last, and pumps source, filter and location service in that order; it reports
            // whether the filter took the fix, by its last timestamp changing.
            bool Fix(int wait, float accuracy = 5)
            {
                Thread.Sleep(wait);
                double before = GpsFilter.LastData.Timestamp;
                Engine.FeedGps(1, longitude += 1e-4, accuracy);
                GpsSource.Update();
                GpsFilter.Update();
                LocationService.Update();
                return GpsFilter.LastData.Timestamp != before;
            }
            LocationService.Update();
            // Expected sequence: the first fix after a second, the one with accuracy 50 and the
            // next one are turned down; the fourth is the first one taken, and the filter then
            // reports Running.
            Assert.False(Fix(1000));
            Assert.False(Fix(20, 50));
            Assert.False(Fix(20));
            Assert.True(Fix(20));
            Assert.Equal(LocationServiceStatus.Running, GpsFilter.Status);

            // After a reset and 300 ms of updates with no fix, the distance is 0.
            LocationService.Reset();
            for (int i = 0; i < 5; i++, LocationService.Update()) Thread.Sleep(60);
            Assert.Equal(0, Global.TotalDistance);
            // One accepted step of 1e-4 degrees is expected as 11.118 m to two decimals, and the
            // average speed as a fifth of the last reading.
            Assert.True(Fix(300));
            Assert.Equal(11.118, Global.TotalDistance, 2);
            Assert.Equal(Global.LastSpeedReadKph / 5, GpsSpeed.AverageSpeedKph, 6);
            // Another 300 ms of updates with no fix, six times the 0.05 s refresh, brings the
            // average back to 0.
            for (int i = 0; i < 5; i++, LocationService.Update()) Thread.Sleep(60);
            Assert.Equal(0, GpsSpeed.AverageSpeedKph);

            // A one-second gap is longer than the 0.9 s lost time, so the fix is turned down and
            // the filter starts over in Initializing.
            Assert.False(Fix(1000));
            Assert.Equal(LocationServiceStatus.Initializing, GpsFilter.Status);
        }
    }
}
