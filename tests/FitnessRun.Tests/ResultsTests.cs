/*
 * Runs each race type to its end through the GamePlay builder, then checks the results screens,
 * the game.save, game.over and feedback requests the test server logged, and the main menu's
 * record panel. Tests call SignInAndCreate, which registers a user and creates a 12 m game, then
 * Race, which plays to GameOver on fed fixes, then Answered, which waits for the results screen's
 * game.over round trip. Last filters the server's log by this user's id, because the shared server
 * keeps earlier tests' requests. Dispose restores the host map, runner names and CPU speed range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Assets.Scripts;
using Assets.Scripts.Entities;
using Assets.Scripts.Extensions;
using Assets.Scripts.Gps;
using Assets.Scripts.Libraries;
using Assets.Scripts.Services;
using FitnessRun.GamePlay;
using FitnessRun.GameServer;
using FitnessRun.UI;
using FitnessRunPlayer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using State = FitnessRun.GamePlay.GameStateManager.GameState;

namespace FitnessRun.Tests
{
    /// <summary>Jobs G1-G8 and the race side of H3: races run to their finish through the "GamePlay" builder, then the results
    /// screens, the game.save/game.over requests the stand-in received, and the record panel of the "MainMenu" builder.</summary>
    public class ResultsTests : IDisposable
    {
        private readonly Server server = TestServer.Use();
        private static SingletonManager Sm { get { return SingletonManager.Instance; } }
        /// <summary>
        /// Taken once, when the class is first used, before any race in it renames the runners;
        /// Dispose writes these names back.
        /// </summary>
        private static readonly string[] Names = Global.Players.Select(p => p.Name).ToArray();
        /// <summary>
        /// The CPU speed range as first seen here, restored in Dispose after tests set both ends to
        /// one speed.
        /// </summary>
        private static readonly float[] CpuSpeeds = { Global.MinCpuSpeed, Global.MaxCpuSpeed };

        public ResultsTests()
        {
            Engine.Reset();
            Engine.RegisterScene("GamePlay", FitnessRunPlayer.GamePlay.Build);
            Engine.RegisterScene("MainMenu", MainMenu.Build);
            TestPhone.New();
        }

        public void Dispose()
        {
            LocationService.Stop();
            TestServer.Use();
            // The race names the runners after the user and the bracket; the next test's race starts from the defaults.
            for (int i = 0; i < Names.Length; i++) Global.Players[i].Name = Names[i];
            (Global.MinCpuSpeed, Global.MaxCpuSpeed) = (CpuSpeeds[0], CpuSpeeds[1]);
        }

        /// <summary>
        /// Calls the server's REST endpoint directly with a blocking GET and keeps only
        /// responseMsg.
        /// </summary>
        private JToken Call(string query) { return JObject.Parse(new HttpClient().GetStringAsync(server.BaseUrl + "/rest.php?methodName=" + query).Result)["responseMsg"]; }
        private string Mine { get { return "&userId=" + ServerAPIManager.Instance.userID + "&accessToken=" + ServerAPIManager.Instance.accessToken; } }
        /// <summary>
        /// Returns, as a parameter map, the most recent request of that method sent with the
        /// current user's id; the id filter skips other tests' users on the shared server.
        /// </summary>
        private Dictionary<string, string> Last(string method) { return server.Requests.LastOrDefault(r => r.Method == method && r.Params["userId"] == ServerAPIManager.Instance.userID.ToString()).Params; }
        /// <summary>
        /// GameObject.Find sees only active objects, while Shown checks activeInHierarchy, so a
        /// hidden parent also hides the child.
        /// </summary>
        private static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
        private static bool Shown(string name) { return Engine.Find(name).activeInHierarchy; }

        /// <summary>A signed-up user "Ana" in a 12 m Semi-Pro game of that type, as the menu leaves them before GO.</summary>
        private void SignInAndCreate(int type)
        {
            // A GUID e-mail makes the user new every time, and the name Ana is what the results
            // rows show.
            JToken user = Call("user.register&password=pw&name=Ana&gender=1&email_id=" + Guid.NewGuid().ToString("N") + "@run.example");
            ServerAPIManager.Instance.userID = (int)user["user_info"]["user_id"];
            ServerAPIManager.Instance.accessToken = (string)user["access_token"];
            ServerAPIManager.Instance.userName = "Ana";
            // Creates the game with distance 12, difficulty 2 and gender 1 under the user's
            // credentials; the results show difficulty 2 as Semi-Pro.
            Sm.gameID = (int)Call("game.create&type=" + type + "&distance=12&difficulty_level=2&gender=1" + Mine)["game_id"];
            Sm.difficultyLevel = 2;
        }

        /// <summary>The race scene through the builder, run on fixes that many metres apart (0.6 s) until the game is over.</summary>
        private static void Race(GameMode mode, Action atStart = null, double metres = 6)
        {
            Global.SelectedGameMode = Sm.gameModeSelected = mode;
            Global.SelectedTrackDistance = Sm.trackSelected = 12;
            Sm.gender = 1;
            Sm.Graph_XAxixFrequency = 5;
            SceneManager.LoadScene("GamePlay");
            Engine.Frame();
            Assert.True(Engine.RunUntil(() => GameStateManager.gameState == State.Running, 20));
            // atStart runs once, right after Running and before the first fix.
            atStart?.Invoke();
            double longitude = 0;
            // Both loops stop as soon as GameOver is reached: at 6 m per 0.6 s fix the 12 m track
            // ends after about two fixes, and at 1 m it needs at least twelve.
            for (int fix = 0; fix < 40 && GameStateManager.gameState != State.GameOver; fix++)
            {
                Engine.FeedGps(0, longitude += metres / 111195);
                for (int f = 0; f < 12 && GameStateManager.gameState != State.GameOver; f++, Thread.Sleep(50)) Engine.Frame();
            }
            Assert.Equal(State.GameOver, GameStateManager.gameState);
        }

        /// <summary>The results screen asked for game.over (its loading panel up) and the reply closed the loading panel.</summary>
        private bool Answered() { return Engine.RunUntil(() => Last("game.over") != null && !Shown("ResultsLoading")); }

        /// <summary>
        /// Truncates to whole milliseconds and formats with ToLocalizedString, the form the
        /// screens' time texts are compared against.
        /// </summary>
        private static string Time(double ms) { return TimeSpan.FromMilliseconds((int)ms).ToLocalizedString(); }

        [Fact]
        public void SoloRaceAfterATournamentWinSavesTheRunWithNoMedalAndGameOverShowsItsTimesAndSpeedsRequestingAgainWhileNoReplyComes()
        {
            SignInAndCreate(1);
            (Sm.medal, Sm.point, Sm.bestSpeed) = (1, 3, 73); // as a CPU tournament win at 73 km/h leaves them
            Race(GameMode.IndividualRun);
            Assert.True(Shown("GameOver"));
            Assert.True(Answered());
            Dictionary<string, string> save = Last("game.save");
            Assert.True(Sm.laps_time > 0);
            // The solo save carries the lap time with medal 0 and point 0, although a tournament
            // win had left 1 and 3.
            Assert.Equal(new[] { Sm.gameID.ToString(), Sm.laps_time.ToString(), "0", "0" }, new[] { save["game_id"], save["laps_time"], save["medal"], save["point"] });
            // Best speed must be at most 72, not the 73 left in SingletonManager.
            Assert.InRange(int.Parse(save["best_speed"]), 1, 72);
            Assert.Equal(Sm.gameID.ToString(), Last("game.over")["game_id"]);
            Assert.Equal("12m", Text("distanTxt"));
            // Average speed is 12 m over laps_time ms in km/h, using integer division: laps_time
            // 1200 gives 12 × 3600 / 1200 = 36. A fresh user's personal best equals this lap.
            Assert.Equal(new[] { Time(Sm.laps_time), Time(Sm.laps_time), 12 * 3600 / (int)Sm.laps_time + " km/hr", save["best_speed"] + " km/hr" },
                new[] { Text("labsTimeText"), Text("personalBestText"), Text("averageSpeedText"), Text("topSpeedText") });
            // The game record must not show the placeholder dashes.
            Assert.DoesNotContain("- -", Text("gameRecordText"));

            // A save that got no reply is sent again until the server has it.
            int saved = server.Requests.Count(r => r.Method == "game.save");
            // GameSave is called with the host broken; once the host is restored, the save count
            // must rise with no second call.
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=http://127.0.0.1:1");
            GameData.GetInstance().gameSaveController.GameSave();
            Engine.RunFrames(3);
            TestServer.Use();
            Assert.True(Engine.RunUntil(() => server.Requests.Count(r => r.Method == "game.save") > saved));

            // No reply (the server unreachable): the placeholders stay and the screen asks again until one comes.
            System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "api.trackapp.example=http://127.0.0.1:1");
            int asked = server.Requests.Count;
            // With the host broken, the game-over request gets no reply and the lap text stays as
            // dashes; after the host is restored, the screen's own retry fills in the time.
            Engine.Find("GameOver").GetComponent<IndividualRunGameOverController>().CallGameOverAPI();
            Engine.RunFrames(3);
            Assert.Equal(" - - : - - : - - : - -", Text("labsTimeText"));
            TestServer.Use();
            Assert.True(Engine.RunUntil(() => Text("labsTimeText") == Time(Sm.laps_time)));
            Assert.True(server.Requests.Count > asked);
        }

        /// <summary>CPU runners held still, or made fast while the user runs slowly (a CPU waits 1-4 s before its first pace), so the user comes first or last of 8.</summary>
        private void CpuTournamentRace(float cpuSpeed, double metres)
        {
            SignInAndCreate(4);
            // Round one has four groups of eight: the user first in group 1, and CPUs named AI
            // plus g × 8 + i, so group 1 holds AI10 to AI16 and group 2 holds AI17 to AI24; only
            // group 1 passes true as the fourth argument.
            Sm.numberOfRound = SingletonManager.Round.one;
            Sm.RoundOneGropusList = Enumerable.Range(1, 4).Select(g => new TournamentGroup("Group" + g,
                Enumerable.Range(1, 8).Select(i => g == 1 && i == 1 ? "Ana" : "AI" + (g * 8 + i)).ToList(), (SingletonManager.Groups)g, g == 1, SingletonManager.Round.one)).ToList();
            // Setting min and max equal fixes every CPU at one speed.
            Global.MinCpuSpeed = Global.MaxCpuSpeed = cpuSpeed;
            Race(GameMode.TournamentVsCpu, null, metres);
            Assert.True(Answered());
        }

        [Fact]
        public void CpuTournamentWinRanksTheRowsWithTheHudsCountriesSavesMedalAndBracketPromptsFeedbackAndNextDrawsRoundTwoWithItsGo()
        {
            // Deleted first; GetInt returns 0 for a missing key, just as for a stored 0.
            PlayerPrefs.DeleteKey("firstwin");
            // CPUs at 0.1 barely move while the user covers 6 m per fix, so the user wins.
            CpuTournamentRace(0.1f, 6);
            Assert.Equal(new[] { "YOU CAME FIRST", "Tournament Vs Cpu : Round 1", "Congrats! You are qualified for the next round", "12m", "Semi-Pro" },
                new[] { "playerRankDisplayTest", "numberOfRound", "qualifiedText", "distanTxt", "difficultyTxt" }.Select(Text));
            Transform rows = Engine.Find("ResultRows").transform;
            Assert.Equal(8, rows.childCount);
            // The user's row comes first: place 1, Ana, and "-" for country.
            Assert.Equal(new[] { "1", "Ana", "-" }, Enumerable.Range(0, 3).Select(i => rows.GetChild(0).GetChild(i).GetComponent<Text>().text));
            // A male race: each CPU row shows the country of its runner's flag on the HUD.
            var cpus = Global.Players.Where(p => !p.IsMe).ToList();
            // Each CPU row is found by runner name, and its country must equal the text on that
            // runner's HUD ball, which is never "-".
            Assert.Equal(cpus.Select(p => p.Ball.GetComponentInChildren<Text>().text), cpus.Select(p => rows.Cast<Transform>()
                .Single(r => r.GetChild(1).GetComponent<Text>().text == p.Name).GetChild(2).GetComponent<Text>().text));
            Assert.DoesNotContain("-", cpus.Select(p => p.Ball.GetComponentInChildren<Text>().text));
            // The win saves medal 1 and point 3 for this game.
            Assert.Equal(new[] { "1", "3", Sm.gameID.ToString() }, new[] { "medal", "point", "game_id" }.Select(k => Last("game.save")[k]));
            Assert.Equal((Time(Sm.laps_time), Time(Sm.laps_time)), (Text("labsTimeText"), Text("personalBestText")));
            Assert.True(Shown("FeedBackSystem"));
            var feedback = Engine.Find("FeedbackPanel").GetComponent<FeedbackSystem>();
            feedback.OnDislikeButtonClicked();
            feedback.replyText.text = "Faster CPUs";
            feedback.OnSendButtonClicked();
            // The dislike feedback reaches the server with the typed message.
            Assert.True(Engine.RunUntil(() => Last("feedback.send")?["message"] == "Faster CPUs"));
            Assert.Equal(0, PlayerPrefs.GetInt("firstwin"));
            // The bracket is saved under a key built from distance and difficulty, with the user's
            // qualified group moved to round two.
            var saved = JsonUtility.FromJson<global::TournamentVsCpuDetails>(PlayerPrefs.GetString("GameSave12_SemiPro"));
            Assert.Equal(SingletonManager.Round.two, saved.qualifiedGroupsList[0].round);
            Assert.Equal(8, saved.qualifiedGroupsList[0].membersName.Count);
            Assert.Equal("Ana", saved.roundOneList[0].membersName[0]);

            // Next closes the results and opens the bracket with round two shown and round three
            // hidden; the user's semi-final slot reads Ana on red.
            Engine.Find("SingleVsCPUResult").GetComponent<SingleGameOverController>().OnClickNext();
            Engine.Frame();
            Assert.False(Shown("SingleVsCPUResult"));
            Assert.True(Shown("TournamentVsCPUCheatPanel") && Shown("RoundTwo") && !Shown("RoundThree"));
            Assert.Equal(new[] { "12m", "Semi-Pro" }, new[] { Text("SelectedDistance"), Text("SelectedDifficulty") });
            Transform semi = Engine.Find("RoundTwo").transform.GetChild(1);
            Assert.Equal("Ana", semi.GetChild(0).GetChild(0).GetComponent<Text>().text);
            Assert.Equal(Color.red, semi.GetChild(0).GetComponent<Image>().color);

            // Go creates a new type 4 game whose id differs from the saved one, then loads the
            // race scene.
            Engine.Find("TournamentVsCPUCheatPanel").GetComponent<TournamentVsCpu.TournamentVsCpuController>().OnclickGoFromGame();
            Assert.True(Engine.RunUntil(() => Last("game.create")["type"] == "4" && Sm.gameID.ToString() != Last("game.save")["game_id"]));
            Engine.Frame();
            Assert.Equal("GamePlay", Engine.ActiveScene);
        }

        [Fact]
        public void CpuTournamentLossBehindTheCpusTimesTheUserAtTheLineHidesNextClearsTheBracketAndEachPlaceHasItsMedalAndPoints()
        {
            // Seeds the bracket key so that its deletion after the loss can be checked.
            PlayerPrefs.SetString("GameSave12_SemiPro", "{}");
            // CPUs at 200 against a user on 1 m fixes put the user last.
            CpuTournamentRace(200, 1);
            Assert.Equal("YOU CAME EIGHTH", Text("playerRankDisplayTest"));
            // The user is still timed at the line: the lap is positive, saved, and shown both on
            // the results and in the eighth row's time column.
            Assert.True(Sm.laps_time > 0);
            Assert.Equal(Sm.laps_time.ToString(), Last("game.save")["laps_time"]);
            Assert.Equal((Time(Sm.laps_time), Time(Sm.laps_time)), (Text("labsTimeText"), Engine.Find("ResultRows").transform.GetChild(7).GetChild(3).GetComponent<Text>().text));
            Assert.Equal("You are disqualified since you didn't make to top 4.", Text("qualifiedText"));
            Assert.False(Shown("NextButton"));
            Assert.False(PlayerPrefs.HasKey("GameSave12_SemiPro"));
            Assert.Equal("0", Last("game.save")["medal"]);

            var screen = Engine.Find("SingleVsCPUResult").GetComponent<SingleGameOverController>();
            // PlayerPositionUpdate is private, so it is called by reflection with each place index
            // from 0 to 7.
            MethodInfo place = typeof(SingleGameOverController).GetMethod("PlayerPositionUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
            string[] names = { "FIRST", "SECOND", "THIRD", "FOURTH", "FIFTH", "SIXTH", "SEVENTH", "EIGHTH" };
            // Expected rewards: first gets medal 1 and 3 points, second 2 and 2, third 3 and 1,
            // and fourth onward get none.
            int[] medals = { 1, 2, 3, 0, 0, 0, 0, 0 }, points = { 3, 2, 1, 0, 0, 0, 0, 0 };
            for (int i = 0; i < 8; i++)
            {
                place.Invoke(screen, new object[] { i });
                Assert.Equal(("YOU CAME " + names[i], medals[i], points[i]), (Text("playerRankDisplayTest"), Sm.medal, Sm.point));
            }
            Engine.RunFrames(5);
        }

        [Fact]
        public void CpuRaceResultsShowThePlaceAmongTheRunnersAndTheSavedLap()
        {
            SignInAndCreate(2);
            // CPUs at 0.1 let the user finish first.
            Global.MinCpuSpeed = Global.MaxCpuSpeed = 0.1f;
            Race(GameMode.SingleRunVsCpu);
            Assert.True(Answered());
            Assert.True(Shown("SingleRunVsCPUGameOver"));
            Assert.Equal(new[] { "YOU CAME FIRST", Time(Sm.laps_time), "Semi-Pro" }, new[] { "playerRankDisplayTest", "labsTimeText", "difficultyTxt" }.Select(Text));
            Assert.Equal(Sm.laps_time.ToString(), Last("game.save")["laps_time"]);
        }

        [Fact]
        public void OnlineResultsShowTheRoomsPlaceAndTheTournamentRound()
        {
            SignInAndCreate(3);
            // The round name Final appears in the results heading.
            Sm.roundId = "Final";
            Global.SelectedGameMode = Sm.gameModeSelected = GameMode.TournamentVsUsers;
            Global.SelectedTrackDistance = Sm.trackSelected = 400;
            Sm.gender = 1;
            SceneManager.LoadScene("GamePlay");
            // The race is left before its start; the room's statuses are set by hand with Ana
            // second and finished, and OnGameOver is called directly.
            Engine.RunFrames(3);
            Sm.playerUsrVSUsrReachedStatus = new Dictionary<string, PlayerStatus> { ["Ana"] = new PlayerStatus("Ana", true, 1) { rank = 2, isGameOver = true } };
            GameUIController.Instance.OnGameOver();
            Assert.True(Answered());
            GameObject screen = Engine.Find("TournamentVsUserGameOver");
            Assert.True(screen.activeSelf);
            // FindChild looks only among the screen's direct children.
            Text Field(string name) { return screen.transform.FindChild(name).GetComponent<Text>(); }
            Assert.Equal(new[] { "Tournament VS User : Final", "YOU CAME SECOND", "Semi-Pro" }, new[] { "tournamentRoundTxt", "playerRankDisplayTest", "difficultyTxt" }.Select(n => Field(n).text));
            Assert.Equal("00:00:43.03", Field("worldRecordText").text);
            Assert.Equal(Sm.gameID.ToString(), Last("game.over")["game_id"]);
        }

        [Fact]
        public void RecordPanelOpensEmptyWithNoneSavedSavesTheNextRunAtItsResultsListsTheSavedFilesAndAPickLoadsItForReplay()
        {
            string data = Application.persistentDataPath;
            // Points persistentDataPath at a new GUID folder so that no records from earlier runs
            // exist; the same variable is restored at the end.
            System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(data, Guid.NewGuid().ToString("N")));
            SignInAndCreate(1);
            SceneManager.LoadScene("MainMenu");
            Engine.RunFrames(3);
            Engine.Find("RecordPanel").GetComponent<PlayerRecord>().OnClickOpenRecord();
            Assert.Equal(0, Engine.Find("RecordRows").transform.childCount);
            string name = Guid.NewGuid().ToString("N");
            Engine.Find("RecordName").GetComponent<InputField>().text = name;
            // Saving arms recording for the next race and leaves manual test off.
            Engine.Find("RecordPanel").GetComponent<PlayerRecord>().OnClickSaveRecord();
            Assert.True(Sm.isRecordSave && !Sm.isUseManualTest);
            Race(GameMode.IndividualRun);
            Assert.True(Answered());
            // The recording is a JSON list of PlayerRun, stored under the chosen name in the
            // record folder of the redirected data path.
            string file = Application.persistentDataPath + Storage.SavePlayerRunningStatus + "/" + name;
            var saved = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SingletonManager.PlayerRun>>(File.ReadAllText(file));
            Assert.Equal(Global.Me.Name, saved.Single().name);
            Assert.Equal(0, saved.Single().speed[0]); // the first stage is the standing start, held until the first pace

            SceneManager.LoadScene("MainMenu");
            Engine.RunFrames(3);
            Engine.Find("RecordPanel").GetComponent<PlayerRecord>().OnClickOpenRecord();
            // The row is found by the record's name; clicking it loads the record for replay and
            // turns record saving off.
            Transform row = Engine.Find("RecordRows").transform.Cast<Transform>().Single(r => r.GetComponent<RecordDetails>().Name.text == name);
            row.GetComponent<RecordDetails>().Onclick();
            Assert.True(Sm.isUseManualTest && !Sm.isRecordSave);
            Assert.Equal(name, Engine.Find("SelectedRecord").GetComponent<Text>().text);
            Assert.Equal(saved.Single().speed, Sm.runningInfo.Single().speed);
            // Use Normal clears both modes.
            UIManager.Instance.mainMenuController.OnUseNormal();
            Assert.False(Sm.isUseManualTest || Sm.isRecordSave);
            // The folder is deleted while persistentDataPath still resolves to it, before the
            // variable is set back.
            Directory.Delete(Application.persistentDataPath, true);
            System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
        }

        [Fact]
        public void ReplayedRunTakesTheRecordedSpeedsByStageFromTheFirstStageInEveryRaceAlsoOnceATournamentNamedTheUsersRunnerAndCpuRunnersRunTheirOwnPastItsEnd()
        {
            SignInAndCreate(1);
            // The same recordings drive two races, first solo and then against CPUs, while the
            // recording stays named Me and the runner is Me and then Ana.
            for (int race = 0; race < 2; race++)
            {
                Global.Me.Name = race == 0 ? "Me" : "Ana"; // a CPU tournament names the user's runner after the user
                Sm.isUseManualTest = true;
                // The user's recording has two stages, 10 then 72; the checks read the runner's
                // speed one frame after the start and again three frames later.
                Sm.runningInfo = new List<SingletonManager.PlayerRun> { new SingletonManager.PlayerRun { name = "Me", speed = new List<double> { 10, 72 }, time = new List<double> { 0, 1e6 } } };
                // The second race is against CPUs: one has a recorded stage that is over at once, the others no recording.
                Sm.runningInfo.Add(new SingletonManager.PlayerRun { name = "Player 7", speed = new List<double> { 30 }, time = new List<double> { 0 } });
                var speeds = new List<float>();
                // atStart takes both readings right after Running, before any fix.
                Race(race == 0 ? GameMode.IndividualRun : GameMode.SingleRunVsCpu, () => { Engine.Frame(); speeds.Add(Global.Me.Character.characterPresentSpeed); Engine.RunFrames(3); speeds.Add(Global.Me.Character.characterPresentSpeed); });
                Assert.Equal(new[] { 10f, 72f }, speeds);
            }
            // After the CPU race, Player 7 still runs at its recorded 30 and every CPU without a
            // recording at 0, so exactly these two speeds appear.
            Assert.Equal(new[] { 30f, 0f }, Global.Players.Where(p => !p.IsMe).Select(p => p.aiCharacter.speed).Distinct());
        }

        [Fact]
        public void ReplayPopUpPlaysTheFirstHundredMetresAfterTheLoaderStopsOnRequestAndBackClosesIt()
        {
            SignInAndCreate(1);
            Race(GameMode.IndividualRun);
            Assert.True(Answered());
            var replay = Engine.Find("ReplayCanvas").GetComponent<ReplayPopUpController>();
            // Adding the replay to the back button's screen list lets Escape close it.
            BackBtnController.Instance.screenHolder.Add(replay.gameObject);
            // The game UI is hidden first, so the test can see Escape bring it back.
            replay.uiCanvas.SetActive(false);
            replay.gameObject.SetActive(true);
            Assert.True(replay.popUpPanel.activeSelf && !replay.stopReplayButton.activeSelf);
            // Starting the replay shows the loader and the stop button and hides the popup; after
            // two frames the loader is gone and the runner is near the start, z 0 to 6.
            replay.ShowFirst100MetresReplay();
            Assert.True(replay.loadingScreen.activeSelf && replay.stopReplayButton.activeSelf && !replay.popUpPanel.activeSelf);
            Engine.RunFrames(2);
            Assert.False(replay.loadingScreen.activeSelf);
            Assert.InRange(Global.Me.Character.transform.position.z, 0, 6);
            // Stopping brings the popup back and hides the stop button.
            replay.StopReplayButtonClicked();
            Engine.Frame();
            Assert.True(replay.popUpPanel.activeSelf && !replay.stopReplayButton.activeSelf);
            Engine.PressKey(KeyCode.Escape);
            Engine.RunFrames(2);
            Assert.False(replay.gameObject.activeSelf);
            Assert.True(replay.uiCanvas.activeSelf);
        }
    }
}
